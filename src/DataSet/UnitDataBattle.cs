using System.Collections.Generic;
using System.Reflection;

namespace DataSet
{
	// Calc<id> counters sum the power of the skills run with that id
	public class UnitDataBattle
	{
		public List<AbilityTrick> trickAbility = new List<AbilityTrick>();
		public int CalcH104;
		public int CalcH106;
		public int CalcR005;
		public int CalcP010;
		public int CheckAttackPatternMode = -1;
		public float encMag = 1f;
		public List<string> attackSkill = new List<string>();	// ids of the attack skills that took effect in the last attack
		public int hpNow;	// HP kept by BTL_BackUpHPNow
		public int continuationDamages;	// HP lost and regained at each round end
		public int recovery;

		public void Init()
		{
			BattleDamagesInit();
			trickAbility = new List<AbilityTrick>();
			encMag = 1f;
		}
		public void ClearH() { Clear( "H" ); }
		public void ClearH2() { Clear( "H2" ); }
		public void ClearJ() { Clear( "J" ); }
		public void ClearH104() { Clear( "H104" ); }
		public void BattleDamagesInit()
		{
			Clear( "" );
			CheckAttackPatternMode = -1;
			attackSkill = new List<string>();
			continuationDamages = 0;
			recovery = 0;
		}

		// Zeroes the counters of the skill ids that start with head
		internal void Clear( string head )
		{
			foreach ( FieldInfo f in GetType().GetFields() )
			{
				if ( f.Name.StartsWith( "Calc" + head ) )
				{
					f.SetValue( this, 0 );
				}
			}
		}
	}
}
