using System;
using System.Collections.Generic;
using System.Linq;
using SkillConfig;
using UnityEngine;

namespace DataSet
{
	[Serializable]
	public class UnitData : ICloneable
	{
		[SerializeField]
		private int _index;
		[SerializeField]
		private string _id;
		[SerializeField]
		private string _unique;
		[SerializeField]
		private int _job;
		[SerializeField]
		private int _level;
		[SerializeField]
		private int _exp;
		[SerializeField]
		private int _cost;
		[SerializeField]
		private int _rank;
		[SerializeField]
		private int _barrack;	// 0/1 = active, -1 = none
		[SerializeField]
		private int _division;
		[SerializeField]
		private int _location;
		[SerializeField]
		private int _standby;
		[SerializeField]
		private bool _isResearch;
		[SerializeField]
		private List<int> _divine;
		[SerializeField]
		private string _tribe;
		[SerializeField]
		private List<string> _image1;
		[SerializeField]
		private List<SkillData> _trick;
		[SerializeField]
		private List<TacticsData> _tactics;
		[SerializeField]
		private UnitDataSet _unitDatas;
		[SerializeField]
		private HPMP _hp;
		[SerializeField]
		private UnitRanking _ranking;
		[SerializeField]
		private List<EquipSlot> _equip;

		[NonSerialized]
		private UnitDataBattle _battle;
		[NonSerialized]
		private UnitSkills _skills;

		public UnitData()
		{
			_index = HDDataSetDef.NONINDEX;
			_id = HDDataSetDef.NULL;
			_unique = HDDataSetDef.NULL;
			_barrack = HDDataSetDef.NONINDEX;
			_division = HDDataSetDef.NONDIVISION;
			_location = HDDataSetDef.NONINDEX;
			_tribe = HDDataSetDef.NULL;
			_hp = new HPMP();
			_ranking = new UnitRanking();
		}
		public UnitData( UnitData dat )
		{
			Set( dat );
		}

		public int index { get { return _index; } set { _index = value; } }
		public string id { get { return _id; } set { _id = value; } }
		public string unique { get { return _unique; } set { _unique = value; } }
		public int job
		{
			get { return _job = Math.Min(HDDataSetDef.MAXJOB, Math.Max(HDDataSetDef.MINJOB, _job)); }
			set { _job = value; }
		}
		public int level
		{
			get { return _level = Math.Min(HDDataSetDef.MAXLEVEL, Math.Max(HDDataSetDef.MINLEVEL, _level)); }
			set { _level = value; }
		}
		public int exp
		{
			get { return _exp = Math.Min(HDDataSetDef.MAXEXP, Math.Max(HDDataSetDef.MINEXP, _exp)); }
			// Gaining exp raises the level along the curve
			set { _exp = value; level = Math.Max( level, CurveLevel() ); }
		}
		public int cost
		{
			get { return _cost = Math.Min(HDDataSetDef.MAXCOST, Math.Max(HDDataSetDef.MINCOST, _cost)); }
			set { _cost = value; }
		}
		public int rank
		{
			get { return _rank = Math.Min(HDDataSetDef.MAXRANK, Math.Max(HDDataSetDef.MINRANK, _rank)); }
			set { _rank = value; }
		}
		public int barrack { get { return _barrack; } set { _barrack = value; } }
		public int division { get { return _division; } set { _division = value; } }
		public int location { get { return _location; } set { _location = value; } }
		public int standby { get { return _standby; } set { _standby = value; } }
		public bool isResearch { get { return _isResearch; } set { _isResearch = value; } }
		public string tribe { get { return _tribe; } set { _tribe = value; } }
		public List<int> divine { get { return _divine ?? (_divine = new List<int>()); } set { _divine = value; } }
		public List<string> image1 { get { return _image1 ?? (_image1 = new List<string>()); } set { _image1 = value; } }
		public List<SkillData> trick { get { return _trick ?? (_trick = new List<SkillData>()); } set { _trick = value; } }
		public List<TacticsData> tactics { get { return _tactics ?? (_tactics = new List<TacticsData>()); } set { _tactics = value; } }
		public UnitDataSet unitDatas { get { return _unitDatas; } set { _unitDatas = value; } }
		public HPMP hp { get { return _hp ?? (_hp = new HPMP()); } set { _hp = value; } }
		public UnitRanking ranking { get { return _ranking ?? (_ranking = new UnitRanking()); } set { _ranking = value; } }
		public List<EquipSlot> equip { get { return _equip ?? (_equip = new List<EquipSlot>()); } set { _equip = value; } }
		public UnitDataBattle battle { get { return _battle ?? (_battle = new UnitDataBattle()); } set { _battle = value; } }
		public UnitSkills skills { get { return _skills ?? (_skills = new UnitSkills()); } set { _skills = value; } }

