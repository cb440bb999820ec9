using System.Collections.Generic;
using DataSet;

namespace SkillConfig
{
	public class SkillList
	{
		public List<SkillBase> TrickSkillCount( List<string> ids ) { throw new System.NotImplementedException(); }
		public List<SkillBase> TrickSkillCount( string id ) { throw new System.NotImplementedException(); }
		public void Del( int unitIndex, int division ) { throw new System.NotImplementedException(); }
		public void BattleCalcTimingSkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { throw new System.NotImplementedException(); }
		public void AllTimingSkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { throw new System.NotImplementedException(); }
		public List<string> BattlePaySkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { throw new System.NotImplementedException(); }
		public void BattleSkillExecCalc( string id, DivisionData div, DivisionData divTo, UnitData unit, List<UnitData> unitsTo ) { throw new System.NotImplementedException(); }
		public List<bool> TargetCheckSkillDef() { throw new System.NotImplementedException(); }
		public int GetSkillNameActiveCount( string name ) { throw new System.NotImplementedException(); }
		public int GetSkillIdActiveCount( string id ) { throw new System.NotImplementedException(); }
		public List<int> GetDeffenceSkill() { throw new System.NotImplementedException(); }
		public List<int> GetAttackSkill() { throw new System.NotImplementedException(); }
		public List<SkillBase> GetSkillId( string[] ids ) { throw new System.NotImplementedException(); }
		public void RoundEnd( UnitData unit ) { throw new System.NotImplementedException(); }
		public bool DelAilment2() { throw new System.NotImplementedException(); }
		public List<int> GetSkillG001005() { throw new System.NotImplementedException(); }
		public List<int> GetSkillJ001007() { throw new System.NotImplementedException(); }
		public void GetCountPassive( List<string> checkStringList, ref List<int> countList ) { throw new System.NotImplementedException(); }
	}
}
