/*
 * Holds a battleship's unit set, identifiers, level, experience, cost, stats, hit points and ship
 * skills. The integer getters clamp and save the stored value, and the reference getters recreate
 * a missing object instead of returning null. Set and Clone build copies of each nested object and
 * every skill, so the copy shares none of them with its source.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 戦闘母艦の情報
	/// </summary>
	[Serializable]
	public class BattleShipData : System.ICloneable
	{
		[SerializeField]
		private	UnitDataSet		_unitDatas;
		[SerializeField]
		private	int		_index;
		[SerializeField]
		private	int		_units;
		[SerializeField]
		private	string	_name;
		[SerializeField]
		private	int		_dominion;
		/// <summary>
		/// This field has no SerializeField, so Unity's serializer skips position.
		/// </summary>
		private	int		_position;
		[SerializeField]
		private	int		_level;
		[SerializeField]
		private	int		_exp;
		[SerializeField]
		private	int		_cost;
		[SerializeField]
		private	AbilityData	_status;
		[SerializeField]
		private	HPMP	_hp;
		[SerializeField]
		private	List<SkillData>	_shipSkill;

		public BattleShipData()
		{
			_unitDatas = new UnitDataSet();
			_index = HDDataSetDef.NONINDEX;
			_units = HDDataSetDef.NONINDEX;
			_name = HDDataSetDef.NULL;
			_dominion = HDDataSetDef.MINDOMINION;
			_position = HDDataSetDef.MINPOSITION;
			_level = HDDataSetDef.MINLEVEL;
			_exp = HDDataSetDef.MINEXP;
			_cost = HDDataSetDef.MINCOST;
			_status = new AbilityData();
			_hp = new HPMP();
			_shipSkill = HDDataSetDef.SetInitialize<SkillData>( HDDataSetDef.BATTLESHIPDATA_SHIPSKILL );
		}
		public BattleShipData( BattleShipData dat ) 
		{
			Set( dat );
		}
		public UnitDataSet unitDatas
		{
			// Creates and stores an empty unit set when the field is null, so callers can use the
			// result directly.
			get{ return _unitDatas = _unitDatas == null ? new UnitDataSet() : _unitDatas; }
			set { _unitDatas = value; }
		}
		public int index
		{
			// NONINDEX is the lower bound, so an unset index stays at NONINDEX instead of being
			// raised.
			get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); }
			set { _index = value; }
		}
		public int units
		{
			get { return	_units = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _units)); }
			set { _units = value; }
		}
		public string name
		{
			get { return _name = _name == null ? HDDataSetDef.NULL : _name; }
			set { _name = value; }
		}
		[SerializeField]
		public int dominion
		{
			get { return _dominion = Math.Min(HDDataSetDef.MAXDOMINION, Math.Max(HDDataSetDef.MINDOMINION, _dominion)); }
			set { _dominion = value; }
		}
		public int position
		{
			// The lower bound is NONPOSITION, while the constructor starts at MINPOSITION.
			get { return _position = Math.Min(HDDataSetDef.MAXPOSITION, Math.Max(HDDataSetDef.NONPOSITION, _position)); }
			set { _position = value; }
		}
		public int level
		{
			get { return _level = Math.Min(HDDataSetDef.MAXLEVEL, Math.Max(HDDataSetDef.MINLEVEL, _level)); }
			set { _level = value; }
		}
		public int exp
		{
			get { return	_exp = Math.Min(HDDataSetDef.MAXEXP, Math.Max(HDDataSetDef.MINEXP, _exp)); }
			set { _exp = value; }
		}
		public int cost
		{
			get { return _cost = Math.Min(HDDataSetDef.MAXCOST, Math.Max(HDDataSetDef.MINCOST, _cost)); }
			set { _cost = value; }
		}
		public AbilityData status 
		{
			get { return _status = _status == null ? new AbilityData() : _status; }
			set { _status = value; }
		}
		public HPMP hp
		{
			get { return _hp = _hp == null ? new HPMP() : _hp; }
			set { _hp = value; }
		}
		public List<SkillData> shipSkill
		{
			get { return _shipSkill = (_shipSkill == null) ? HDDataSetDef.SetInitialize<SkillData>( HDDataSetDef.BATTLESHIPDATA_SHIPSKILL ) : _shipSkill; }
			set { _shipSkill = value; }
		}
		public void Set( BattleShipData dat )
		{
			// Reads dat's fields directly rather than through the lazy getters, so dat's unit set,
			// status, hp and skill list must be non-null here.
			_unitDatas = (UnitDataSet)dat._unitDatas.Clone();
			_index = dat.index;
			_units = dat.units;
			_name = dat.name;
			_dominion = dat.dominion;
			_position = dat.position;
			_level = dat.level;
			_exp = dat.exp;
			_cost = dat.cost;
			_status = (AbilityData)dat._status.Clone();
			_hp = (HPMP)dat._hp.Clone();
			// Each skill is cloned into a new list, so changes to one ship's skills do not reach
			// the other.
			_shipSkill = new List<SkillData>();
			foreach ( SkillData item in dat._shipSkill )
			{
				_shipSkill.Add( ( SkillData )item.Clone() );
			}
		}
		public object Clone()
		{
			// MemberwiseClone copies the value fields and the immutable name string. The reference
			// fields are then replaced with copies.
			BattleShipData ret = (BattleShipData)this.MemberwiseClone();
			ret._unitDatas = (UnitDataSet)_unitDatas.Clone();
			ret._status = (AbilityData)_status.Clone();
			ret._hp = (HPMP)_hp.Clone();
			ret._shipSkill = new List<SkillData>();
			foreach ( SkillData item in _shipSkill )
			{
				ret._shipSkill.Add( ( SkillData )item.Clone() );
			}
			return	ret;
		}

		/// <summary>
		/// Goes through the hp getter, so a missing HPMP is created first. The result is whatever
		/// HPMP.Heal returns.
		/// </summary>
		public int Heal( float per ) { return hp.Heal( per ); }

		public void Full() { hp.Full(); }

	}
}
