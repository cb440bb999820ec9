using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem
{
	public class BattleView : MonoBehaviour
	{
		public bool waitType = true;	// true: the test tags wait for the next button (waitunlock pause), false: for waitTime seconds
		public float waitTime = 1f;
		public bool openEnd;
		public int scriptEvent;
		public bool voice;
		public bool holding;	// a wait tag holds the cue until WaitReleaser
		public bool playing { get { return onEnd != null; } }

		private List<string> cue = new List<string>();
		private int next;
		private float holdUntil;
		private Action onEnd;

		public void SetInitialize()
		{
			ResetCue();
			openEnd = false;
			scriptEvent = 0;
			Debug.Log( "BattleView SetInitialize" );
		}
		public void ResetCue()
		{
			cue.Clear();
			next = 0;
			holding = false;
			onEnd = null;
		}
		public void AddCue( string tag )
		{
			cue.Add( tag );
		}
		public void ExecCue( Action onEnd )
		{
			this.onEnd = onEnd;
		}
		public void HideNextRound()
		{
			Debug.Log( "BattleView HideNextRound" );
		}
		public void WaitReleaser()
		{
			if ( holding ) {
				holding = false;
				Debug.Log( "BattleView next" );
			}
		}

		// One tag a frame; a hold stops the cue until released (or its time is up), the end calls back.
		private void Update()
		{
			if ( onEnd == null || holding && ( holdUntil == 0f || Time.realtimeSinceStartup < holdUntil ) ) {
				return;
			}
			holding = false;
			if ( next < cue.Count ) {
				string tag = cue[next++];
				Debug.Log( "[view] " + tag );
				string[] words = tag.Split( ' ' );
				if ( words[0] == "wait" || words[0] == "waitunlock" ) {
					holding = true;
					holdUntil = words.Length > 1 && words[1] != "pause" ? Time.realtimeSinceStartup + float.Parse( words[1] ) : 0f;
				}
				return;
			}
			Action end = onEnd;
			onEnd = null;
			end();
		}
	}
}
