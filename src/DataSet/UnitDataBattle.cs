using System.Collections.Generic;

namespace DataSet
{
	public class UnitDataBattle
	{
		public List<AbilityTrick> trickAbility = new List<AbilityTrick>();
		public int CalcH104;
		public int CalcH106;
		public int CalcR005;
		public int CalcP010;
		public int CheckAttackPatternMode;
		public float encMag = 1f;

		public void Init() { throw new System.NotImplementedException(); }
		public void ClearH() { throw new System.NotImplementedException(); }
		public void ClearH2() { throw new System.NotImplementedException(); }
		public void ClearJ() { throw new System.NotImplementedException(); }
		public void ClearH104() { throw new System.NotImplementedException(); }
		public void BattleDamagesInit() { throw new System.NotImplementedException(); }
	}
}