		// Stats: the definition's basic plus the equipped items' powers plus the battle's trick abilities
		public int POW { get { return Stat( unitDatas.basic.pow, HDDataSetDef.ENUMSTATUS.POW, battle.trickAbility.Sum( t => t.pow ) ); } }
		public int DEF { get { return Stat( unitDatas.basic.def, HDDataSetDef.ENUMSTATUS.DEF, battle.trickAbility.Sum( t => t.def ) ); } }
		public int SPD { get { return Stat( unitDatas.basic.spd, HDDataSetDef.ENUMSTATUS.SPD, battle.trickAbility.Sum( t => t.spd ) ); } }
		public int WIS { get { return Stat( unitDatas.basic.wis, HDDataSetDef.ENUMSTATUS.WIS, battle.trickAbility.Sum( t => t.wis ) ); } }
		public int HP { get { return hp.now; } }
		public int MAXHP { get { return hp.max; } }
		public int UNITFORCE { get { return POW + DEF + SPD + WIS + HP; } }
		public bool DEATH { get { return HP <= 0; } }
		public bool IsStandBy { get { return standby != 0; } }
		// An active unit that no division holds
		public bool NoEntry { get { return ( barrack == 0 || barrack == 1 ) && division == HDDataSetDef.NONDIVISION; } }
		// Share of the way from this level to the next, 0 to 1
		public float EXPLEVE { get { return Math.Max( 0f, (float)( exp - NeedExp( level ) ) / ( NeedExp( level + 1 ) - NeedExp( level ) ) ); } }

		// The definition is shared; battle state and skills start fresh, as after a load
		public void Set( UnitData dat )
		{
			_index = dat._index;
			_id = dat._id;
			_unique = dat._unique;
			_job = dat._job;
			_level = dat._level;
			_exp = dat._exp;
			_cost = dat._cost;
			_rank = dat._rank;
			_barrack = dat._barrack;
			_division = dat._division;
			_location = dat._location;
			_standby = dat._standby;
			_isResearch = dat._isResearch;
			_tribe = dat._tribe;
			_divine = new List<int>( dat.divine );
			_image1 = new List<string>( dat.image1 );
			_trick = dat.trick.ConvertAll( a => (SkillData)a.Clone() );
			_tactics = dat.tactics.ConvertAll( a => (TacticsData)a.Clone() );
			_unitDatas = dat._unitDatas;
			_hp = (HPMP)dat.hp.Clone();
			_ranking = (UnitRanking)dat.ranking.Clone();
			_equip = dat.equip.ConvertAll( a => new EquipSlot { index = a.index, equipID = a.equipID } );
		}
		public object Clone() { return new UnitData( this ); }
		// Equip slots are sized and typed from equipID; a new unit also takes its name and full HP
		public void UpdateSet( UnitDataSet dat )
		{
			bool isNew = _unitDatas == null;
			_unitDatas = dat;
			_id = dat.id;
			_job = dat.job;
			_cost = dat.cost;
			_rank = dat.rank;
			_tribe = dat.tribe;
			_divine = new List<int>( dat.divine );
			_image1 = new List<string>( dat.image1 );
			_trick = dat.trick.ConvertAll( a => (SkillData)a.Clone() );
			_tactics = dat.tactics.ConvertAll( a => (TacticsData)a.Clone() );
			while ( equip.Count < dat.equipID.Count )
			{
				equip.Add( new EquipSlot() );
			}
			equip.RemoveRange( dat.equipID.Count, equip.Count - dat.equipID.Count );
			for ( int i = 0; i < equip.Count; i++ )
			{
				equip[i].equipID = dat.equipID[i];
			}
			SetMaxHP( 0 );
			if ( isNew )
			{
				_unique = dat.name;
				hp.Full();
			}
		}
		public void SetExp( int val )
		{
			_exp = val;
			_level = CurveLevel();
		}
		public void RemoveEquip( int slot )
		{
			equip[slot].index = HDDataSetDef.NONINDEX;
			skills.skills.list.RemoveAll( s => s.slot == slot );
			SetMaxHP( 0 );
		}
		// No type check: UnitDataControl decides who keeps a misfit item
		public void SetEquip( int slot, ItemDataSet item )
		{
			RemoveEquip( slot );
			equip[slot].index = item.index;
			skills.Add( item.attach, slot );
			SetMaxHP( 0 );
		}
		public void SetEquip( int slot, int itemIndex )
		{
			SetEquip( slot, GameDatas.Instance.userData.itemDatas.Find( a => a.index == itemIndex ) );
		}
		// Rebuilds the skills from the definition's skillBase and the equipped items
		public void SetBaseSkill( UnitDataSet dat, int dominion )
		{
			skills.skills.list.Clear();
			skills.dominion = dominion;
			skills.Add( dat.skillBase, HDDataSetDef.NONINDEX );
			for ( int i = 0; i < equip.Count; i++ )
			{
				if ( Item( i ) != null )
				{
					skills.Add( Item( i ).attach, i );
				}
			}
		}
		public void SetLeaderSkill( int dominion )
		{
			skills.dominion = dominion;
			skills.Add( unitDatas.leader, HDDataSetDef.NONINDEX );
			skills.Add( unitDatas.trick, HDDataSetDef.NONINDEX );
		}
		// The HP that Heal(per) would restore
		public int GetHealthCost( float per ) { return Math.Min( hp.max - hp.now, (int)( hp.max * per / 100f ) ); }
		public void Heal( float per ) { hp.Heal( per ); }
		public void Heal( int add ) { hp.now += add; }
		// Battle HP: the trick abilities' hp raises max and current HP; clearing it puts the max back
		public void SetBattleHP()
		{
			int bonus = battle.trickAbility.Sum( t => t.hp );
			SetMaxHP( bonus );
			hp.now += bonus;
		}
		public void ClearBattleHP() { SetMaxHP( 0 ); }
		public List<int> GetStatus() { return new List<int> { POW, DEF, SPD, WIS, MAXHP, HP }; }
		public List<int> GetStatusRefresh( int dominion )
		{
			SetBaseSkill( unitDatas, dominion );
			return GetStatus();
		}
		public void BTL_InitCalcL1M1N1()
		{
			battle.Clear( "L1" );
			battle.Clear( "M1" );
			battle.Clear( "N1" );
		}
		public void BTL_InitCalcC() { battle.Clear( "C" ); }
		public void BTL_InitCalcE() { battle.Clear( "E" ); }
		public void BTL_InitCalcK() { battle.Clear( "K" ); }
		public void BTL_InitContinuationDamages() { battle.continuationDamages = 0; }
		public void BTL_InitRecovery() { battle.recovery = 0; }
		public void BTL_BackUpHPNow() { battle.hpNow = hp.now; }
		// An active confusion (attribute 1) turns the unit on its own side
		public bool CheckFriendlyAttack() { return skills.skills.list.Exists( s => s.execActive && s.attribute == 1 ); }
		// Ids of the attack skills that took effect: the flagged first entries and the area mode's
		public void SetCheckAttackSkill( List<bool> flags, HDDataSetDef.ENUMCHECKATTACKSKILL mode )
		{
			List<string> names = new List<string>();
			for ( int i = 0; i < flags.Count; i++ )
			{
				if ( flags[i] )
				{
					names.Add( HDDataSetDef.STRCHECKATTACKSKILL[i] );
				}
			}
			if ( (int)mode > -1 )
			{
				names.Add( HDDataSetDef.STRCHECKATTACKSKILL[(int)mode] );
			}
			battle.attackSkill = skills.skills.list.FindAll( s => s.execActive && names.Contains( s.name ) ).ConvertAll( s => s.id );
		}
		public void SetExecActiveAll() { skills.skills.list.ForEach( s => s.execActive = true ); }
		// Only the first cnt of the definition's skills stay active
		public void LockExecActiveBase( int cnt )
		{
			List<SkillBase> bases = skills.skills.list.FindAll( s => s.slot == HDDataSetDef.NONINDEX && s.unitIndex == HDDataSetDef.NONINDEX );
			for ( int i = cnt; i < bases.Count; i++ )
			{
				bases[i].execActive = false;
			}
		}
		public List<TacticsData> GetTacticsData() { return tactics.FindAll( a => a.id != HDDataSetDef.NULL ); }
		public void SetStandby( int val ) { standby = val; }
		// A win (result < 0) raises loyalty, a loss lowers it
		public int CalcLoyalty( int result ) { return result < 0 ? 1 : ( result > 0 ? -1 : 0 ); }
		// A win earns the cost of the beaten side
		public int CalcFeatsOfArms( int result, int cost ) { return result < 0 ? cost : 0; }
		public void CreateBattle() { _battle = new UnitDataBattle(); }
		// The unit takes the place of dat
		public void SetSwitch( UnitData dat )
		{
			_level = dat.level;
			_exp = dat.exp;
			_standby = dat.standby;
			_barrack = dat.barrack;
			_ranking = (UnitRanking)dat.ranking.Clone();
		}

