using System;
using System.Collections.Generic;

namespace DataSet
{
	public class DivisionDataBattle : ICloneable
	{
		public DivisionTrick trick = new DivisionTrick();
		public List<AbilityTrick> trickAbility = new List<AbilityTrick>();
		public int targetBackUp = HDDataSetDef.NONINDEX;
		public int changeTargetSkill = HDDataSetDef.NONINDEX;
		public int selectTarget = HDDataSetDef.NONINDEX;
		public int CalcR005;
		public int CalcP010;
		public int CalcD001;
		public int CalcD002;
		public int CalcD003;
		public int CalcD004;
		public int CalcQ001;
		public int CalcQ002;
		public List<int> tacticsStatus = HDDataSetDef.SetInitialize<int>( 4, 100 );	// percent; 100 = no bonus
		public List<int> G001005 = new List<int>();	// summed power of each skill G001..G005 in the division
		public List<int> G001005Units = new List<int>();	// indices of the units holding them
		public List<int> J001007 = new List<int>();	// the same for J001..J007
		public List<int> J001007Units = new List<int>();

		public void Init()
		{
			trickAbility = new List<AbilityTrick>();
			targetBackUp = HDDataSetDef.NONINDEX;
			changeTargetSkill = HDDataSetDef.NONINDEX;
			selectTarget = HDDataSetDef.NONINDEX;
			CalcR005 = CalcP010 = 0;
			CalcD001 = CalcD002 = CalcD003 = CalcD004 = 0;
			CalcQ001 = CalcQ002 = 0;
			ClearTacticsFlg();
			InitGJ();
		}

		public void ClearTacticsFlg()
		{
			tacticsStatus = HDDataSetDef.SetInitialize<int>( 4, 100 );
		}

		public void InitGJ()
		{
			InitG001005();
			InitJ001007();
		}

		public void InitG001005()
		{
			G001005 = new List<int>();
			G001005Units = new List<int>();
		}

		public void SetG001005( List<int> skills, int unitIndex )
		{
			AddSet( G001005, G001005Units, skills, unitIndex );
		}

		public bool CheckIndexG001005( List<int> indexList )
		{
			return indexList.Exists( i => G001005Units.Contains( i ) );
		}

		public void InitJ001007()
		{
			J001007 = new List<int>();
			J001007Units = new List<int>();
		}

		public void SetJ001007( List<int> skills, int unitIndex )
		{
			AddSet( J001007, J001007Units, skills, unitIndex );
		}

		public bool CheckIndexJ001007( List<int> indexList )
		{
			return indexList.Exists( i => J001007Units.Contains( i ) );
		}

		private static void AddSet( List<int> set, List<int> units, List<int> skills, int unitIndex )
		{
			for( int i = 0; i < skills.Count; i++ ) {
				if( i >= set.Count ) {
					set.Add( 0 );
				}
				set[i] += skills[i];
			}
			if( skills.Exists( p => p > 0 ) ) {
				units.Add( unitIndex );
			}
		}

		public object Clone()
		{
			DivisionDataBattle ret = (DivisionDataBattle)this.MemberwiseClone();
			ret.trickAbility = new List<AbilityTrick>( this.trickAbility );
			ret.tacticsStatus = new List<int>( this.tacticsStatus );
			ret.G001005 = new List<int>( this.G001005 );
			ret.G001005Units = new List<int>( this.G001005Units );
			ret.J001007 = new List<int>( this.J001007 );
			ret.J001007Units = new List<int>( this.J001007Units );
			return	ret;
		}
	}
}
