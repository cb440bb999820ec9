using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataSet;

namespace SkillConfig
{
	// Each query is computed from the held skills; running one adds its power to a Calc<id> counter
	public class SkillList
	{
		public List<SkillBase> list = new List<SkillBase>();

		public List<SkillBase> TrickSkillCount( List<string> ids ) { return list.FindAll( s => ids.Contains( s.id ) ); }
		public List<SkillBase> TrickSkillCount( string id ) { return list.FindAll( s => s.id == id ); }
		public List<SkillBase> GetSkillId( string[] ids ) { return list.FindAll( s => ids.Contains( s.id ) ); }
		public void Del( int unitIndex, int division ) { list.RemoveAll( s => s.unitIndex == unitIndex && s.division == division ); }

		public void BattleCalcTimingSkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { Run( SkillBase.SkillTiming.計算時, div, unit ); }
		public void AllTimingSkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { Run( SkillBase.SkillTiming.ラウンド, div, unit ); }
		public List<string> BattlePaySkillExecCalc( DivisionData div, DivisionData divTo, UnitData unit ) { return Run( SkillBase.SkillTiming.支払, div, unit ); }
		// Any timing; on the targets given, else the skill's own, else the holder
		public void BattleSkillExecCalc( string id, DivisionData div, DivisionData divTo, UnitData unit, List<UnitData> unitsTo )
		{
			foreach ( SkillBase sb in list.FindAll( s => s.execActive && s.id == id ) )
			{
				Exec( sb, divTo ?? sb.divTo ?? div, unitsTo ?? sb.unitsTo ?? new List<UnitData> { unit } );
			}
		}

		public List<bool> TargetCheckSkillDef()
		{
			List<bool> flags = HDDataSetDef.SetInitialize<bool>( HDDataSetDef.MAXCHECKTARGETSKILL, false );
			foreach ( HDDataSetDef.ENUMCHECKTARGETDEF mod in Enum.GetValues( typeof( HDDataSetDef.ENUMCHECKTARGETDEF ) ) )
			{
				flags[(int)mod] = GetSkillNameActiveCount( mod.ToString() ) > 0;
			}
			return flags;
		}
		public int GetSkillNameActiveCount( string name ) { return list.Count( s => s.execActive && s.name == name ); }
		public int GetSkillIdActiveCount( string id ) { return list.Count( s => s.execActive && s.id == id ); }
		public List<int> GetDeffenceSkill() { return HDDataSetDef.STRCHECKDEFENCESKILL.Select( NamePower ).ToList(); }
		public List<int> GetAttackSkill() { return HDDataSetDef.STRCHECKATTACKSKILL.Select( NamePower ).ToList(); }
		// Power of each of G001..G005 / J001..J007, in id order
		public List<int> GetSkillG001005() { return Enumerable.Range( 1, 5 ).Select( i => IdPower( "G00" + i ) ).ToList(); }
		public List<int> GetSkillJ001007() { return Enumerable.Range( 1, 7 ).Select( i => IdPower( "J00" + i ) ).ToList(); }
		public void GetCountPassive( List<string> checkStringList, ref List<int> countList )
		{
			for ( int i = 0; i < checkStringList.Count; i++ )
			{
				countList[i] += GetSkillIdActiveCount( checkStringList[i] );
			}
		}

		// A skill with a count lasts that many rounds; then the round's continuing damage and recovery apply
		public void RoundEnd( UnitData unit )
		{
			list.RemoveAll( s => s.count == 1 );
			list.ForEach( s => s.count = Math.Max( 0, s.count - 1 ) );
			unit.hp.now += unit.battle.recovery - unit.battle.continuationDamages;
		}
		// Cures the ailments (skills with an attribute)
		public bool DelAilment2() { return list.RemoveAll( s => s.attribute > 0 ) > 0; }

		private int NamePower( string name ) { return list.Where( s => s.execActive && s.name == name ).Sum( s => s.power ); }
		private int IdPower( string id ) { return list.Where( s => s.execActive && s.id == id ).Sum( s => s.power ); }

		// Runs the active skills of one timing; gives their ids
		private List<string> Run( SkillBase.SkillTiming timing, DivisionData div, UnitData unit )
		{
			List<SkillBase> run = list.FindAll( s => s.execActive && s.timing == timing );
			foreach ( SkillBase sb in run )
			{
				Exec( sb, sb.divTo ?? div, sb.unitsTo ?? new List<UnitData> { unit } );
			}
			return run.ConvertAll( s => s.id );
		}
		// The power goes to the units' Calc<id> counter, or to the division's when units have none of that name
		private static void Exec( SkillBase sb, DivisionData div, List<UnitData> units )
		{
			string name = "Calc" + sb.id;
			bool done = false;
			foreach ( UnitData u in units )
			{
				done = AddCalc( u.battle, name, sb.power ) || done;
			}
			if ( !done && div != null )
			{
				AddCalc( div.battle, name, sb.power );
			}
		}
		private static bool AddCalc( object battle, string name, int power )
		{
			FieldInfo f = battle.GetType().GetField( name );
			PropertyInfo p = f == null ? battle.GetType().GetProperty( name ) : null;
			if ( f != null )
			{
				f.SetValue( battle, (int)f.GetValue( battle ) + power );
			}
			else if ( p != null )
			{
				p.SetValue( battle, (int)p.GetValue( battle ) + power );
			}
			return f != null || p != null;
		}
	}
}