		private ItemDataSet Item( int slot )
		{
			return equip[slot].index > HDDataSetDef.NONINDEX ? GameDatas.Instance.userData.itemDatas.Find( a => a.index == equip[slot].index ) : null;
		}
		private int Items( HDDataSetDef.ENUMSTATUS st )
		{
			int sum = 0;
			for ( int i = 0; i < equip.Count; i++ )
			{
				sum += Item( i ) != null ? Item( i ).status[(int)st].power : 0;
			}
			return sum;
		}
		private int Stat( int basic, HDDataSetDef.ENUMSTATUS st, int trick )
		{
			return Math.Min( HDDataSetDef.MAXPOW, Math.Max( HDDataSetDef.MINPOW, basic + Items( st ) + trick ) );
		}
		private void SetMaxHP( int bonus )
		{
			hp.max = unitDatas.basic.hp + Items( HDDataSetDef.ENUMSTATUS.MAXHP ) + bonus;
		}
		// Level lv starts at (lv-1)^2*10 total exp, the curve of DivisionData.GetLimitEXP
		private static int NeedExp( int lv ) { return ( lv - 1 ) * ( lv - 1 ) * 10; }
		private int CurveLevel() { return (int)Math.Sqrt( exp / 10.0 ) + 1; }
	}
}
