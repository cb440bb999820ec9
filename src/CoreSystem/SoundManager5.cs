using PhaseManager;

namespace CoreSystem
{
	public class SoundManager5 : Singleton<SoundManager5>
	{
		public void PlaySystem( string cue ) { throw new System.NotImplementedException(); }
		public void PlayAtoms( string cue ) { throw new System.NotImplementedException(); }
		public void StopAtoms() { throw new System.NotImplementedException(); }
		public void PlaySound( string sheet, string cue, float volume ) { throw new System.NotImplementedException(); }
	}
}
