using System;
using UnityEngine;

namespace BattleSystem
{
	public class BattleView : MonoBehaviour
	{
		public bool waitType;
		public float waitTime;
		public bool openEnd;
		public int scriptEvent;
		public bool voice;

		public void SetInitialize() { throw new System.NotImplementedException(); }
		public void ResetCue() { throw new System.NotImplementedException(); }
		public void AddCue( string tag ) { throw new System.NotImplementedException(); }
		public void ExecCue( Action onEnd ) { throw new System.NotImplementedException(); }
		public void HideNextRound() { throw new System.NotImplementedException(); }
		public void WaitReleaser() { throw new System.NotImplementedException(); }
	}
}
