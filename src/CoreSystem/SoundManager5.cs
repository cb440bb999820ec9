/*
 * Plays sounds only by logging them and keeping the cue names: system keeps the last one-shot cue,
 * including those from PlaySound, and atoms keeps the looping cue until StopAtoms sets it to null.
 */
using PhaseManager;
using UnityEngine;

namespace CoreSystem
{
	public class SoundManager5 : Singleton<SoundManager5>
	{
		public string system;	// the last one-shot sound played
		public string atoms;	// the looping sound playing, null when stopped

		public void PlaySystem( string cue )
		{
			system = cue;
			Debug.Log( "PlaySystem " + cue );
		}
		public void PlayAtoms( string cue )
		{
			atoms = cue;
			Debug.Log( "PlayAtoms " + cue );
		}
		public void StopAtoms()
		{
			Debug.Log( "StopAtoms " + atoms );
			atoms = null;
		}
		public void PlaySound( string sheet, string cue, float volume )
		{
			system = cue;
			Debug.Log( "PlaySound " + sheet + " " + cue + " " + volume );
		}
	}
}
