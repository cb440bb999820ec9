namespace SkillConfig
{
	public class UnitSkills
	{
		public SkillList skills = new SkillList();

		public SkillBase AddSkillsId( string id, int[] args ) { throw new System.NotImplementedException(); }
		public void Del( string id, int unitIndex, int dominion ) { throw new System.NotImplementedException(); }
	}
}
