namespace BattleSystem
{
	public class TacticsCode
	{
		public int powered;	// HDDataSetDef.ENUMPOWEREDTACTICS
		public int level;
		public string id;
		public string skill;

		public string Encode() { throw new System.NotImplementedException(); }
	}
}
