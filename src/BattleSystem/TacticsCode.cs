/*
 * Encode writes the four fields as one "tactics key=value" line, as TagTacticsDelete sends it.
 */
namespace BattleSystem
{
	public class TacticsCode
	{
		public int powered;	// HDDataSetDef.ENUMPOWEREDTACTICS
		public int level;
		public string id;
		public string skill;

		public string Encode() {
			return "tactics powered=" + powered + " level=" + level + " id=" + id + " skill=" + skill;
		}
	}
}
