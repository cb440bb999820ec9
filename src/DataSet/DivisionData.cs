/*
 * Models one division as a fixed row of DIVISIONDATA_DIVS slots. Each slot holds an index that the
 * unit property resolves against the player unit list when dominion is 1 and against the enemy
 * list otherwise, both read from the GameDatas singleton. Most numeric getters clamp their backing
 * field and write the clamped value back, so reads can change stored state while setters store raw
 * values. The slot-changing methods rewrite the division and location fields of the affected
 * UnitData objects, which live in the shared global lists. Battle code works through the
 * non-serialized battle object and per-unit battle state: it sums values over living units, picks
 * and redirects targets, installs tactics as skills, and computes experience and rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DataSet {
	/// <summary>
	/// Unity skips the NonSerialized fields (leader backup, slot backup, barrier, wall, battle
	/// state) when saving. After loading they start at their defaults until BackUpDivs, ExecSkillD
	/// or the lazy getters fill them.
	/// </summary>
	[Serializable]
	public class DivisionData : ICloneable, IHealControl
	{
		/// <summary>
		/// Template this division was built from. Set(DivisionDataSet) replaces it only for sources
		/// whose dominion isn't 1, and the reinforcement, relocation and invasion methods read its
		/// leader, reinforcements and ai values.
		/// </summary>
		[SerializeField]
		private DivisionDataSet _enemyDivision;
		[SerializeField]
		private int _index;
		[SerializeField]
		private int _listIndex;
		[SerializeField]
		private string _unique;
		[SerializeField]
		private int _leader;

		[NonSerialized]
		private int _leaderBack;

		[SerializeField]
		private int _position;
		[SerializeField]
		private int _positionback;
		[SerializeField]
		private int _move;
		[SerializeField]
		private int _reinforcements;
		[SerializeField]
		private int _target;
		[SerializeField]
		private int _dominion;
		/// <summary>
		/// Each entry is a unit index, or a negative value for an empty slot, since CheckUnit tests
		/// divs[idx] &gt; -1. The unit getter uses each entry directly as a position in the player
		/// or enemy list, while SetUnit stores UnitData.index. The two need to match for a slot to
		/// resolve to the intended unit.
		/// </summary>
		[SerializeField]
		private int[] _divs;

		[NonSerialized]
		private int[] _divsBack;

		/// <summary>
		/// Copies of the leader unit's trick skills. They are rebuilt when the leader changes
		/// through Set, GetTemp or SetTrick, and reset to DIVISIONDATA_TRICK defaults when the
		/// leader slot is emptied.
		/// </summary>
		[SerializeField]
		private List<SkillData> _trick;
		[SerializeField]
		private int _force;

		/// <summary>
		/// Damage shield that SubHP and Sub1HP consume first and that ExecSkillD raises.
		/// InitDividsionField zeroes it and Init does not.
		/// </summary>
		[NonSerialized]
		private int _barrier;

		[NonSerialized]
		private int _wall;

		/// <summary>
		/// Invasion rate. AddInvasionRate raises it, CheckMove tests it against a percentage roll
		/// and halves it on success, and SubRelocationCounter sets it to MAXPROGRESS.
		/// </summary>
		[SerializeField]
		private int _progress;
		[SerializeField]
		private int _strategy;
		[SerializeField]
		private int _state;
		[SerializeField]
		private bool _stage;
		[SerializeField]
		private bool _enable;
		[SerializeField]
		private List<string> _image1;
		[SerializeField]
		private TacticalData _tactics;

		/// <summary>
		/// Per-battle state for the division. Its getter creates it lazily, CreateBattle replaces
		/// it and Clone copies it.
		/// </summary>
		[NonSerialized]
		private DivisionDataBattle _battle;

		/// <summary>
		/// Bucket of skills matched for one id group. The trick-power methods keep one bucket per
		/// group and afterwards sum or count the powers in it.
		/// </summary>
		private class CalcTrickSkillList
		{
			public List<SkillConfig.SkillBase> sblst;

			public CalcTrickSkillList()
			{
				this.sblst = new List<SkillConfig.SkillBase>();
			}
		}

		/// <summary>
		/// Per-defender redirect flags indexed by ENUMCHECKTARGETDEF. TargetCheckSkill replaces
		/// skillFlg with each living unit's TargetCheckSkillDef list, so empty or dead slots keep
		/// MAXCHECKTARGETSKILL false values.
		/// </summary>
		private class TargetCheckSkillFlg
		{
			public List<bool> skillFlg = HDDataSetDef.SetInitialize<bool>(HDDataSetDef.MAXCHECKTARGETSKILL, false);

			public TargetCheckSkillFlg()
			{
			}

			public bool CheckFlg(HDDataSetDef.ENUMCHECKTARGETDEF mod)
			{
				bool result = false;
				// Modes at or above MAXCHECKTARGETSKILL read as false instead of indexing the
				// list.
				if((int)mod < HDDataSetDef.MAXCHECKTARGETSKILL) {
					result = this.skillFlg[(int)mod];
				}
				return result;
			}

			public bool CheckFlgAny()
			{
				// FindIndex returns -1 when no flag is set, so this is true only if at least one
				// flag is true.
				return this.skillFlg.FindIndex(flg => flg) > -1;
			}
		}

		public DivisionData()
		{
			this.Init();
		}

		/// <summary>
		/// Builds a deep copy through Set(DivisionData), which also rebinds the referenced units to
		/// the copied index and to their slots.
		/// </summary>
		public DivisionData(DivisionData dat)
		{
			this.Set(dat);
		}

		/// <summary>
		/// Builds an enemy-side division from static data; Set(DivisionDataSet) shows how the slots
		/// are located.
		/// </summary>
		public DivisionData(DivisionDataSet dat)
		{
			this.Set(dat);
		}

		public DivisionDataSet enemyDivision
		{
			get
			{
				// Lazily creates an empty template, so this getter never returns null.
				if(this._enemyDivision == null) {
					this._enemyDivision = new DivisionDataSet();
				}
				return this._enemyDivision;
			}
			set
			{
				this._enemyDivision = value;
			}
		}

		public int index
		{
			get
			{
				// Clamps into [NONINDEX, MAXINDEX] and stores the result, so an out-of-range value
				// given to the setter is overwritten on the first read. The other clamped getters
				// below follow the same pattern with their own MIN and MAX constants.
				this._index = System.Math.Min(HDDataSetDef.MAXINDEX, System.Math.Max(HDDataSetDef.NONINDEX, this._index));
				return this._index;
			}
			set
			{
				this._index = value;
			}
		}

		public int listIndex
		{
			get
			{
				return this._listIndex;
			}
			set
			{
				this._listIndex = value;
			}
		}

		public string unique
		{
			get
			{
				if(this._unique == null) {
					this._unique = HDDataSetDef.NULL;
				} else {
					// Null becomes HDDataSetDef.NULL. Otherwise '=', '/' and ';' are swapped for
					// their full-width forms, spaces are removed, and the result is stored back.
					// For example "A b=c" is returned and kept as "Ab＝c".
					this._unique = this._unique.Replace('=', '＝').Replace('/', '／').Replace(';', '；').Replace(" ", string.Empty);
				}
				return this._unique;
			}
			set
			{
				this._unique = value;
			}
		}

		public int leader
		{
			get
			{
				this._leader = System.Math.Min(HDDataSetDef.MAXLEADER, System.Math.Max(HDDataSetDef.NONLEADER, this._leader));
				return this._leader;
			}
			set
			{
				this._leader = value;
			}
		}

		public int leaderBack
		{
			get
			{
				this._leaderBack = System.Math.Min(HDDataSetDef.MAXLEADER, System.Math.Max(HDDataSetDef.NONLEADER, this._leaderBack));
				return this._leaderBack;
			}
			set
			{
				this._leaderBack = value;
			}
		}

		public int position
		{
			get
			{
				// A nonzero reinforcements counter forces both positions to NONPOSITION before
				// clamping. A division waiting on reinforcement therefore reads as off the map,
				// and CheckActive reports false.
				if(this._reinforcements != 0) {
					this._position = HDDataSetDef.NONPOSITION;
					this._positionback = HDDataSetDef.NONPOSITION;
				}
				this._position = System.Math.Min(HDDataSetDef.MAXPOSITION, System.Math.Max(HDDataSetDef.NONPOSITION, this._position));
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}

		public int positionback
		{
			get
			{
				if(this._reinforcements != 0) {
					this._position = HDDataSetDef.NONPOSITION;
					this._positionback = HDDataSetDef.NONPOSITION;
				}
				this._positionback = System.Math.Min(HDDataSetDef.MAXPOSITION, System.Math.Max(HDDataSetDef.NONPOSITION, this._positionback));
				return this._positionback;
			}
			set
			{
				this._positionback = value;
			}
		}

		public int move
		{
			get
			{
				this._move = System.Math.Min(HDDataSetDef.MAXMOVE, System.Math.Max(HDDataSetDef.MINMOVE, this._move));
				return this._move;
			}
			set
			{
				this._move = value;
			}
		}

		public int reinforcements
		{
			get
			{
				// Unlike the position getters, this read clears only _position. The setter below
				// clears both positions whenever a nonzero counter is assigned.
				if(this._reinforcements != 0) {
					this._position = HDDataSetDef.NONPOSITION;
				}
				this._reinforcements = System.Math.Min(HDDataSetDef.MAXREINFORCEMENTS, System.Math.Max(HDDataSetDef.NONREINFORCEMENTS, this._reinforcements));
				return this._reinforcements;
			}
			set
			{
				if(value != 0) {
					this._position = HDDataSetDef.NONPOSITION;
					this._positionback = HDDataSetDef.NONPOSITION;
				}
				this._reinforcements = value;
			}
		}

		public int target
		{
			get
			{
				this._target = System.Math.Min(HDDataSetDef.MAXTARGET, System.Math.Max(HDDataSetDef.MINTARGET, this._target));
				return this._target;
			}
			set
			{
				this._target = value;
			}
		}

		public int dominion
		{
			get
			{
				this._dominion = System.Math.Min(HDDataSetDef.MAXDOMINION, System.Math.Max(HDDataSetDef.MINDOMINION, this._dominion));
				return this._dominion;
			}
			set
			{
				this._dominion = value;
			}
		}

		public int dominions
		{
			get
			{
				// Collapses dominion to a two-value code: dominion 1 gives 0 and any other value
				// gives 1. This code is what SetBaseSkill, SetLeaderSkill and skill setup receive,
				// and SubRelocationCounter uses 0 to choose ClearForce.
				return this._dominion == 1 ? 0 : 1;
			}
		}

		[SerializeField]
		public UnitData[] unit
		{
			get
			{
				// A new array is built on every read, so loops that index this.unit[i] rebuild it
				// on each access. Entries for slots equal to NONINDEX stay null.
				UnitData[] units = new UnitData[HDDataSetDef.DIVISIONDATA_DIVS];
				// Uses the same list choice as unitdata: _dominion 1 reads the player list and
				// every other value the enemy list. The raw field is read, so no clamping happens
				// here.
				List<UnitData> list = this._dominion == 1 ? GameDatas.Instance.userData.UnitData.player : GameDatas.Instance.userData.UnitData.enemy;
				for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
					if(this._divs[i] != HDDataSetDef.NONINDEX) {
						units[i] = list[this._divs[i]];
					}
				}
				return units;
			}
		}

		public int[] divs
		{
			get
			{
				// Lazily fills DIVISIONDATA_DIVS empty slots, so the loops over divs.Length never
				// see null.
				if(this._divs == null) {
					this._divs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
				}
				return this._divs;
			}
			set
			{
				this._divs = value;
			}
		}

		public int[] divsBack
		{
			get
			{
				if(this._divsBack == null) {
					this._divsBack = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
				}
				return this._divsBack;
			}
			set
			{
				this._divsBack = value;
			}
		}

		public List<SkillData> trick
		{
			get
			{
				if(this._trick == null) {
					this._trick = new List<SkillData>();
				}
				return this._trick;
			}
			set
			{
				this._trick = value;
			}
		}

		public int force
		{
			get
			{
				// A division with no occupied slot reports MINFORCE whatever was stored, and
				// writes that value back.
				if(this.CheckUnit() == 0) {
					this._force = HDDataSetDef.MINFORCE;
				}
				this._force = System.Math.Min(HDDataSetDef.MAXFORCE, System.Math.Max(HDDataSetDef.MINFORCE, this._force));
				return this._force;
			}
			set
			{
				this._force = value;
			}
		}

		public int barrier
		{
			get
			{
				this._barrier = System.Math.Min(HDDataSetDef.MAXBARRIER, System.Math.Max(HDDataSetDef.MINBARRIER, this._barrier));
				return this._barrier;
			}
			set
			{
				this._barrier = value;
			}
		}

		public int wall
		{
			get
			{
				this._wall = System.Math.Min(HDDataSetDef.MAXWALL, System.Math.Max(HDDataSetDef.MINWALL, this._wall));
				return this._wall;
			}
			set
			{
				this._wall = value;
			}
		}

		public int progress
		{
			get
			{
				this._progress = System.Math.Min(HDDataSetDef.MAXPROGRESS, System.Math.Max(HDDataSetDef.MINPROGRESS, this._progress));
				return this._progress;
			}
			set
			{
				this._progress = value;
			}
		}

		public int strategy
		{
			get
			{
				this._strategy = System.Math.Min(HDDataSetDef.MAXSTRATEGY, System.Math.Max(HDDataSetDef.MINSTRATEGY, this._strategy));
				return this._strategy;
			}
			set
			{
				this._strategy = value;
			}
		}

		public int state
		{
			get
			{
				this._state = System.Math.Min(HDDataSetDef.MAXSTATE, System.Math.Max(HDDataSetDef.MINSTATE, this._state));
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}

		public bool stage
		{
			get
			{
				return this._stage;
			}
			set
			{
				this._stage = value;
			}
		}

		public bool enable
		{
			get
			{
				return this._enable;
			}
			set
			{
				this._enable = value;
			}
		}

		public List<string> image1
		{
			get
			{
				// Null entries are replaced with HDDataSetDef.NULL in place. A null list becomes
				// DIVISIONDATA_IMAGE1 NULL entries.
				if(this._image1 != null) {
					for(int i = 0; i < this._image1.Count; i++) {
						this._image1[i] = this._image1[i] == null ? HDDataSetDef.NULL : this._image1[i];
					}
				} else {
					this._image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.DIVISIONDATA_IMAGE1, HDDataSetDef.NULL);
				}
				return this._image1;
			}
			set
			{
				this._image1 = value;
			}
		}

		public TacticalData tactics
		{
			get
			{
				if(this._tactics == null) {
					this._tactics = new TacticalData();
				}
				// If tactics.user does not point at an occupied slot, the stored tactic is
				// replaced by a fresh TacticalData. Reading tactics after its user has left
				// therefore drops it.
				if(!this.CheckUnit(this._tactics.user)) {
					this._tactics = new TacticalData();
				}
				return this._tactics;
			}
			set
			{
				this._tactics = value;
			}
		}

		public DivisionDataBattle battle
		{
			get
			{
				if(this._battle == null) {
					this._battle = new DivisionDataBattle();
				}
				return this._battle;
			}
			set
			{
				this._battle = value;
			}
		}

		public bool CheckActive
		{
			get
			{
				// Reads through the position getter, so a nonzero reinforcements counter also
				// makes the division inactive.
				return this.position != HDDataSetDef.NONPOSITION;
			}
		}

		public int WISALL
		{
			get
			{
				int total = 0;
				for(int i = 0; i < this.divs.Length; i++) {
					// Counts every occupied slot, dead units included; WIS_T below counts only
					// living units.
					total = this.CheckUnit(i) ? total + this.unit[i].WIS : total;
				}
				return total;
			}
		}

		public int HPALL
		{
			get
			{
				int total = 0;
				for(int i = 0; i < this.divs.Length; i++) {
					total = this.CheckUnit(i) ? total + this.unit[i].HP : total;
				}
				return total;
			}
		}

		public int HPMAXALL
		{
			get
			{
				int total = 0;
				for(int i = 0; i < this.divs.Length; i++) {
					total = this.CheckUnit(i) ? total + this.unit[i].MAXHP : total;
				}
				return total;
			}
		}

		public Double WIS_T
		{
			get
			{
				Double total = 0d;
				for(int i = 0; i < this.divs.Length; i++) {
					if(this.CheckAlive(i)) {
						total += (double)this.unit[i].WIS;
					}
				}
				// Square root of the living units' summed WIS, capped at 25. A summed WIS of 400
				// gives 20; 900 would give 30 and is capped to 25.
				return total.Sqrt >= 25d ? 25d : total.Sqrt;
			}
		}

		/// <summary>
		/// Returns every serialized field to its empty default and creates fresh tactics and battle
		/// state. Barrier, wall, the leader backup and listIndex are left as they are.
		/// </summary>
		public void Init()
		{
			this._enemyDivision = new DivisionDataSet();
			this._index = HDDataSetDef.NONINDEX;
			this._unique = HDDataSetDef.NULL;
			this._leader = HDDataSetDef.NONLEADER;
			this._position = HDDataSetDef.NONPOSITION;
			this._positionback = HDDataSetDef.NONPOSITION;
			this._move = HDDataSetDef.MINMOVE;
			this._reinforcements = HDDataSetDef.MINREINFORCEMENTS;
			this._target = HDDataSetDef.MINTARGET;
			this._dominion = HDDataSetDef.MINDOMINION;
			this._divs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
			this._divsBack = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
			this._trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.DIVISIONDATA_TRICK);
			this._force = HDDataSetDef.MINFORCE;
			this._progress = HDDataSetDef.MINPROGRESS;
			this._strategy = HDDataSetDef.MINSTRATEGY;
			this._state = HDDataSetDef.MINSTATE;
			this._stage = false;
			this._enable = false;
			this._image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.DIVISIONDATA_IMAGE1, HDDataSetDef.NULL);
			this._tactics = new TacticalData();
			this._battle = new DivisionDataBattle();
		}

		/// <summary>
		/// Copies through dat's getters, so the copied values are already clamped and normalized.
		/// Slot backups are reset to empty rather than copied, and the trick list is rebuilt from
		/// the leader unit.
		/// </summary>
		public void Set(DivisionData dat)
		{
			this._enemyDivision = dat.enemyDivision.Clone() as DivisionDataSet;
			this._index = dat.index;
			this._unique = dat.unique;
			this._leader = dat.leader;
			this._position = dat.position;
			this._positionback = dat.positionback;
			this._move = dat.move;
			this._reinforcements = dat.reinforcements;
			this._target = dat.target;
			this._dominion = dat.dominion;
			this._divs = dat.divs.Clone() as int[];
			this._divsBack = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
			this._trick = new List<SkillData>();
			// Runs after _divs and _dominion are assigned, because unit resolves through this
			// instance's own slots and list.
			if(this._leader != HDDataSetDef.NONLEADER) {
				foreach(SkillData skillData in this.unit[this.leader].trick) {
					this._trick.Add((SkillData)skillData.Clone());
				}
			}
			this._force = dat.force;
			this._progress = dat.progress;
			this._strategy = dat.strategy;
			this._state = dat.state;
			this._stage = dat.stage;
			this._enable = dat.enable;
			this._image1 = new List<string>(dat.image1);
			this._tactics = dat.tactics.Clone() as TacticalData;
			this._battle = dat.battle.Clone() as DivisionDataBattle;
			// Points every referenced unit back at this index and slot. These UnitData objects are
			// shared through the global list, so units seen by the source division are rewritten
			// too.
			this.SetUnitDivision();
		}

		/// <summary>
		/// Writes the editable subset of this division into a temporary record. The slot array is
		/// cloned, so later edits to the temp don't touch _divs.
		/// </summary>
		public void SetTemp(DivisionDataTemp dat)
		{
			dat.unique = this._unique;
			dat.leader = this._leader;
			dat.target = this._target;
			dat.divs = this._divs.Clone() as int[];
			dat.strategy = this._strategy;
			dat.state = this._state;
			dat.tactics = this._tactics.Clone() as TacticalData;
		}

		/// <summary>
		/// Restores that subset and rebuilds tricks from the restored leader. It then sets force to
		/// 0 through the raw field and rebinds units with SetUnitDivision.
		/// </summary>
		public void GetTemp(DivisionDataTemp dat)
		{
			this._unique = dat.unique;
			this._leader = dat.leader;
			this._target = dat.target;
			this._divs = dat.divs.Clone() as int[];
			this._trick = new List<SkillData>();
			if(this._leader != HDDataSetDef.NONLEADER) {
				foreach(SkillData skillData in this.unit[this._leader].trick) {
					this._trick.Add((SkillData)skillData.Clone());
				}
			}
			this._force = 0;
			this._strategy = dat.strategy;
			this._state = dat.state;
			this._tactics = dat.tactics.Clone() as TacticalData;
			this.SetUnitDivision();
		}

		/// <summary>
		/// Returns true when the divisions differ, not when they match. Any difference in index,
		/// unique, leader, dominion, the first six slots, force, stage, enable or the six summed
		/// stats gives true. The left side reads raw fields while dat goes through its clamping
		/// getters, and divs needs at least six entries.
		/// </summary>
		public bool Test(DivisionData dat)
		{
			int[] status = this.GetStatusAll().ToArray();
			int[] datStatus = dat.GetStatusAll().ToArray();
			return this._index != dat.index || this._unique != dat.unique || this._leader != dat.leader || this._dominion != dat.dominion
				|| this._divs[0] != dat.divs[0] || this._divs[1] != dat.divs[1] || this._divs[2] != dat.divs[2]
				|| this._divs[3] != dat.divs[3] || this._divs[4] != dat.divs[4] || this._divs[5] != dat.divs[5]
				|| this._force != dat.force || this._stage != dat.stage || this._enable != dat.enable
				|| status[0] != datStatus[0] || status[1] != datStatus[1] || status[2] != datStatus[2]
				|| status[3] != datStatus[3] || status[4] != datStatus[4] || status[5] != datStatus[5];
		}

		/// <summary>
		/// Builds an enemy-side division from its static set. Positions and target start empty,
		/// strategy is 0, state comes from role, stage and enable are on, and tactics and battle
		/// state are fresh.
		/// </summary>
		public void Set(DivisionDataSet dat)
		{
			if(dat.dominion != 1) {
				this._enemyDivision = dat.Clone() as DivisionDataSet;
			}
			// _index is set before the slot search below because the search matches units on it.
			this._index = dat.index;
			this._unique = dat.unique;
			this._leader = dat.leader;
			this._position = HDDataSetDef.NONPOSITION;
			this._positionback = HDDataSetDef.NONPOSITION;
			this._move = dat.move;
			this._reinforcements = dat.reinforcements;
			this._target = 0;
			this._dominion = dat.dominion;
			this._divs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX).ToArray();
			for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
				// Slot i takes the enemy-list position of the unit whose division is this index
				// and whose location is i. FindIndex returns -1 when no such unit exists, which
				// CheckUnit treats as empty. The enemy list is searched whatever the dominion.
				this._divs[i] = GameDatas.Instance.userData.UnitData.enemy.FindIndex(ud => ud.division == this._index && ud.location == i);
			}
			this._force = dat.force;
			this._progress = dat.progress;
			this._strategy = 0;
			this._state = dat.role;
			this._stage = true;
			this._enable = true;
			this._image1 = new List<string>(dat.image1);
			this._tactics = new TacticalData();
			this._battle = new DivisionDataBattle();
			this.SetUnitDivision();
		}

		public void SetBattleHPAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].SetBattleHP();
				}
			}
		}

		public void ClearBattleHPAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].ClearBattleHP();
				}
			}
		}

		public int GetHealthCost(float per)
		{
			int cost = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					cost += this.unit[i].GetHealthCost(per);
				}
			}
			return cost;
		}

		/// <summary>
		/// Same sum as GetHealthCost, skipping units that report IsStandBy.
		/// </summary>
		public int GetHealthCost2(float per)
		{
			int cost = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && !this.unit[i].IsStandBy) {
					cost += this.unit[i].GetHealthCost(per);
				}
			}
			return cost;
		}

		public void Heal(int unitArrayNo, float per)
		{
			if(this.CheckUnit(unitArrayNo)) {
				this.unit[unitArrayNo].hp.Heal(per);
			}
		}

		/// <summary>
		/// Walks every entry of unit; Heal(int, float) skips empty slots through CheckUnit.
		/// </summary>
		public void Heal(float per)
		{
			for(int i = 0; i < this.unit.Length; i++) {
				this.Heal(i, per);
			}
		}

		public void Heal2(float per)
		{
			for(int i = 0; i < this.unit.Length; i++) {
				if(this.unit[i] != null && !this.unit[i].IsStandBy) {
					this.Heal(i, per);
				}
			}
		}

		/// <summary>
		/// Can succeed only when the first occupied unit's standby is 0; an empty division reads -1
		/// from GetStandby and never moves. Random.Range(0, 100) yields 0..99, so progress 30
		/// succeeds on rolls 0..29, 30 times in 100. A success halves progress.
		/// </summary>
		public bool CheckMove()
		{
			bool result = false;
			if(this.GetStandby() == 0) {
				if(this.progress > UnityEngine.Random.Range(0, 100)) {
					result = true;
				}
				if(result) {
					this.HalfInvasionRate();
				}
			}
			return result;
		}

		public void BTL_TrickInit()
		{
			this.battle.trick.Init(this);
		}

		public List<string> BTL_TrickSkillExecCalc(DivisionData defdd, SkillConfig.SkillBase.SkillTiming tm)
		{
			return this.battle.trick.TrickSkillExecCalc(tm, this, defdd);
		}

		/// <summary>
		/// Sums the power of matching skills on living units. It returns 0 when divval is 0, 1 when
		/// the sum is at most divval, and otherwise the integer quotient. A sum of 250 with divval
		/// 100 returns 2; a sum of 80 returns 1.
		/// </summary>
		public int BTL_CalcTrickSkillPower(List<string> idlst, int divval)
		{
			List<SkillConfig.SkillBase> list = new List<SkillConfig.SkillBase>();
			int power = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					list.AddRange(this.unit[i].skills.skills.TrickSkillCount(idlst));
				}
			}
			foreach(SkillConfig.SkillBase skill in list) {
				power += skill.power;
			}
			return divval != 0 ? (power > divval ? power / divval : 1) : 0;
		}

		/// <summary>
		/// Collects skills per STRF001007 id group from occupied units, dead ones included, and
		/// sums each group's power.
		/// </summary>
		public int BTL_CalcTrickSkillPower()
		{
			List<CalcTrickSkillList> list = HDDataSetDef.SetInitialize<CalcTrickSkillList>(HDDataSetDef.STRF001007.Count);
			List<int> powers = HDDataSetDef.SetInitialize<int>(HDDataSetDef.STRF001007.Count, 0);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					for(int j = 0; j < HDDataSetDef.STRF001007.Count; j++) {
						list[j].sblst.AddRange(this.unit[i].skills.skills.TrickSkillCount(HDDataSetDef.STRF001007[j]));
					}
				}
			}
			for(int j = 0; j < HDDataSetDef.STRF001007.Count; j++) {
				foreach(SkillConfig.SkillBase skill in list[j].sblst) {
					powers[j] += skill.power;
				}
			}
			// Groups 0, 1, 5 and 6 count one thirtieth and groups 2 to 4 one tenth, each part
			// truncated, with a floor of 1. Powers {30,0,10,0,0,0,30} give 60/30 + 10/10 = 3, and
			// all zeros give 1. STRF001007 needs at least seven groups.
			int total = (powers[0] + powers[1] + powers[5] + powers[6]) / 30 + (powers[2] + powers[3] + powers[4]) / 10;
			return total > 0 ? total : 1;
		}

		/// <summary>
		/// Tallies matched STRT039 skills by power into ITEMRARECOUNT counters, where power p adds
		/// to counts[p-1].
		/// </summary>
		public List<int> BTL_CalcTrickSkillT039()
		{
			List<CalcTrickSkillList> list = HDDataSetDef.SetInitialize<CalcTrickSkillList>(HDDataSetDef.STRT039.Count);
			List<int> counts = HDDataSetDef.SetInitialize<int>(HDDataSetDef.ITEMRARECOUNT, 0);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					for(int j = 0; j < HDDataSetDef.STRT039.Count; j++) {
						list[j].sblst.AddRange(this.unit[i].skills.skills.TrickSkillCount(HDDataSetDef.STRT039[j]));
					}
				}
			}
			for(int j = 0; j < HDDataSetDef.STRT039.Count; j++) {
				foreach(SkillConfig.SkillBase skill in list[j].sblst) {
					if(skill.power < counts.Count) {
						counts[skill.power - 1]++;
					}
				}
			}
			return counts;
		}

		/// <summary>
		/// Resets the trick ability lists on the division and on every occupied unit.
		/// TrickAbilityAdd appends to these lists, so this has to run first.
		/// </summary>
		public void TrickAbilityInit()
		{
			this.battle.trickAbility = new List<AbilityTrick>();
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].battle.trickAbility = new List<AbilityTrick>();
				}
			}
		}

		/// <summary>
		/// The same AbilityTrick object is appended to the division's list and to every occupied
		/// unit's list.
		/// </summary>
		public void TrickAbilityAdd(AbilityTrick ab)
		{
			this.battle.trickAbility.Add(ab);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].battle.trickAbility.Add(ab);
				}
			}
		}

		/// <summary>
		/// Expects the leader slot to be occupied. Unlike Set and GetTemp it does not check for
		/// NONLEADER; SetLeaderSkill calls it only after CheckUnit(leader) passes.
		/// </summary>
		public void SetTrick()
		{
			this._trick = new List<SkillData>();
			foreach(SkillData skillData in this.unit[this.leader].trick) {
				this._trick.Add((SkillData)skillData.Clone());
			}
		}

		/// <summary>
		/// Returns the first trick of the leader unit itself, not the copy kept in _trick. Without
		/// a leader it returns null.
		/// </summary>
		public SkillData GetTrick()
		{
			if(this.leader == HDDataSetDef.NONLEADER) {
				return null;
			}
			return this.unit[this.leader].trick[0];
		}

		/// <summary>
		/// MemberwiseClone shares every reference field, so the arrays and lists are replaced with
		/// new ones afterwards. The new trick list still holds the same SkillData objects, and
		/// enemyDivision stays shared. divsBack and trick are read through their getters, so a null
		/// backing field is first created on the source.
		/// </summary>
		public object Clone()
		{
			DivisionData divisionData = this.MemberwiseClone() as DivisionData;
			divisionData._divs = this._divs.Clone() as int[];
			divisionData._divsBack = this.divsBack.Clone() as int[];
			divisionData._trick = new List<SkillData>(this.trick);
			divisionData._image1 = new List<string>(this._image1);
			divisionData._tactics = this._tactics.Clone() as TacticalData;
			divisionData._battle = this._battle.Clone() as DivisionDataBattle;
			return divisionData;
		}

		public GameData gamedata
		{
			get
			{
				return GameDatas.Instance.userData.gameData;
			}
		}

		/// <summary>
		/// Same list choice as the unit getter: player units for dominion 1, enemy units otherwise.
		/// </summary>
		public List<UnitData> unitdata
		{
			get
			{
				return (this._dominion == 1) ? GameDatas.Instance.userData.UnitData.player : GameDatas.Instance.userData.UnitData.enemy;
			}
		}

		public FieldMapSaveSet fieldmap
		{
			get
			{
				return GameDatas.Instance.userData.fieldMap;
			}
		}

		public List<TacticsDataSet> tacticsdata
		{
			get
			{
				return GameDatas.Instance.userData.tacticsDatas;
			}
		}

		public AbilityTrick GetTrickAbility()
		{
			AbilityTrick abilityTrick = new AbilityTrick();
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					abilityTrick.AddAll(this.unit[i].POW, this.unit[i].DEF, this.unit[i].SPD, this.unit[i].WIS, this.unit[i].HP);
				}
			}
			// Always divides the summed stats by the slot count, so empty slots lower the average.
			abilityTrick.DivAll(HDDataSetDef.DIVISIONDATA_DIVS);
			return abilityTrick;
		}

		/// <summary>
		/// Sums six stat values across occupied units, dead ones included. Each unit's GetStatus
		/// needs at least six entries; Test compares these totals.
		/// </summary>
		public List<int> GetStatusAll()
		{
			List<int> list = HDDataSetDef.SetInitialize<int>(6, 0);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					List<int> status = this.unit[i].GetStatus();
					for(int j = 0; j < list.Count; j++) {
						list[j] += status[j];
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Positive damage drains the barrier first, and the amount the barrier absorbed is
		/// returned. Barrier 30 with damage 50 absorbs 30, takes 20 from HP and empties the
		/// barrier; barrier 80 with damage 50 absorbs all 50 and leaves 30. Zero or negative damage
		/// is subtracted straight from HP, so a negative value restores HP, and 0 is returned.
		/// </summary>
		public int SubHP(int idx, int damage)
		{
			int absorbed = 0;
			if(damage > 0) {
				Debug.Log("ダメージ.SubHP(" + idx + ", " + damage + ")");
				if(this.barrier < damage) {
					absorbed = this.barrier;
					this.unit[idx].hp.now -= damage - this.barrier;
					this.barrier = 0;
					// Only damage that gets past the barrier can kill. On death
					// RemoveDeathUnitSkill is called with idx and this division's own index.
					if(this.unit[idx].DEATH) {
						this.RemoveDeathUnitSkill(idx, HDDataSetDef.NONDIVISION);
					}
				} else {
					absorbed = damage;
					this.barrier -= damage;
				}
			} else {
				Debug.Log("回復.SubHP(" + idx + ", " + damage + ")");
				this.unit[idx].hp.now -= damage;
			}
			return absorbed;
		}

		/// <summary>
		/// Same barrier handling as SubHP, but the unit takes damage through hp.Sub1 and no death
		/// cleanup runs.
		/// </summary>
		public int Sub1HP(int idx, int damage)
		{
			int absorbed = 0;
			if(damage > 0) {
				if(this.barrier < damage) {
					absorbed = this.barrier;
					this.unit[idx].hp.Sub1(damage - this.barrier);
					this.barrier = 0;
				} else {
					absorbed = damage;
					this.barrier -= damage;
				}
			} else {
				this.unit[idx].hp.now -= damage;
			}
			return absorbed;
		}

		public void BTL_InitCalcL1M1N1()
		{
			Debug.Log("オール系初期化");
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].BTL_InitCalcL1M1N1();
				}
			}
		}

		public void BTL_InitCalcCE()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].BTL_InitCalcC();
					this.unit[i].BTL_InitCalcE();
					this.unit[i].BTL_InitCalcK();
					this.unit[i].BTL_InitContinuationDamages();
					this.unit[i].BTL_InitRecovery();
				}
			}
		}

		public void BTL_BackUpHPNowAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].BTL_BackUpHPNow();
				}
			}
		}

		/// <summary>
		/// Snapshots slots and leader into the non-serialized backups. RestoreDivs depends on this:
		/// without it divsBack holds only empty slots and a restore empties the division.
		/// </summary>
		public void BackUpDivs()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				this.divsBack[i] = this.divs[i];
			}
			this.leaderBack = this.leader;
		}

		public void RestoreDivs()
		{
			// Before divs is overwritten, tactics.user is re-pointed to the backup slot holding
			// the same unit index as the current user slot, because unit[tactics.user] resolves
			// through the current slots. For example, unit 17 in slot 2 now and in slot 4 in the
			// backup moves the user to 4.
			if(this.tactics.index > HDDataSetDef.NONINDEX) {
				for(int i = 0; i < this.divs.Length; i++) {
					if(this.unit[this.tactics.user].index == this.divsBack[i]) {
						this.tactics.user = i;
						break;
					}
				}
			}
			for(int i = 0; i < this.divs.Length; i++) {
				this.divs[i] = this.divsBack[i];
			}
			this.leader = this.leaderBack;
		}

		/// <summary>
		/// Rotates slots forward by shift modulo DIVISIONDATA_DIVS, carrying the leader and the
		/// tactics user with their units. With six slots and shift 2, old slot 0 goes to 2, 1 to 3,
		/// 4 to 0 and 5 to 1. A shift of 0, a multiple of the slot count or a negative shift
		/// changes nothing, because newSlot is then not above 0.
		/// </summary>
		public void ShiftDivs(int shift)
		{
			int newSlot = shift % HDDataSetDef.DIVISIONDATA_DIVS;
			bool leaderMoved = false;
			bool userMoved = false;
			if(newSlot > 0) {
				List<int> oldDivs = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, HDDataSetDef.NONINDEX);
				for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
					oldDivs[i] = this.divs[i];
				}
				for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
					this.divs[newSlot] = oldDivs[i];
					// Each flag lets the leader or user move only once. Without it, once leader
					// has become newSlot, a later pass where i equals that new value would move it
					// again.
					if(!leaderMoved && this.leader == i) {
						this.leader = newSlot;
						leaderMoved = true;
					}
					if(this.tactics.index > HDDataSetDef.NONINDEX && !userMoved && this.tactics.user == i) {
						this.tactics.user = newSlot;
						userMoved = true;
					}
					newSlot = (newSlot + 1 >= HDDataSetDef.DIVISIONDATA_DIVS) ? 0 : newSlot + 1;
				}
				// Writes the new slot positions back into each unit's location.
				this.SetUnitLocation();
			}
		}

		public int FORCEPOWER
		{
			get
			{
				int total = 0;
				for(int i = 0; i < this.divs.Length; i++) {
					if(this.CheckUnit(i)) {
						total += this.unit[i].UNITFORCE;
					}
				}
				return total;
			}
		}

		/// <summary>
		/// Updates location only; SetUnitDivision also writes division.
		/// </summary>
		public void SetUnitLocation()
		{
			for(int i = 0; i < this.unit.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].location = i;
				}
			}
		}

		public void SetUnitDivision()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].division = this.index;
					this.unit[i].location = i;
				}
			}
		}

		/// <summary>
		/// Looks the unit up by UnitData.index in this division's list; if none matches, nothing
		/// changes.
		/// </summary>
		public void SetUnit(int divsIndex, int unitIndex)
		{
			UnitData unitData = this.unitdata.Find(ud => ud.index == unitIndex);
			if(unitData != null) {
				this.SetUnit(divsIndex, unitData);
			}
		}

		/// <summary>
		/// Any occupant is removed with initFlg false, so the division isn't reset when that slot
		/// held its last unit. The new index is stored and rebound before unit[divsIndex] is read,
		/// since that read resolves through divs.
		/// </summary>
		public void SetUnit(int divsIndex, UnitData ud)
		{
			if(this.CheckUnit(divsIndex)) {
				this.RemoveUnit(divsIndex, false);
			}
			this.divs[divsIndex] = ud.index;
			this.SetUnitDivision();
			this.unit[divsIndex].SetBaseSkill(ud.unitDatas, this.dominions);
		}

		/// <summary>
		/// Forces dominion 1 before storing the slot, so unit resolves against the player list. The
		/// literal 0 passed to SetBaseSkill equals dominions for dominion 1.
		/// </summary>
		public void SetUnitPlayer(int divsIndex, UnitData ud)
		{
			if(this.CheckUnit(divsIndex)) {
				this.RemoveUnit(divsIndex, false);
			}
			this.dominion = 1;
			this.divs[divsIndex] = ud.index;
			this.SetUnitDivision();
			this.unit[divsIndex].SetBaseSkill(ud.unitDatas, 0);
		}

		/// <summary>
		/// Moves a player unit into slot divsIndex. The unit is first removed from its current
		/// division, which then picks a new leader and clears its force if it has none. If the
		/// target slot was occupied, the displaced unit takes the vacated slot in that division, so
		/// the two units swap. A leader previously in this slot is reapplied to the newcomer, and
		/// when oldLeader was NONINDEX, AutoLeaderSet picks one.
		/// </summary>
		public void SetUnitPlayerEx(int divsIndex, UnitData ud)
		{
			int displacedUnitIndex = HDDataSetDef.NONINDEX;
			int oldLocation = -1;
			int oldDivisionIndex = HDDataSetDef.NONDIVISION;
			int oldLeader = this.leader;
			if(ud.division != HDDataSetDef.NONDIVISION) {
				oldDivisionIndex = ud.division;
				oldLocation = ud.location;
				DivisionData oldDivision = GameDatas.Instance.userData.Divisions.player[oldDivisionIndex];
				oldDivision.RemoveUnit(ud.location, false);
				oldDivision.AutoLeaderSet();
				this.dominion = 1;
				if(oldDivision.leader == HDDataSetDef.NONLEADER) {
					oldDivision.ClearForce();
				}
			}
			if(this.CheckUnit(divsIndex)) {
				displacedUnitIndex = this.unit[divsIndex].index;
				this.RemoveUnit(divsIndex, false);
				this.dominion = 1;
			}
			this.divs[divsIndex] = ud.index;
			this.SetUnitDivision();
			this.unit[divsIndex].SetBaseSkill(ud.unitDatas, 0);
			// SetLeader reapplies leader skills here and may charge force through SubForce.
			if(oldLeader == divsIndex) {
				this.SetLeader(divsIndex);
			} else if(oldLeader == HDDataSetDef.NONINDEX) {
				this.AutoLeaderSet();
			}
			// The swap needs both a previous division and a displaced unit; otherwise the
			// displaced unit is left with division set to NONDIVISION by RemoveUnit.
			if(oldDivisionIndex != HDDataSetDef.NONDIVISION && displacedUnitIndex != HDDataSetDef.NONINDEX) {
				DivisionData oldDivision = GameDatas.Instance.userData.Divisions.player[oldDivisionIndex];
				oldDivision.divs[oldLocation] = displacedUnitIndex;
				oldDivision.SetUnitDivision();
				oldDivision.unit[oldLocation].SetBaseSkill(oldDivision.unit[oldLocation].unitDatas, 0);
				oldDivision.AutoLeaderSet();
				if(oldDivision.leader == HDDataSetDef.NONLEADER) {
					oldDivision.ClearForce();
				}
			}
		}

		/// <summary>
		/// Swaps two slots; identical indices or either index being -1 return at once. The leader
		/// and tactics user follow their units, so leader 0 after ExchangeUnit(0, 3) becomes 3.
		/// Base skills are reapplied to both occupants before locations are rewritten.
		/// </summary>
		public void ExchangeUnit(int divsIndex0, int divsIndex1)
		{
			if(divsIndex0 == divsIndex1) {
				return;
			}
			if(divsIndex0 == -1 || divsIndex1 == -1) {
				return;
			}
			int user = this.tactics.user;
			if(user == divsIndex0) {
				this.tactics.user = divsIndex1;
			} else if(user == divsIndex1) {
				this.tactics.user = divsIndex0;
			}
			int num = this.divs[divsIndex0];
			this.divs[divsIndex0] = this.divs[divsIndex1];
			this.divs[divsIndex1] = num;
			if(this.leader == divsIndex0) {
				this.leader = divsIndex1;
			} else if(this.leader == divsIndex1) {
				this.leader = divsIndex0;
			}
			if(this.unit[divsIndex0] != null) {
				this.unit[divsIndex0].SetBaseSkill(this.unit[divsIndex0].unitDatas, this.dominions);
			}
			if(this.unit[divsIndex1] != null) {
				this.unit[divsIndex1].SetBaseSkill(this.unit[divsIndex1].unitDatas, this.dominions);
			}
			this.SetUnitDivision();
		}

		/// <summary>
		/// NONDIVISION selects this division's own index. Every other occupied unit whose slot
		/// value differs from unitIndex drops its skill entries tied to that unit and division.
		/// </summary>
		public void RemoveDeathUnitSkill(int unitIndex, int divIndex)
		{
			int division = (divIndex == HDDataSetDef.NONDIVISION) ? this.index : divIndex;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && this.divs[i] != unitIndex) {
					this.unit[i].skills.skills.Del(unitIndex, division);
				}
			}
		}

		/// <summary>
		/// Acts only when there is no leader, and picks the lowest occupied slot. It goes through
		/// SetLeader, so SubForce may apply.
		/// </summary>
		public void AutoLeaderSet()
		{
			if(this.leader == HDDataSetDef.NONLEADER) {
				for(int i = 0; i < this.divs.Length; i++) {
					if(this.CheckUnit(i)) {
						this.SetLeader(i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// With an occupied leader slot, this resets the leader's base skills, adds its leader
		/// skills, copies its tricks and returns true. Otherwise the leader is cleared to NONINDEX
		/// and false is returned, which SetLeader uses to skip the force charge.
		/// </summary>
		public bool SetLeaderSkill()
		{
			if(this.CheckUnit(this.leader)) {
				if(this.leader > HDDataSetDef.NONINDEX) {
					this.unit[this.leader].SetBaseSkill(this.unit[this.leader].unitDatas, this.dominions);
				}
				this.unit[this.leader].SetLeaderSkill(this.dominions);
				this.SetTrick();
				return true;
			}
			this.leader = HDDataSetDef.NONINDEX;
			return false;
		}

		public void SetLeader(int i)
		{
			if(this.CheckUnit(i)) {
				this.leader = i;
				if(this.SetLeaderSkill()) {
					this.SubForce();
				}
			}
		}

		/// <summary>
		/// Same as SetLeader(int), but force is charged only when subForceFlg is true; SwitchUnit
		/// uses this to restore a leader without the charge.
		/// </summary>
		public void SetLeader(int i, bool subForceFlg)
		{
			if(this.CheckUnit(i)) {
				this.leader = i;
				if(this.SetLeaderSkill() && subForceFlg) {
					this.SubForce();
				}
			}
		}

		/// <summary>
		/// Deducts FORCEEXCHANGELEADER only while Flags[154] equals 1. The force getter clamps the
		/// result at its next read.
		/// </summary>
		public void SubForce()
		{
			if(GameDatas.Instance.userData.Flags[154] == 1) {
				this.force -= HDDataSetDef.FORCEEXCHANGELEADER;
			}
		}

		/// <summary>
		/// Full removal: an emptied division is reset, and a surviving division whose leader became
		/// NONINDEX gets a new one from AutoLeaderSet.
		/// </summary>
		public int RemoveUnit(int divsIndex)
		{
			int removed = this.RemoveUnit(divsIndex, true);
			if(removed > HDDataSetDef.NONINDEX && this.leader == HDDataSetDef.NONINDEX) {
				this.AutoLeaderSet();
			}
			return removed;
		}

		/// <summary>
		/// Returns the removed unit index, or NONINDEX when the slot was empty.
		/// </summary>
		public int RemoveUnit(int divsIndex, bool initFlg)
		{
			int removed = HDDataSetDef.NONINDEX;
			if(this.CheckUnit(divsIndex)) {
				removed = this.divs[divsIndex];
				// Skill cleanup and the unit lookup happen before the slot is cleared, because
				// unit[divsIndex] resolves through divs and would be null afterwards.
				this.RemoveDeathUnitSkill(this.divs[divsIndex], this.index);
				UnitData unitData = this.unit[divsIndex];
				unitData.division = HDDataSetDef.NONDIVISION;
				unitData.SetBaseSkill(unitData.unitDatas, this.dominions);
				this.divs[divsIndex] = HDDataSetDef.NONINDEX;
				// Losing the leader also resets the trick copies, and losing the tactics user
				// clears and uninstalls the tactic.
				if(this.leader == divsIndex) {
					this.leader = HDDataSetDef.NONLEADER;
					this._trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.DIVISIONDATA_TRICK);
				}
				if(this.tactics.user == divsIndex) {
					this.ClearTacticsData();
				}
			}
			// When initFlg is set and no units remain, the division is reinitialised but keeps its
			// index. This happens even when the slot was already empty.
			if(initFlg && this.CheckUnit() == 0) {
				int index = this.index;
				this.Init();
				this.index = index;
			}
			return removed;
		}

		/// <summary>
		/// Saves the tactic's timing and permanency and writes them back, since removal can
		/// reinitialise tactics through ClearTacticsData or Init. Dominion is set back to 1 because
		/// Init resets it to MINDOMINION.
		/// </summary>
		public int RemovePlayerUnit(int divsIndex)
		{
			int timing = this.tactics.timing;
			bool permanency = this.tactics.permanency;
			int result = this.RemoveUnit(divsIndex);
			this.dominion = 1;
			this.tactics.timing = timing;
			this.tactics.permanency = permanency;
			return result;
		}

		/// <summary>
		/// Removes each slot through RemoveUnit(int), then reinitialises while keeping the index.
		/// </summary>
		public void Reset()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				this.RemoveUnit(i);
			}
			int index = this.index;
			this.Init();
			this.index = index;
		}

		public int CheckUnit()
		{
			int count = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					count++;
				}
			}
			return count;
		}

		public bool CheckUnit(int idx)
		{
			// A slot counts as occupied when the index is in range, its entry is non-negative and
			// the rebuilt unit array holds a unit there.
			return idx > -1 && idx < this.divs.Length && this.divs[idx] > -1 && idx < this.unit.Length && this.unit[idx] != null;
		}

		public bool CheckDivision()
		{
			return this.leader != HDDataSetDef.NONLEADER;
		}

		public int GetDominion()
		{
			return (this.enemyDivision == null) ? 0 : this.enemyDivision.dominion;
		}

		public void Full(int unitArrayNo)
		{
			if(this.CheckUnit(unitArrayNo)) {
				this.unit[unitArrayNo].hp.Full();
			}
		}

		public void FullAll()
		{
			for(int i = 0; i < this.unit.Length; i++) {
				this.Full(i);
			}
		}

		/// <summary>
		/// Units at 0 HP or below get hp.SetNow1; HP0All calls SetNow0 on the same set of units.
		/// </summary>
		public void HP1All()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && this.unit[i].HP <= 0) {
					this.unit[i].hp.SetNow1();
				}
			}
		}

		public void HP0All()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && this.unit[i].HP <= 0) {
					this.unit[i].hp.SetNow0();
				}
			}
		}

		/// <summary>
		/// Needs at least one occupied slot, because Aggregate throws on an empty sequence. The
		/// leader case returns the leader slot even when that unit is dead.
		/// </summary>
		public int AttackTarget(int selectTarget)
		{
			int result = 0;
			switch(selectTarget) {
				case (int)HDDataSetDef.ENUMTARGET.リーダー:
				result = this.leader;
				break;
				case (int)HDDataSetDef.ENUMTARGET.コスト:
				// Mode 2 takes the highest-cost slot and the default takes the lowest DEF*HP. Both
				// skip empty slots.
				result = this.unit.Select((dat, idx) => new { idx, dat }).Where(x => x.dat != null)
					.Aggregate((max, src) => max.dat.cost >= src.dat.cost ? max : src).idx;
				break;
				default:
				result = this.unit.Select((dat, idx) => new { idx, dat }).Where(x => x.dat != null)
					.Aggregate((min, src) => min.dat.DEF * min.dat.HP <= src.dat.DEF * src.dat.HP ? min : src).idx;
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns [summed WIS, summed HP, summed MAXHP] over occupied slots, dead units included.
		/// </summary>
		public List<Float> GetDivsWisHPTotalHPMax()
		{
			List<Float> list = new List<Float>();
			list.Add(0f);
			list.Add(0f);
			list.Add(0f);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					list[0] = list[0] + (float)this.unit[i].WIS;
					list[1] = list[1] + (float)this.unit[i].HP;
					list[2] = list[2] + (float)this.unit[i].MAXHP;
				}
			}
			return list;
		}

		/// <summary>
		/// Returns a constant true, so the relocation branch in SubRelocationCounter depends only
		/// on its counter tests.
		/// </summary>
		public bool CheckRelocationRandom()
		{
			return true;
		}

		public void ClearForce()
		{
			this.force = HDDataSetDef.MINFORCE;
		}

		/// <summary>
		/// RESTARTFORCE times the sum of both difficulty values; the force getter clamps it on
		/// read.
		/// </summary>
		public void RestartForce()
		{
			this.force = HDDataSetDef.RESTARTFORCE * (this.gamedata.difficulty + this.gamedata.difficulty2);
		}

		/// <summary>
		/// Does anything only when difficulty is above 0 or the template has reinforcements.
		/// </summary>
		public void SubRelocationCounter()
		{
			if(this.gamedata.difficulty > 0 || this.enemyDivision.reinforcements > HDDataSetDef.NONREINFORCEMENTS) {
				// Relocates when the counter equals CHECKREINFORCEMENTS, or sits at
				// MINREINFORCEMENTS while the division is off the map. The leader then comes from
				// the template, standby is cleared, progress is maxed and HP refilled. Player-side
				// divisions (dominions 0) lose their force and the others restart it.
				if(this.reinforcements == HDDataSetDef.CHECKREINFORCEMENTS || (this.reinforcements == HDDataSetDef.MINREINFORCEMENTS && !this.CheckActive)) {
					if(this.CheckRelocationRandom()) {
						this.reinforcements = HDDataSetDef.MINREINFORCEMENTS;
						this.leader = this.enemyDivision.leader;
						this.ClearStandby();
						this.SetInvasionRateMax();
						this.FullAll();
						if(this.dominions == 0) {
							this.ClearForce();
						} else {
							this.RestartForce();
						}
					}
				} else if(this.reinforcements > 0) {
					// Any other positive counter counts down by one step per call.
					this.reinforcements--;
				}
			}
		}

		/// <summary>
		/// Lists map bases with the given dominion that have at least one corps entry equal to
		/// NONDIVISION. Each base appears once, because the inner loop stops at the first free
		/// entry.
		/// </summary>
		public List<int> GetVacancy(int dominion)
		{
			List<int> list = new List<int>();
			for(int i = 0; i < this.fieldmap.mapBase.Count; i++) {
				if(this.fieldmap.mapBase[i].dominion == dominion) {
					for(int j = 0; j < this.fieldmap.mapBase[i].corps.Length; j++) {
						if(this.fieldmap.mapBase[i].corps[j] == HDDataSetDef.NONDIVISION) {
							list.Add(i);
							break;
						}
					}
				}
			}
			return list;
		}

		public bool CheckAllDeath()
		{
			// True when no occupied unit is alive, so an empty division also counts as all dead.
			return this.unit.ToList().FindIndex(ud => ud != null && !ud.DEATH) <= -1;
		}

		public int CheckAlive()
		{
			int count = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					count = !this.unit[i].DEATH ? count + 1 : count;
				}
			}
			return count;
		}

		public bool CheckAlive(int idx)
		{
			return this.CheckUnit(idx) && !this.unit[idx].DEATH;
		}

		public bool CheckDeath(int idx)
		{
			return this.CheckUnit(idx) && this.unit[idx].DEATH;
		}

		public int CheckDeath()
		{
			int count = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				count = this.CheckDeath(i) ? count + 1 : count;
			}
			return count;
		}

		/// <summary>
		/// Returns the slot holding that unit index, or -1.
		/// </summary>
		public int GetDivsIndex(int unitIndex)
		{
			int result = -1;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.divs[i] == unitIndex) {
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Each living unit's H, H2 and J battle values are cleared just before its calc-timing
		/// skills run, with this division passed as both source and target.
		/// </summary>
		public void AllBattleCalcTimingSkillExecCalc()
		{
			Debug.Log("計算時全ユニット分実行する");
			for(int i = 0; i < this.unit.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].battle.ClearH();
					this.unit[i].battle.ClearH2();
					this.unit[i].battle.ClearJ();
					this.unit[i].skills.skills.BattleCalcTimingSkillExecCalc(this, this, this.unit[i]);
				}
			}
		}

		/// <summary>
		/// Only targets above slot 2 are changed. The target moves to the slot three lower if that
		/// unit is alive, otherwise to the first living neighbour tried: from 0 it tries 1 then 2,
		/// from 1 it tries 0 then 2, and from 2 it tries 1 then 0. If none is alive the original
		/// target is kept. For example, target 4 with slot 1 dead and slot 0 alive becomes 0.
		/// </summary>
		private int ChangeTarget(int targetNo)
		{
			int num = targetNo;
			bool found = false;
			if(targetNo > 2) {
				num -= 3;
				if(!this.CheckAlive(num)) {
					int candidate = num;
					for(int i = 0; i < 2; i++) {
						if(num == 0) {
							candidate++;
						} else {
							int prev = candidate - 1;
							candidate = prev < 0 ? 2 : prev;
						}
						if(this.CheckAlive(candidate)) {
							num = candidate;
							found = true;
							break;
						}
					}
				} else {
					found = true;
				}
				if(!found) {
					num = targetNo;
				}
			}
			return num;
		}

		/// <summary>
		/// A unit is abnormal when CalcH104 exceeds 1 or CalcH106 is positive; such units can't
		/// take over a hit in ChangeTargetSkill.
		/// </summary>
		public bool CheckAbnormal(int idx)
		{
			return this.unit[idx].battle.CalcH104 > 1 || this.unit[idx].battle.CalcH106 > 0;
		}

		/// <summary>
		/// Runs on the defending division, and the next slot wraps to 0 after the last. The first
		/// mode passes the hit to the next slot if it is alive, and the second also requires that
		/// unit not to be abnormal. The third takes the lowest living, non-abnormal slot below
		/// targetNo whose tcsf entry has that mode's flag. A redirect records the original target
		/// and the mode in battle; with no match, targetNo is returned.
		/// </summary>
		private int ChangeTargetSkill(int targetNo, HDDataSetDef.ENUMCHECKTARGETDEF mod, List<TargetCheckSkillFlg> tcsf)
		{
			int num = targetNo;
			int next = targetNo + 1 >= this.divs.Length ? 0 : targetNo + 1;
			switch(mod) {
				case HDDataSetDef.ENUMCHECKTARGETDEF.標的後逸:
				if(this.CheckAlive(next)) {
					num = next;
					this.battle.targetBackUp = targetNo;
					this.battle.changeTargetSkill = (int)HDDataSetDef.ENUMCHECKTARGETDEF.標的後逸;
				}
				break;
				case HDDataSetDef.ENUMCHECKTARGETDEF.前進防御:
				if(this.CheckAlive(next) && !this.CheckAbnormal(next)) {
					num = next;
					this.battle.targetBackUp = targetNo;
					this.battle.changeTargetSkill = (int)HDDataSetDef.ENUMCHECKTARGETDEF.前進防御;
				}
				break;
				case HDDataSetDef.ENUMCHECKTARGETDEF.防御布陣:
				for(int i = 0; i < targetNo; i++) {
					if(this.CheckAlive(i) && i < tcsf.Count && tcsf[i].skillFlg[(int)HDDataSetDef.ENUMCHECKTARGETDEF.防御布陣] && !this.CheckAbnormal(i)) {
						num = i;
						this.battle.targetBackUp = targetNo;
						this.battle.changeTargetSkill = (int)HDDataSetDef.ENUMCHECKTARGETDEF.防御布陣;
						break;
					}
				}
				break;
			}
			return num;
		}

		/// <summary>
		/// First reads each living defender's redirect flags. If the current target has the first
		/// mode's flag and enableEffect[0] is set, only that mode is tried. Otherwise the second
		/// mode is tried on the next slot, provided that unit also lacks flags 3 and 4, and if it
		/// didn't apply, the third mode. targetNo must be a valid slot, because list is indexed
		/// with it.
		/// </summary>
		public int TargetCheckSkill(DivisionData defdd, int myno, int targetNo, List<bool> enableEffect)
		{
			TargetCheckSkillFlg targetCheckSkillFlg = new TargetCheckSkillFlg();
			List<TargetCheckSkillFlg> list = HDDataSetDef.SetInitialize<TargetCheckSkillFlg>(defdd.divs.Length);
			int newTarget = targetNo;
			bool forwardDefenceApplied = false;
			for(int i = 0; i < defdd.divs.Length; i++) {
				if(defdd.CheckAlive(i)) {
					list[i].skillFlg = defdd.unit[i].skills.skills.TargetCheckSkillDef();
				}
			}
			if(list[newTarget].CheckFlg(HDDataSetDef.ENUMCHECKTARGETDEF.標的後逸) && enableEffect[0]) {
				newTarget = defdd.ChangeTargetSkill(newTarget, HDDataSetDef.ENUMCHECKTARGETDEF.標的後逸, null);
			} else {
				int next = newTarget + 1 >= this.divs.Length ? 0 : newTarget + 1;
				if(defdd.CheckAlive(next) && list[next].skillFlg[(int)HDDataSetDef.ENUMCHECKTARGETDEF.前進防御] && enableEffect[1] && !list[next].skillFlg[3] && !list[next].skillFlg[4]) {
					newTarget = defdd.ChangeTargetSkill(newTarget, HDDataSetDef.ENUMCHECKTARGETDEF.前進防御, null);
					forwardDefenceApplied = true;
				}
				// targetCheckSkillFlg is freshly constructed with all flags false, so CheckFlgAny
				// is false here and this branch depends only on forwardDefenceApplied and enableEffect[2].
				if(!forwardDefenceApplied && !targetCheckSkillFlg.CheckFlgAny() && enableEffect[2]) {
					newTarget = defdd.ChangeTargetSkill(newTarget, HDDataSetDef.ENUMCHECKTARGETDEF.防御布陣, list);
				}
			}
			return newTarget;
		}

		/// <summary>
		/// Sets bit 15 (32768 is 0x8000) and puts the slot number into bits 8 to 11, so slot 1 adds
		/// 0x8100 and slot 5 adds 0x8500. Other indices leave target unchanged.
		/// </summary>
		public void SetSelectTargetComand(int targetIndex)
		{
			switch(targetIndex) {
				case 0:
				this.target |= 32768;
				break;
				case 1:
				this.target |= 33024;
				break;
				case 2:
				this.target |= 33280;
				break;
				case 3:
				this.target |= 33536;
				break;
				case 4:
				this.target |= 33792;
				break;
				case 5:
				this.target |= 34048;
				break;
			}
		}

		/// <summary>
		/// Returns -1 below 0x8000, otherwise bits 8 to 11. A target of 0x8203 gives slot 2; the
		/// low byte is ignored.
		/// </summary>
		public int GetSelectTarget()
		{
			return (this.target >= 32768) ? (this.target >> 8 & 15) : -1;
		}

		public bool CheckSelectTarget(DivisionData enemy)
		{
			int selectTarget = this.GetSelectTarget();
			bool valid = true;
			if(!enemy.CheckAlive(selectTarget)) {
				// When the selected unit is dead or gone, the manual-selection bits are cleared and
				// the low byte is kept, and the method returns false. A living selection is kept.
				this.target = this.target & 255;
				valid = false;
			}
			return valid;
		}

		public int GetTargetSelect()
		{
			int num;
			// The selection is checked against this division's own units, so both the stored
			// selection and the unit tested belong to this division.
			if(this.CheckSelectTarget(this)) {
				num = this.GetSelectTarget();
			} else {
				num = this.GetTargetTodome();
			}
			return num;
		}

		public int GetTargetLeader()
		{
			int num;
			if(this.CheckAlive(this.leader)) {
				num = this.leader;
			} else {
				num = this.GetTargetTodome();
			}
			return num;
		}

		/// <summary>
		/// Finds the highest-cost living unit. The strict comparison keeps the lowest slot on ties,
		/// and -1 comes back when no living unit has cost above 0. GetTargetCost2 does the same
		/// over occupied slots, dead units included.
		/// </summary>
		public int GetTargetCost()
		{
			int maxCost = 0;
			int result = -1;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i) && maxCost < this.unit[i].cost) {
					result = i;
					maxCost = this.unit[i].cost;
				}
			}
			return result;
		}

		public int GetTargetCost2()
		{
			int maxCost = 0;
			int result = -1;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && maxCost < this.unit[i].cost) {
					result = i;
					maxCost = this.unit[i].cost;
				}
			}
			return result;
		}

		/// <summary>
		/// Selection sort on copies, ascending by UNITFORCE, with ties kept in input order.
		/// </summary>
		private List<UnitData> SortTargetTodome(List<UnitData> dat)
		{
			List<UnitData> remaining = new List<UnitData>();
			List<UnitData> sorted = new List<UnitData>();
			UnitData weakest;
			int weakestIndex;
			foreach(UnitData unitData in dat) {
				remaining.Add(new UnitData(unitData));
			}
			while(remaining.Count > 0) {
				weakest = remaining[0];
				weakestIndex = 0;
				for(int i = 1; i < remaining.Count; i++) {
					if(weakest.UNITFORCE > remaining[i].UNITFORCE) {
						weakest = remaining[i];
						weakestIndex = i;
					}
				}
				sorted.Add(new UnitData(weakest));
				remaining.RemoveAt(weakestIndex);
			}
			return sorted;
		}

		/// <summary>
		/// Orders by HP times DEF, ascending: HP 100 with DEF 5 (500) sorts before HP 40 with DEF
		/// 20 (800).
		/// </summary>
		public static int CompareTargetTodome(UnitData a, UnitData b)
		{
			return a.HP * a.DEF - b.HP * b.DEF;
		}

		/// <summary>
		/// Sorts copies of the living units by HP times DEF and maps the weakest back to its slot
		/// by unit index. At least one living unit is needed for list[0]. List.Sort is not stable,
		/// so equal products may resolve to either unit.
		/// </summary>
		public int GetTargetTodome()
		{
			List<UnitData> list = new List<UnitData>();
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					list.Add(new UnitData(this.unit[i]));
				}
			}
			list.Sort(CompareTargetTodome);
			return this.unit.ToList().FindIndex(ud => ud != null && ud.index == list[0].index);
		}

		/// <summary>
		/// A manual selection stored on this division overrides targetType. Otherwise the leader
		/// mode falls back to GetTargetTodome when the leader is dead, and the cost mode can return
		/// -1.
		/// </summary>
		public int GetTarget(int targetType)
		{
			int num = -1;
			if(this.GetSelectTarget() > -1) {
				num = this.GetTargetSelect();
			} else {
				switch((HDDataSetDef.ENUMTARGET)targetType) {
					case HDDataSetDef.ENUMTARGET.リーダー:
					num = this.CheckAlive(this.leader) ? this.leader : this.GetTargetTodome();
					break;
					case HDDataSetDef.ENUMTARGET.コスト:
					num = this.GetTargetCost();
					break;
					default:
					num = this.GetTargetTodome();
					break;
				}
			}
			return num;
		}

		/// <summary>
		/// Starts at a random slot and probes forward with wraparound for at most divs.Length
		/// steps. With six slots, a start of 4 and only slot 1 alive, it tries 4, 5, 0 and 1.
		/// Returns -1 when nobody is alive.
		/// </summary>
		public int GetTargetRandom()
		{
			int num = UnityEngine.Random.Range(0, this.divs.Length);
			int count = 0;
			while(count++ < this.divs.Length) {
				if(this.CheckAlive(num)) {
					break;
				}
				if((num = num + 1) >= this.divs.Length) {
					num = 0;
				}
			}
			if(!this.CheckAlive(num)) {
				num = -1;
			}
			return num;
		}

		/// <summary>
		/// Resolves a skill target string, clearing the defdd redirect markers first. In the cases
		/// aimed at defdd, a missing or dead targetNo falls back to defdd.GetTarget, and
		/// round-timing skills also pass through TargetCheckSkill with all three modes enabled. The
		/// main target is added first. Row cases add the other occupied slots of the same
		/// three-slot row, and whole-side cases add every other occupied slot. An unknown string
		/// returns -1 with an empty DivisionData and an empty list.
		/// </summary>
		public int SetSelectTarget(DivisionData defdd, string targetStr, int myno, int targetNo, out DivisionData divTo, out List<UnitData> unitTo, SkillConfig.SkillBase.SkillTiming skillTiming)
		{
			int targetIdx = -1;
			divTo = new DivisionData();
			unitTo = new List<UnitData>();
			defdd.battle.targetBackUp = HDDataSetDef.NONINDEX;
			defdd.battle.changeTargetSkill = HDDataSetDef.NONINDEX;
			switch(targetStr) {
				case "敵軍単体":
				divTo = defdd;
				targetIdx = (targetNo == -1 || !defdd.CheckAlive(targetNo)) ? defdd.GetTarget(this.target) : targetNo;
				if(skillTiming == SkillConfig.SkillBase.SkillTiming.ラウンド) {
					targetIdx = this.TargetCheckSkill(defdd, myno, targetIdx, HDDataSetDef.SetInitialize<bool>(3, true));
				}
				unitTo.Add(defdd.unit[targetIdx]);
				break;
				case "敵軍一列":
				divTo = defdd;
				targetIdx = (targetNo == -1 || !defdd.CheckAlive(targetNo)) ? defdd.GetTarget(this.target) : targetNo;
				if(skillTiming == SkillConfig.SkillBase.SkillTiming.ラウンド) {
					targetIdx = this.TargetCheckSkill(defdd, myno, targetIdx, HDDataSetDef.SetInitialize<bool>(3, true));
				}
				unitTo.Add(defdd.unit[targetIdx]);
				// Slots 0 to 2 form one row and 3 to 5 the other. Target 4 starts the row at 3 and
				// adds slots 3 and 5 if they are occupied.
				int enemyRow = (targetIdx > 2) ? 3 : 0;
				for(int i = 0; i < 3; i++) {
					if(defdd.CheckUnit(enemyRow + i) && enemyRow + i != targetIdx) {
						unitTo.Add(defdd.unit[enemyRow + i]);
					}
				}
				break;
				case "敵軍全体":
				case "敵軍陣営":
				divTo = defdd;
				targetIdx = (targetNo == -1 || !defdd.CheckAlive(targetNo)) ? defdd.GetTarget(this.target) : targetNo;
				if(skillTiming == SkillConfig.SkillBase.SkillTiming.ラウンド) {
					targetIdx = this.TargetCheckSkill(defdd, myno, targetIdx, HDDataSetDef.SetInitialize<bool>(3, true));
				}
				unitTo.Add(defdd.unit[targetIdx]);
				for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
					if(defdd.CheckUnit(i) && i != targetIdx) {
						unitTo.Add(defdd.unit[i]);
					}
				}
				break;
				// The cases aimed at this division skip TargetCheckSkill.
				case "自軍単体":
				divTo = this;
				targetIdx = (targetNo == -1 || !this.CheckAlive(targetNo)) ? this.GetTarget(this.target) : targetNo;
				unitTo.Add(this.unit[targetIdx]);
				break;
				case "自軍一列":
				targetIdx = (targetNo == -1 || !this.CheckAlive(targetNo)) ? this.GetTarget(this.target) : targetNo;
				int ownRow = (targetIdx > 2) ? 3 : 0;
				divTo = this;
				unitTo.Add(this.unit[targetIdx]);
				for(int i = 0; i < 3; i++) {
					if(this.CheckUnit(ownRow + i) && ownRow + i != targetIdx) {
						unitTo.Add(this.unit[ownRow + i]);
					}
				}
				break;
				case "自軍全体":
				case "自軍陣営":
				divTo = this;
				targetIdx = (targetNo == -1 || !this.CheckAlive(targetNo)) ? this.GetTarget(this.target) : targetNo;
				unitTo.Add(this.unit[targetIdx]);
				for(int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++) {
					if(this.CheckUnit(i) && i != targetIdx) {
						unitTo.Add(this.unit[i]);
					}
				}
				break;
			}
			return targetIdx;
		}

		/// <summary>
		/// Starts with three true flags and clears the third when an attack condition applies,
		/// recording which conditions applied in enableFlg2. Condition 0 needs attack skill 0
		/// against no defence skill 0; condition 1 needs attack skill 1 against no defence skill 1;
		/// condition 2 needs only attack skill 2. The result feeds TargetCheckSkill as
		/// enableEffect, so a cleared third flag disables that redirect.
		/// </summary>
		public List<bool> CheckAttackPattern(UnitData attud, List<int> attSkill, List<int> defSkill, ref List<bool> enableFlg2)
		{
			List<bool> list = HDDataSetDef.SetInitialize<bool>(3, true);
			// A non-null list is replaced with three false flags; a null list stays null.
			enableFlg2 = (enableFlg2 != null) ? HDDataSetDef.SetInitialize<bool>(3, false) : null;
			if(attSkill[0] > 0 && defSkill[0] == 0) {
				list[2] = false;
				enableFlg2[0] = true;
			}
			if(attSkill[1] > 0 && defSkill[1] == 0) {
				// Condition 1 applies only in daytime when NTCompareStr against the given tribe
				// string is false and the attacker has no active skill of the given name.
				// Otherwise it applies at any time.
				if(!MyStringExtensions.NTCompareStr(attud.tribe, new string[] { "夜" }) && attud.skills.skills.GetSkillNameActiveCount("夜戦適応") == 0) {
					if(this.gamedata.Day) {
						list[2] = false;
						enableFlg2[1] = true;
					}
				} else {
					list[2] = false;
					enableFlg2[1] = true;
				}
			}
			if(attSkill[2] > 0) {
				list[2] = false;
				enableFlg2[2] = true;
			}
			return list;
		}

		/// <summary>
		/// Picks the area mode from summed skill counts. Attack skill 7 gives 7 outright; otherwise
		/// defence skill 6 blocks everything with -1. Attack 6 with no defence 5 gives 6. Attack 5,
		/// or attacks 3 and 4 together, give 5 against no defences 2 to 4, 4 against only defence
		/// 2, and 3 against only defence 3. Attack 4 alone gives 4 without defences 3 and 4, and
		/// attack 3 alone gives 3 without defences 2 and 4. Anything else is -1, a single-target
		/// attack.
		/// </summary>
		public int CheckAttackPatternMode(List<int> attSkill, List<int> defSkill)
		{
			int result = -1;
			if(attSkill[7] == 0) {
				if(defSkill[6] == 0) {
					if(attSkill[6] > 0 && defSkill[5] == 0) {
						result = 6;
					} else if(attSkill[5] > 0 || (attSkill[4] > 0 && attSkill[3] > 0)) {
						if(defSkill[4] == 0) {
							if(defSkill[4] == 0 && defSkill[3] == 0 && defSkill[2] == 0) {
								result = 5;
							} else if(defSkill[3] == 0 && defSkill[2] > 0) {
								result = 4;
							} else if(defSkill[3] > 0 && defSkill[2] == 0) {
								result = 3;
							}
						}
					} else if(attSkill[4] > 0) {
						if(defSkill[4] == 0 && defSkill[3] == 0) {
							result = 4;
						}
					} else if(attSkill[3] > 0 && defSkill[4] == 0 && defSkill[2] == 0) {
						result = 3;
					}
				}
			} else {
				result = 7;
			}
			Debug.Log("攻撃種別選択 (範囲)");
			Debug.Log(string.Concat(new object[]{
				"[",
				result,
				"] ",
				(result == -1) ? "単体攻撃" : HDDataSetDef.STRCHECKATTACKSKILL[result]
			}));
			return result;
		}

		/// <summary>
		/// Sums each defence skill count across living units; each unit's list needs
		/// STRCHECKDEFENCESKILL.Count entries.
		/// </summary>
		public List<int> GetDeffenceSkillAll()
		{
			List<int> list = HDDataSetDef.SetInitialize<int>(HDDataSetDef.STRCHECKDEFENCESKILL.Count, 0);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					List<int> defence = this.unit[i].skills.skills.GetDeffenceSkill();
					for(int j = 0; j < list.Count; j++) {
						list[j] += defence[j];
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Target choice driven by the attacking unit. When the attacker's CheckFriendlyAttack is
		/// true, the hit turns on its own division, ignores targetNo and takes a random living
		/// slot; otherwise targetNo is used unless it is -1 or dead. With both an attacker and a
		/// target, skill checks may redirect the hit, and CheckAttackPatternMode, stored on the
		/// attacker, decides which extra units are hit. If either is missing, unitTo stays empty.
		/// </summary>
		public int SetSelectTarget(int attackUnit, DivisionData defdd, int targetNo, out DivisionData divTo, out List<UnitData> unitTo)
		{
			UnitData attacker = this.CheckUnit(attackUnit) ? this.unit[attackUnit] : null;
			bool friendlyAttack = attacker != null && attacker.CheckFriendlyAttack();
			int requested = friendlyAttack ? -1 : targetNo;
			divTo = new DivisionData();
			unitTo = new List<UnitData>();
			divTo = friendlyAttack ? this : defdd;
			divTo.battle.targetBackUp = HDDataSetDef.NONINDEX;
			divTo.battle.changeTargetSkill = HDDataSetDef.NONINDEX;
			int targetIdx = friendlyAttack ? divTo.GetTargetRandom() : ((requested == -1 || divTo.unit[requested].DEATH) ? divTo.GetTarget(this.target) : requested);
			if(targetIdx > -1) {
				int opposite, rowStart;
				UnitData targetUnit = divTo.CheckUnit(targetIdx) ? divTo.unit[targetIdx] : null;
				if(attacker != null && targetUnit != null) {
					List<int> attackSkill = attacker.skills.skills.GetAttackSkill();
					List<int> defenceSkill = divTo.GetDeffenceSkillAll();
					List<bool> enableFlg2 = new List<bool>();
					List<bool> enableEffect = this.CheckAttackPattern(attacker, attackSkill, defenceSkill, ref enableFlg2);
					// FindIndex finding no false flag means no attack condition applied. Only then
					// may ChangeTarget move a hit on slots 3 to 5 to a lower slot.
					if(enableEffect.FindIndex(flg => !flg) == -1) {
						targetIdx = divTo.ChangeTarget(targetIdx);
					}
					targetIdx = this.TargetCheckSkill(divTo, attackUnit, targetIdx, enableEffect);
					unitTo.Add(divTo.unit[targetIdx]);
					// The opposite slot sits in the other row: 1 pairs with 4, and 5 with 2.
					opposite = (targetIdx > 2) ? (targetIdx - 3) : (targetIdx + 3);
					int mode = this.CheckAttackPatternMode(attackSkill, defenceSkill);
					attacker.battle.CheckAttackPatternMode = mode;
					attacker.SetCheckAttackSkill(enableFlg2, (HDDataSetDef.ENUMCHECKATTACKSKILL)mode);
					// Modes 6 and 7 add every other living unit, mode 5 the rest of the row plus
					// the opposite slot, mode 4 the rest of the row, and mode 3 only the opposite
					// slot. Mode -1 adds nothing more.
					switch(mode) {
						case 6:
						case 7:
						for(int i = 0; i < divTo.divs.Length; i++) {
							if(divTo.CheckAlive(i) && i != targetIdx) {
								unitTo.Add(divTo.unit[i]);
							}
						}
						break;
						case 5:
						rowStart = (targetIdx > 2) ? 3 : 0;
						for(int i = 0; i < 3; i++) {
							if(divTo.CheckAlive(rowStart + i) && rowStart + i != targetIdx) {
								unitTo.Add(divTo.unit[rowStart + i]);
							}
						}
						if(divTo.CheckAlive(opposite)) {
							unitTo.Add(divTo.unit[opposite]);
						}
						break;
						case 4:
						rowStart = (targetIdx > 2) ? 3 : 0;
						for(int i = 0; i < 3; i++) {
							if(divTo.CheckAlive(rowStart + i) && rowStart + i != targetIdx) {
								unitTo.Add(divTo.unit[rowStart + i]);
							}
						}
						break;
						case 3:
						if(divTo.CheckAlive(opposite)) {
							unitTo.Add(divTo.unit[opposite]);
						}
						break;
					}
				}
			}
			return targetIdx;
		}

		/// <summary>
		/// Resets the division's CalcR005 and runs each living unit's pay-timing skills, adding
		/// that unit's CalcR005 afterwards. It returns the strings those skills produced.
		/// </summary>
		public List<string> SkillBattlePay()
		{
			List<string> list = new List<string>();
			this.battle.CalcR005 = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					list.AddRange(this.unit[i].skills.skills.BattlePaySkillExecCalc(this, this, this.unit[i]));
					this.battle.CalcR005 += this.unit[i].battle.CalcR005;
				}
			}
			return list;
		}

		/// <summary>
		/// True when the unit owns a tactic with the same id as tacticsdata[tacticsDataIndex]; both
		/// indices must be valid.
		/// </summary>
		public bool CheckTactics(int unitIndex, int tacticsDataIndex)
		{
			bool result = false;
			if(this.unit[unitIndex].tactics.Find(td => td.id == this.tacticsdata[tacticsDataIndex].id) != null) {
				result = true;
			}
			return result;
		}

		public void SetTacticsData(int unitIndex, int tacticsDataIndex, HDDataSetDef.ENUMTACTICSDATASETTIMING skillTiming, bool permanencyFlg, DivisionData defdd)
		{
			if(this.CheckUnit(unitIndex) && tacticsDataIndex < this.tacticsdata.Count) {
				// The previous tactic is uninstalled before the ownership check, so a request for
				// a tactic the unit doesn't own still clears the old one.
				this.ClearTacticsData();
				if(this.CheckTactics(unitIndex, tacticsDataIndex)) {
					this.tactics.user = unitIndex;
					this.tactics.index = this.tacticsdata[tacticsDataIndex].index;
					this.tactics.id = this.tacticsdata[tacticsDataIndex].id;
					this.tactics.name = this.tacticsdata[tacticsDataIndex].name;
					this.tactics.timing = (int)skillTiming;
					this.tactics.permanency = permanencyFlg;
					this.SetTactics(defdd, -1);
				}
			}
		}

		/// <summary>
		/// DelTactics runs before Init because it needs the current user and id to find the skills
		/// to remove.
		/// </summary>
		public void ClearTacticsData()
		{
			this.DelTactics(this.tactics.user, this.tactics.id);
			this.tactics.Init();
		}

		public void ClearTacticsData2()
		{
			this.DelTactics(this.tactics.user, this.tactics.id);
			this.tactics.Init2();
		}

		/// <summary>
		/// Installs each effect of the current tactic as a skill on the user unit. Its targets are
		/// resolved through the string-based SetSelectTarget, and its power, dominion, timing,
		/// attribute and target are set. Null effects and effects that AddSkillsId refuses are
		/// skipped.
		/// </summary>
		public List<string> SetTactics(DivisionData defdd, int targetNo)
		{
			List<string> list = new List<string>();
			if(this.CheckUnit(this.tactics.user)) {
				TacticsDataSet tacticsDataSet = this.tacticsdata.Find(tds => tds.id == this.tactics.id);
				// A stored timing of 0 maps to SkillTiming value 256, 1 maps to 512, and anything
				// else to 1024.
				SkillConfig.SkillBase.SkillTiming skillTiming = (SkillConfig.SkillBase.SkillTiming)(this.tactics.timing == 0 ? 256 : (this.tactics.timing == 1 ? 512 : 1024));
				UnitData user = this.unit[this.tactics.user];
				foreach(Effect effect in tacticsDataSet.effect) {
					if(effect == null) {
						continue;
					}
					SkillConfig.SkillBase skill = user.skills.AddSkillsId(effect.id, new int[0]);
					if(skill == null) {
						continue;
					}
					DivisionData divTo;
					List<UnitData> unitTo;
					this.SetSelectTarget(defdd, effect.target, this.tactics.user, targetNo, out divTo, out unitTo, skillTiming);
					skill.setBase(this, divTo, this.unit[this.tactics.user], unitTo.ToArray(), SkillConfig.SkillBase.MAXCOUNT, effect.power);
					skill.SetDominion(this.dominions);
					skill.SetTiming(skillTiming);
					skill.SetAttribute(effect.attribute);
					skill.SetTarget(effect.target);
					Debug.Log(string.Concat(new object[] { " ID:", effect.id, " => ", skill.name, " pow=", skill.power, " target=", skill.target }));
				}
			}
			return list;
		}

		/// <summary>
		/// Needs delUnitIndex to be occupied, but removes each effect's skill from every occupied
		/// unit, each with its own index and this division's dominions code.
		/// </summary>
		public void DelTactics(int delUnitIndex, string delTacticsID)
		{
			if(this.CheckUnit(delUnitIndex)) {
				TacticsDataSet tacticsDataSet = this.tacticsdata.Find(tds => tds.id == delTacticsID);
				if(tacticsDataSet != null) {
					foreach(Effect effect in tacticsDataSet.effect) {
						if(effect == null || effect.id == HDDataSetDef.NULL) {
							continue;
						}
						foreach(UnitData unitData in this.unit) {
							if(unitData == null) {
								continue;
							}
							unitData.skills.Del(effect.id, unitData.index, this.dominions);
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the first highest-cost occupied unit, dead or alive: cost times its MAXHP, divided
		/// by 20, then scaled by 1 + Flags[132]/100 and truncated. Cost 8 and MAXHP 500 give 200,
		/// and with Flags[132] at 50 the result is 300. If no unit has a positive cost, the result
		/// is 0.
		/// </summary>
		public int GetWinings()
		{
			int maxHP = 0;
			int maxCost = 0;
			int result = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && maxCost < this.unit[i].cost) {
					maxCost = this.unit[i].cost;
					maxHP = this.unit[i].MAXHP;
				}
			}
			if(maxCost > 0) {
				result = maxCost * maxHP / 20;
			}
			result = (int)(result * (1f + GameDatas.Instance.userData.Flags[132] / 100f));
			return result;
		}

		/// <summary>
		/// Resets the division's and each living unit's CalcR005 before running the R005 skills,
		/// then returns their sum.
		/// </summary>
		public int SkillR005ExecCalc()
		{
			this.battle.CalcR005 = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].battle.CalcR005 = 0;
					this.unit[i].skills.skills.BattleSkillExecCalc("R005", this, null, this.unit[i], null);
					this.battle.CalcR005 += this.unit[i].battle.CalcR005;
				}
			}
			return this.battle.CalcR005;
		}

		/// <summary>
		/// Reading this overwrites battle.CalcP010 with the sum of the living units' values.
		/// </summary>
		public int TotalP010
		{
			get
			{
				this.battle.CalcP010 = 0;
				for(int i = 0; i < this.divs.Length; i++) {
					if(this.CheckAlive(i)) {
						this.battle.CalcP010 += this.unit[i].battle.CalcP010;
					}
				}
				return this.battle.CalcP010;
			}
		}

		/// <summary>
		/// Scales experience down as the own level exceeds the enemy's: divided by 2, 4, 8 or 16
		/// times magni for gaps above 0, 2, 4 and 6. An equal or lower level leaves it whole. Level
		/// 10 against 5 (gap 5) with wkexp 800, magni 1 and x 1 gives 100.
		/// </summary>
		public int GetLevelDiffLegion(int lv, int enemylv, int wkexp, int magni, float x)
		{
			float num = wkexp;
			if(lv > enemylv + 6) {
				num /= 16 * magni;
			} else if(lv > enemylv + 4) {
				num /= 8 * magni;
			} else if(lv > enemylv + 2) {
				num /= 4 * magni;
			} else if(lv > enemylv) {
				num /= 2 * magni;
			}
			return (int)(num * x);
		}

		/// <summary>
		/// The scale is 2 to the power of (1 − difficulty): difficulty 1 gives 1, 2 gives 0.5 and 3
		/// gives 0.25. wkexp 300, magni 10 and x 1.2 at difficulty 2 give 1800.
		/// </summary>
		public int GetLevelDiff(int wkexp, int magni, float x)
		{
			float scale = 1f / (float)System.Math.Pow(2d, (double)(GameDatas.Instance.userData.gameData.difficulty - 1));
			return (int)(wkexp * scale * magni * x);
		}

		/// <summary>
		/// Both divisions need occupied slots, since the averages divide by their counts. The
		/// return value is the per-unit base, not the division total.
		/// </summary>
		public int GetEXP(DivisionData defdd, int result, ref int outDivExp, ref List<int> outUnitExp)
		{
			Debug.Log("取得経験値算出");
			// A retreat (LOSE_ESCAPE) with no rounds fought yields no experience and leaves outDivExp and
			// outUnitExp untouched.
			if(result == (int)HDDataSetDef.ENUMRESULT0.LOSE_ESCAPE && this.gamedata.roundCount == 0) {
				return 0;
			}
			int exp = 0;
			List<int> counts = HDDataSetDef.SetInitialize<int>(2, 0);
			List<int> levels = HDDataSetDef.SetInitialize<int>(2, 0);
			List<int> unitLevels = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, -1);
			List<int> unitExps = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, -1);
			List<Double> rates = HDDataSetDef.SetInitialize<Double>(HDDataSetDef.DIVISIONDATA_DIVS, (Double)1f);
			outUnitExp = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, 0);
			for(int i = 0; i < defdd.divs.Length; i++) {
				if(defdd.CheckUnit(i)) {
					// Each defender adds its missing HP times the square root of its cost,
					// truncated per unit: MAXHP 100, HP 40 and cost 4 add 60 × 2 = 120.
					exp += (int)((defdd.unit[i].MAXHP - defdd.unit[i].HP) * ((Double)(float)defdd.unit[i].cost).Sqrt);
					levels[1] += defdd.unit[i].level;
					counts[1]++;
				}
			}
			levels[1] /= counts[1];
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					levels[0] += this.unit[i].level;
					unitLevels[i] = this.unit[i].level;
					unitExps[i] = this.unit[i].exp;
					counts[0]++;
					int r001 = this.unit[i].skills.skills.GetSkillIdActiveCount("R001");
					int r002 = this.unit[i].skills.skills.GetSkillIdActiveCount("R002");
					// The rate is 2 with R001 active and no R002, 0.5 with only R002, and 1
					// otherwise.
					rates[i] = (Double)((r001 > 0 && r002 == 0) ? 2d : ((r001 == 0 && r002 > 0) ? 0.5 : 1d));
				}
			}
			levels[0] /= counts[0];
			// The division award uses the whole pool with magni 10 and the Flags[131] bonus,
			// before the pool is split.
			outDivExp = this.GetLevelDiff(exp, 10, 1f + GameDatas.Instance.userData.Flags[131] / 100f);
			// Integer split of the pool among this division's occupied units. Each unit then
			// scales its share by its rate and the difficulty scale, caps it with GetPersonalEXP
			// and adds it to its exp.
			exp /= counts[0];
			for(int i = 0; i < this.divs.Length; i++) {
				if(unitLevels[i] == -1) {
					continue;
				}
				outUnitExp[i] = this.GetLevelDiff((int)((Double)(float)exp * rates[i]), 1, 1f + GameDatas.Instance.userData.Flags[131] / 100f);
				outUnitExp[i] = this.GetPersonalEXP(unitLevels[i], unitExps[i], levels[1], outUnitExp[i]);
				this.unit[i].exp += outUnitExp[i];
			}
			return exp;
		}

		/// <summary>
		/// When the enemy's average level is at least the unit's, the gain is capped so exp stops
		/// at GetLimitEXP(avlv + 1). Otherwise it is cut to getExp × (6 − difficulty)² / 1000,
		/// rounded away from zero, so difficulty 1 turns 400 into 10.
		/// </summary>
		private int GetPersonalEXP(int lv, int exp, int avlv, int getExp)
		{
			int result;
			int limitEXP = this.GetLimitEXP(avlv + 1);
			int difficulty = GameDatas.Instance.userData.gameData.difficulty;
			// With avlv 5 the limit is 250, so a unit at 230 exp that is offered 50 receives 20.
			if(avlv >= lv) {
				result = limitEXP <= exp + getExp ? limitEXP - exp : getExp;
			} else {
				Debug.Log("上限算出計算(" + avlv + " < " + lv + ")：" + getExp);
				result = (int)Math.Round((double)(getExp * ((6 - difficulty) * (6 - difficulty) / 1000f)), MidpointRounding.AwayFromZero);
				Debug.Log(string.Concat(new object[]
				{
					"　⇒ ",
					getExp,
					" * ",
					((6 - difficulty) * (6 - difficulty)) / 1000f
				}));
			}
			Debug.Log("最終獲得経験値：" + result);
			return result;
		}

		/// <summary>
		/// (lv − 1)² × 10, so level 6 gives 250.
		/// </summary>
		private int GetLimitEXP(int lv)
		{
			return (lv - 1) * (lv - 1) * 10;
		}

		/// <summary>
		/// Encodes one tag per slot, empty slots included, each carrying the division's dominions
		/// code and the slot number. Occupied slots use the first unit image, or STRTAGNONE when it
		/// is NULL. They also carry rank, the second image, name, five stats, job, divine names,
		/// and the leader, target and surprise flags.
		/// </summary>
		public List<string> TagMake(int targetIdx, int surprise)
		{
			List<string> list = new List<string>();
			int leaderIdx = this.leader;
			for(int i = 0; i < this.divs.Length; i++) {
				BattleSystem.MakeCode makeCode = new BattleSystem.MakeCode();
				makeCode.powered = this.dominions;
				makeCode.unit = i;
				if(this.CheckUnit(i)) {
					UnitData unitData = this.unit[i];
					UnitDataSet unitDatas = unitData.unitDatas;
					makeCode.@file = unitDatas.image1[0] == HDDataSetDef.NULL ? HDDataSetDef.STRTAGNONE : unitDatas.image1[0];
					if(makeCode.@file != HDDataSetDef.NULL) {
						// Rank text is STRTAGRANK followed by rank modulo RATETAGRANK, clamped to
						// MINTAGRANK..MAXTAGRANK.
						makeCode.rank = HDDataSetDef.STRTAGRANK + System.Math.Min(HDDataSetDef.MAXTAGRANK, System.Math.Max(HDDataSetDef.MINTAGRANK, unitData.rank % HDDataSetDef.RATETAGRANK));
						makeCode.image = unitDatas.image1[1];
						makeCode.name = unitData.unique;
						makeCode.status.AddRange(new List<int>
						{
							unitData.MAXHP,
							unitData.POW,
							unitData.DEF,
							unitData.SPD,
							unitData.WIS
						});
						makeCode.job = unitData.job;
						foreach(int divine in unitData.divine) {
							if(divine > -1) {
								makeCode.divine.Add(HDDataSetDef.STRDIVINE[divine]);
							}
						}
						makeCode.leader = i == leaderIdx;
						makeCode.target = i == targetIdx;
						makeCode.surprise = surprise;
					}
				} else {
					makeCode.@file = HDDataSetDef.STRTAGNONE;
				}
				list.Add(makeCode.Encode());
			}
			return list;
		}

		public void AllTimingSkillExecCalc(DivisionData divTo)
		{
			Debug.Log("全ユニットのオールを実行する");
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].skills.skills.AllTimingSkillExecCalc(this, divTo, this.unit[i]);
				}
			}
		}

		public void RoundEnd()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].skills.skills.RoundEnd(this.unit[i]);
				}
			}
		}

		public void ClearH104All()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].battle.ClearH104();
				}
			}
		}

		public void BattleDamagesInit()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].battle.BattleDamagesInit();
				}
			}
		}

		public bool CheckJ019()
		{
			bool result = false;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i) && this.unit[i].skills.skills.GetSkillIdActiveCount("J019") > 0) {
					result = true;
					break;
				}
			}
			return result;
		}

		public bool CheckJ020()
		{
			bool result = false;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i) && this.unit[i].skills.skills.GetSkillIdActiveCount("J020") > 0) {
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Sums the powers of exec-active H001 skills per living unit and returns the largest
		/// single-unit sum, not the division total.
		/// </summary>
		public int GetH001()
		{
			int maxPower = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					List<SkillConfig.SkillBase> list = this.unit[i].skills.skills.GetSkillId(new string[]
					{
						"H001"
					});
					list.RemoveAll(skill => !skill.execActive);
					int power = list.Sum(skill => skill.power);
					maxPower = (power > maxPower) ? power : maxPower;
				}
			}
			return maxPower;
		}

		public void SetExecActiveAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].SetExecActiveAll();
				}
			}
		}

		public void LockExecActiveBase(int cnt)
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					this.unit[i].LockExecActiveBase(cnt);
				}
			}
		}

		/// <summary>
		/// Returns an empty list for a dead or empty slot. With checkLevel, only tactics whose data
		/// set exists and whose level does not exceed the unit's are kept; without it, the unit's
		/// own list is returned.
		/// </summary>
		public List<TacticsData> GetTacticsData(int uidx, bool checkLevel)
		{
			List<TacticsData> list = new List<TacticsData>();
			if(this.CheckAlive(uidx)) {
				List<TacticsData> tacticsData = this.unit[uidx].GetTacticsData();
				if(checkLevel) {
					foreach(TacticsData td in tacticsData) {
						TacticsDataSet tacticsDataSet = this.tacticsdata.Find(tds => tds.id == td.id);
						if(tacticsDataSet != null && tacticsDataSet.level <= this.unit[uidx].level) {
							list.Add(td);
						}
					}
				} else {
					list = tacticsData;
				}
			}
			return list;
		}

		/// <summary>
		/// Sorts higher cost first, then higher HP, then lower index, and never returns 0.
		/// </summary>
		private static int CompareUnitCost(UnitData a, UnitData b)
		{
			int result = 1;
			if(a.cost > b.cost) {
				result = -1;
			} else if(a.cost == b.cost) {
				if(a.HP > b.HP) {
					result = -1;
				} else if(a.HP == b.HP && a.index < b.index) {
					result = -1;
				}
			}
			return result;
		}

		/// <summary>
		/// Walks units in CompareUnitCost order, giving each a randmax percent chance. The first
		/// unit that wins the roll ends the search, whether or not it has a usable tactic. It
		/// returns that slot and a random tactic when the unit is alive and has level-eligible
		/// tactics, otherwise NONINDEX and null.
		/// </summary>
		public int GetTacticsDataUnitCost(int randmax, out TacticsData tacticsdat)
		{
			List<UnitData> list = new List<UnitData>();
			int num = HDDataSetDef.NONINDEX;
			tacticsdat = null;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					list.Add(this.unit[i]);
				}
			}
			list.Sort(CompareUnitCost);
			foreach(UnitData u in list) {
				if(UnityEngine.Random.Range(0, 100) >= randmax) {
					continue;
				}
				int divsIdx = Array.FindIndex<int>(this.divs, idx => idx == u.index);
				if(this.CheckAlive(divsIdx)) {
					List<TacticsData> tacticsData = this.GetTacticsData(divsIdx, true);
					if(tacticsData != null && tacticsData.Count > 0) {
						tacticsdat = tacticsData[UnityEngine.Random.Range(0, tacticsData.Count)];
						num = divsIdx;
					}
				}
				break;
			}
			return num;
		}

		public void GetTacticsDataAll(out List<TacticsData> allLst, out List<int> cntLst, bool checkLevel)
		{
			allLst = new List<TacticsData>();
			cntLst = HDDataSetDef.SetInitialize<int>(HDDataSetDef.DIVISIONDATA_DIVS, 0);
			for(int i = 0; i < this.divs.Length; i++) {
				List<TacticsData> tacticsData = this.GetTacticsData(i, checkLevel);
				allLst.AddRange(tacticsData);
				cntLst[i] = tacticsData.Count;
			}
		}

		/// <summary>
		/// Positive move gives the leader a move-percent chance, and negative move tries units by
		/// cost at |move| percent each. If neither picks a tactic, one is drawn uniformly from all
		/// units' level-eligible tactics. Random.Range(0, 0) returns 0, so with nothing available
		/// the walk finds no owner and NONINDEX comes back with null.
		/// </summary>
		public int SelectTacticsData(out TacticsData tacticsdat)
		{
			List<TacticsData> list;
			List<int> unitCounts;
			int unitIdx = HDDataSetDef.NONINDEX;
			tacticsdat = null;
			bool selected = false;
			if(this.move > 0) {
				if((list = this.GetTacticsData(this.leader, true)).Count > 0) {
					int rand = UnityEngine.Random.Range(0, 100);
					if(rand < this.move) {
						tacticsdat = list[UnityEngine.Random.Range(0, list.Count)];
						unitIdx = this.leader;
						selected = true;
					}
				}
			} else if(this.move < 0) {
				if((unitIdx = this.GetTacticsDataUnitCost(System.Math.Abs(this.move), out tacticsdat)) > -1) {
					selected = true;
				}
			}
			if(!selected) {
				this.GetTacticsDataAll(out list, out unitCounts, true);
				// Draws one index across all units' tactics and walks the per-unit counts to find
				// the owner. For example counts {2,0,3} with draw 3 select unit 2. The returned
				// entry is list[draw], the original draw.
				int remaining = UnityEngine.Random.Range(0, list.Count);
				int draw = remaining;
				for(int i = 0; i < this.divs.Length; i++) {
					if(unitCounts[i] > 0 && remaining < unitCounts[i]) {
						tacticsdat = list[draw];
						unitIdx = i;
						break;
					}
					remaining -= unitCounts[i];
				}
			}
			return unitIdx;
		}

		/// <summary>
		/// Applies the selected tactic through SetTacticsData, with the timing named in the call
		/// and permanency off. Returns true when a tactic, an owner and a non-empty data-set list
		/// were all available.
		/// </summary>
		public bool SetSelectTactics(DivisionData defdd)
		{
			TacticsData tacticsData;
			bool result = false;
			int unitIdx = this.SelectTacticsData(out tacticsData);
			if(tacticsData != null) {
				Debug.Log(tacticsData.name);
			}
			if(this.tacticsdata != null && this.tacticsdata.Count > 0 && tacticsData != null && unitIdx > HDDataSetDef.NONINDEX) {
				int tacticsDataIndex = this.tacticsdata.FindIndex(tds => tds.id == tacticsData.id);
				if(unitIdx > HDDataSetDef.NONINDEX) {
					this.SetTacticsData(unitIdx, tacticsDataIndex, HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動, false, defdd);
					result = true;
				}
			}
			Debug.Log("戻り値：" + result);
			return result;
		}

		public List<bool> DelAilment2All()
		{
			List<bool> list = HDDataSetDef.SetInitialize<bool>(this.divs.Length, false);
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					list[i] = this.unit[i].skills.skills.DelAilment2();
				}
			}
			return list;
		}

		/// <summary>
		/// Four factors start at 100, and each tacticsStatus entry s turns its factor into (100 +
		/// s) / 100, with s of 100 treated as 0. So s 20 gives 1.2, s -30 gives 0.7 and s 100 gives
		/// 1.0. tacticsStatus must not hold more than four entries.
		/// </summary>
		public List<Double> GetTacricsCorrection()
		{
			List<Double> list = HDDataSetDef.SetInitialize<Double>(4, (Double)100f);
			for(int i = 0; i < this.battle.tacticsStatus.Count; i++) {
				int num = (this.battle.tacticsStatus[i] == 100) ? 0 : this.battle.tacticsStatus[i];
				list[i] = (list[i] + (double)num) / 100d;
			}
			return list;
		}

		public void InitBattle()
		{
			this.battle.Init();
		}

		public void UnitBattleInitAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].battle.Init();
				}
			}
		}

		/// <summary>
		/// Applies the D skill totals through the clamping properties: wall drops by CalcD001 and
		/// rises by CalcD002, barrier gains CalcD003 and force gains CalcD004.
		/// </summary>
		public void ExecSkillD()
		{
			this.wall = this.wall - this.battle.CalcD001 + this.battle.CalcD002;
			this.barrier += this.battle.CalcD003;
			this.force += this.battle.CalcD004;
		}

		/// <summary>
		/// (CalcQ001 − CalcQ002) / 10, truncated and floored at 0, so 57 and 12 give 4.
		/// </summary>
		public int ExecSkillQ()
		{
			int num = (this.battle.CalcQ001 - this.battle.CalcQ002) / 10;
			return num < 0 ? 0 : num;
		}

		/// <summary>
		/// Rebuilds the G001005 data from scratch over occupied slots, keyed by unit index.
		/// </summary>
		public void SetG001005()
		{
			this.battle.InitG001005();
			for(int i = 0; i < this.unit.Length; i++) {
				if(this.CheckUnit(i)) {
					this.battle.SetG001005(this.unit[i].skills.skills.GetSkillG001005(), this.unit[i].index);
				}
			}
		}

		/// <summary>
		/// Rebuilds only when CheckIndexG001005 returns true for the given indices; DelJ001007
		/// follows the same pattern.
		/// </summary>
		public void DelG001005(List<int> indexList)
		{
			if(this.battle.CheckIndexG001005(indexList)) {
				this.SetG001005();
			}
		}

		public void SetJ001007()
		{
			this.battle.InitJ001007();
			for(int i = 0; i < this.unit.Length; i++) {
				if(this.CheckUnit(i)) {
					this.battle.SetJ001007(this.unit[i].skills.skills.GetSkillJ001007(), this.unit[i].index);
				}
			}
		}

		public void DelJ001007(List<int> indexList)
		{
			if(this.battle.CheckIndexJ001007(indexList)) {
				this.SetJ001007();
			}
		}

		/// <summary>
		/// Returns the leader unit's fifth image entry, or null when there is no leader.
		/// </summary>
		public string GetLeaderImage()
		{
			if(this._leader != HDDataSetDef.NONLEADER) {
				return this.unit[this._leader].image1[4];
			}
			return null;
		}

		public void GetCountPassive(List<string> checkStringList, ref List<int> countList)
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].skills.skills.GetCountPassive(checkStringList, ref countList);
				}
			}
		}

		/// <summary>
		/// Counts active skills of each given name across living units; a name passed twice is
		/// counted twice.
		/// </summary>
		public int GetActiveSkills(params string[] name)
		{
			int num = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckAlive(i)) {
					foreach(string skillName in name) {
						num += this.unit[i].skills.skills.GetSkillNameActiveCount(skillName);
					}
				}
			}
			return num;
		}

		public void SetStandby()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].SetStandby(1);
				}
			}
		}

		public void SetStandby(int n)
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].SetStandby(n);
				}
			}
		}

		/// <summary>
		/// Reports only the first occupied unit's standby, and -1 for an empty division.
		/// GetStandby(n) checks all units, while GetStandby(n1, n2) again checks only the first.
		/// </summary>
		public int GetStandby()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					return this.unit[i].standby;
				}
			}
			return -1;
		}

		public bool GetStandby(int n)
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && this.unit[i].standby == n) {
					return true;
				}
			}
			return false;
		}

		public bool GetStandby(int n1, int n2)
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					return this.unit[i].standby == n1 || this.unit[i].standby == n2;
				}
			}
			return false;
		}

		public bool IsStandby()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i) && this.unit[i].standby != 0) {
					return true;
				}
			}
			return false;
		}

		public void ClearStandby()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].standby = 0;
				}
			}
		}

		/// <summary>
		/// Keeps drawing random slots until one is occupied, so the division needs at least one
		/// unit. That unit's name and one attack line chosen by TextResource.iMode(0, 3) are added,
		/// its slot is recorded and its encMag is set to 1.25.
		/// </summary>
		public List<string> GetEncountScript(ref List<int> no)
		{
			List<string> list = new List<string>();
			bool searching = true;
			do
			{
				int slot = UnityEngine.Random.Range(0, HDDataSetDef.DIVISIONDATA_DIVS);
				if(this.CheckUnit(slot)) {
					list.Add(this.unit[slot].unique);
					list.Add(this.unit[slot].unitDatas.attack[CoreSystem.TextResource.iMode(0, 3)]);
					no.Add(slot);
					this.unit[slot].battle.encMag = 1.25f;
					searching = false;
				}
			} while(searching);
			return list;
		}

		/// <summary>
		/// Every occupied unit is processed, but the returned feats and loyalty hold the values
		/// from the last occupied slot. With ass set, both stay 0. Units with an active J026 skill
		/// skip the loyalty calculation.
		/// </summary>
		public List<int> GetResultStatus(int cost, bool ass)
		{
			int feats = 0;
			int loyalty = 0;
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					if(ass) {
						if(this.unit[i].skills.skills.GetSkillIdActiveCount("J026") == 0) {
							this.unit[i].CalcLoyalty(0);
						}
						this.unit[i].CalcFeatsOfArms(0, 0);
					} else {
						if(this.unit[i].skills.skills.GetSkillIdActiveCount("J026") == 0) {
							loyalty = this.unit[i].CalcLoyalty(GameDatas.Instance.userData.gameData.result[0]);
						}
						feats = this.unit[i].CalcFeatsOfArms(GameDatas.Instance.userData.gameData.result[0], cost);
					}
				}
			}
			return new List<int>
			{
				feats,
				loyalty
			};
		}

		public int GetMaxCost()
		{
			return this.unit[this.GetTargetCost2()].cost;
		}

		/// <summary>
		/// Replaces battle state with new objects, unlike InitBattle and UnitBattleInitAll, which
		/// reinitialise the existing ones.
		/// </summary>
		public void CreateBattle()
		{
			this._battle = new DivisionDataBattle();
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].CreateBattle();
				}
			}
		}

		public void InitDividsionField()
		{
			this.barrier = 0;
			this.wall = 0;
		}

		public void SetRelocationCounter()
		{
			if(this.enemyDivision != null) {
				this.reinforcements = this.enemyDivision.reinforcements;
			}
		}

		/// <summary>
		/// Skipped when the template's ai is -6 or lower or the division is off the map. The gain
		/// is (difficulty + ai) × (0.75 + 0.05 × corps count) × (HPALL × 1.1 / HPMAXALL),
		/// truncated. Difficulty 2, ai 1, three corps and half HP give 3 × 0.9 × 0.55 ≈ 1.49, which
		/// adds 1.
		/// </summary>
		public void AddInvasionRate()
		{
			if(this.enemyDivision.ai <= -6 || this.position == HDDataSetDef.NONPOSITION) {
				return;
			}
			int corpsCount = GameDatas.Instance.userData.fieldMap.mapBase[this.position].GetCorpsCount();
			Double difficultyFactor = (Double)(float)(this.gamedata.difficulty + this.enemyDivision.ai);
			Double corpsFactor = (Double)(0.75 + corpsCount * 0.05);
			Double healthFactor = (Double)(this.HPALL * 1.1 / this.HPMAXALL);
			this.progress += (int)(difficultyFactor * corpsFactor * healthFactor);
		}

		public void InitInvasionRate()
		{
			this.progress = 0;
		}

		/// <summary>
		/// Integer halving, so 45 becomes 22.
		/// </summary>
		public void HalfInvasionRate()
		{
			this.progress /= 2;
		}

		public void SetInvasionRate(int rate)
		{
			this.progress = rate;
		}

		public void SetInvasionRateMax()
		{
			this.SetInvasionRate(HDDataSetDef.MAXPROGRESS);
		}

		public void viewLocation()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					Debug.Log(this.unit[i].unique + ".師団内位置=" + this.unit[i].location);
				}
			}
		}

		/// <summary>
		/// Refreshes every occupied unit's stats, then reapplies leader skills. If the leader slot
		/// is empty, SetLeaderSkill clears the leader.
		/// </summary>
		public void SetStatusAll()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].GetStatusRefresh(this.dominion);
					this.unit[i].GetStatus();
				}
			}
			this.SetLeaderSkill();
		}

		public void ForceTurnConsume()
		{
			this.force -= HDDataSetDef.FORCETURNCOST;
		}

		public void InitReinforcements()
		{
			this.reinforcements = HDDataSetDef.MINREINFORCEMENTS;
		}

		public void IncRankingWinner()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].ranking.winner++;
				}
			}
		}

		public void IncRankingBattles()
		{
			for(int i = 0; i < this.divs.Length; i++) {
				if(this.CheckUnit(i)) {
					this.unit[i].ranking.battles++;
				}
			}
		}

		/// <summary>
		/// suidx is a unit index looked up in the slots, while duidx is a position in the unit
		/// list. The new unit takes switch data from the old one and is placed with SetUnitPlayer,
		/// which forces dominion 1. The previous leader slot is then reapplied without the force
		/// charge.
		/// </summary>
		public void SwitchUnit(int suidx, int duidx)
		{
			int divsIdx = Array.FindIndex<int>(this.divs, idx => idx == suidx);
			UnitData dat = (duidx > HDDataSetDef.NONINDEX && duidx < this.unitdata.Count) ? this.unitdata[duidx] : null;
			if(divsIdx > HDDataSetDef.NONINDEX && dat != null) {
				int leader = this.leader;
				dat.SetSwitch(this.unit[divsIdx]);
				this.SetUnitPlayer(divsIdx, dat);
				this.SetLeader(leader, false);
			}
		}

		public void ClearMission()
		{
			this.state = 3;
		}
	}
}
