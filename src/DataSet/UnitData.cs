using System;
using System.Collections.Generic;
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
			set { _exp = value; }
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

		public int POW { get { throw new System.NotImplementedException(); } }
		public int DEF { get { throw new System.NotImplementedException(); } }
		public int SPD { get { throw new System.NotImplementedException(); } }
		public int WIS { get { throw new System.NotImplementedException(); } }
		public int HP { get { throw new System.NotImplementedException(); } }
		public int MAXHP { get { throw new System.NotImplementedException(); } }
		public int UNITFORCE { get { throw new System.NotImplementedException(); } }
		public bool DEATH { get { throw new System.NotImplementedException(); } }
		public bool IsStandBy { get { throw new System.NotImplementedException(); } }
		public bool NoEntry { get { throw new System.NotImplementedException(); } }
		public float EXPLEVE { get { throw new System.NotImplementedException(); } }

		public void Set( UnitData dat ) { throw new System.NotImplementedException(); }
		public object Clone() { return new UnitData( this ); }
		public void UpdateSet( UnitDataSet dat ) { throw new System.NotImplementedException(); }
		public void SetExp( int val ) { throw new System.NotImplementedException(); }
		public void RemoveEquip( int slot ) { throw new System.NotImplementedException(); }
		public void SetEquip( int slot, ItemDataSet item ) { throw new System.NotImplementedException(); }
		public void SetEquip( int slot, int itemIndex ) { throw new System.NotImplementedException(); }
		public void SetBaseSkill( UnitDataSet dat, int dominion ) { throw new System.NotImplementedException(); }
		public void SetLeaderSkill( int dominion ) { throw new System.NotImplementedException(); }
		public int GetHealthCost( float per ) { throw new System.NotImplementedException(); }
		public void Heal( float per ) { throw new System.NotImplementedException(); }
		public void Heal( int add ) { throw new System.NotImplementedException(); }
		public void ClearBattleHP() { throw new System.NotImplementedException(); }
		public void SetBattleHP() { throw new System.NotImplementedException(); }
		public List<int> GetStatus() { throw new System.NotImplementedException(); }
		public List<int> GetStatusRefresh( int dominion ) { throw new System.NotImplementedException(); }
		public void BTL_InitCalcL1M1N1() { throw new System.NotImplementedException(); }
		public void BTL_InitCalcC() { throw new System.NotImplementedException(); }
		public void BTL_InitCalcE() { throw new System.NotImplementedException(); }
		public void BTL_InitCalcK() { throw new System.NotImplementedException(); }
		public void BTL_InitContinuationDamages() { throw new System.NotImplementedException(); }
		public void BTL_InitRecovery() { throw new System.NotImplementedException(); }
		public void BTL_BackUpHPNow() { throw new System.NotImplementedException(); }
		public bool CheckFriendlyAttack() { throw new System.NotImplementedException(); }
		public void SetCheckAttackSkill( List<bool> flags, HDDataSetDef.ENUMCHECKATTACKSKILL mode ) { throw new System.NotImplementedException(); }
		public void SetExecActiveAll() { throw new System.NotImplementedException(); }
		public void LockExecActiveBase( int val ) { throw new System.NotImplementedException(); }
		public List<TacticsData> GetTacticsData() { throw new System.NotImplementedException(); }
		public void SetStandby( int val ) { throw new System.NotImplementedException(); }
		public int CalcLoyalty( int result ) { throw new System.NotImplementedException(); }
		public int CalcFeatsOfArms( int result, int cost ) { throw new System.NotImplementedException(); }
		public void CreateBattle() { throw new System.NotImplementedException(); }
		public void SetSwitch( UnitData dat ) { throw new System.NotImplementedException(); }
	}
}
