namespace SkillConfig
{
	public class SkillBase
	{
		// Tactics timings 0, 1 and 2 are cast to 256, 512 and 1024.
		public enum SkillTiming
		{
			ラウンド = 256,
		}

		public const int MAXCOUNT = 99;

		public string name;
		public int power;
		public string target;
		public bool execActive;

		public void setBase( object div, object divTo, object unit, object[] unitsTo, int count, int power ) { throw new System.NotImplementedException(); }
		public void SetDominion( int dominion ) { throw new System.NotImplementedException(); }
		public void SetTiming( SkillTiming timing ) { throw new System.NotImplementedException(); }
		public void SetAttribute( int attribute ) { throw new System.NotImplementedException(); }
		public void SetTarget( string target ) { this.target = target; }
	}
}
