using System;
using System.Collections.Generic;

namespace DataSet
{
	public class DivisionDataBattle : ICloneable
	{
		public DivisionTrick trick = new DivisionTrick();
		public List<AbilityTrick> trickAbility = new List<AbilityTrick>();
		public int targetBackUp;
		public int changeTargetSkill;
		public int selectTarget;
		public int CalcR005;
		public int CalcP010;
		public int CalcD001;
		public int CalcD002;
		public int CalcD003;
		public int CalcD004;
		public int CalcQ001;
		public int CalcQ002;
		public List<int> tacticsStatus = new List<int>();	// percent; 100 = no bonus

		public void Init() { throw new System.NotImplementedException(); }
		public void ClearTacticsFlg() { throw new System.NotImplementedException(); }
		public void InitGJ() { throw new System.NotImplementedException(); }
		public void InitG001005() { throw new System.NotImplementedException(); }
		public void SetG001005( List<int> skills, int unitIndex ) { throw new System.NotImplementedException(); }
		public bool CheckIndexG001005( List<int> indexList ) { throw new System.NotImplementedException(); }
		public void InitJ001007() { throw new System.NotImplementedException(); }
		public void SetJ001007( List<int> skills, int unitIndex ) { throw new System.NotImplementedException(); }
		public bool CheckIndexJ001007( List<int> indexList ) { throw new System.NotImplementedException(); }

		public object Clone()
		{
			DivisionDataBattle ret = (DivisionDataBattle)this.MemberwiseClone();
			ret.trickAbility = new List<AbilityTrick>( this.trickAbility );
			ret.tacticsStatus = new List<int>( this.tacticsStatus );
			return	(object)ret;
		}
	}
}
