/*
 * Holds a field map's save state: base and terrain records read from binary data sheets, plus
 * three lists of base ids that are serialized with it. SetMapBase loads a mission, records the
 * bases it places in _overrideMap and builds the division list. Most queries then look only at
 * bases whose ids are in that list, usually filtered by condition 0 and by dominion; dominion 1 is
 * the side the Player-named members count as their own. Adjacency comes from each base's targets,
 * which SetTargets links both ways, and GetHeadFromToBase walks those links to find the connected
 * region that TurninPlayerToBase turns into the stored attack and connection lists. After
 * deserialization, terrain is reloaded and sheet data is merged back into the saved bases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CoreSystem;

namespace DataSet
{
    /// <summary>
    /// マップ情報の保存
    /// </summary>
    [Serializable]
    public class FieldMapSaveSet : ICloneable
    {
        /// <summary>
        /// Starts at -1 in the parameterless constructor; InitStartToBase sets it to a base id,
        /// while CheckEnemyDeathEventBattle uses it as a position in mapBase.
        /// </summary>
        public int selectID;//選択拠点
        public string selectBgm;//再生BGM
        public string name;//マップ名
        /// <summary>
        /// Serialized with the save and merged with the sheet rows in OnDeserializedMethod; lookups
        /// use List.Find by id, so the first entry with a given id wins.
        /// </summary>
        public List<MapBaseDataSet> mapBase;//都市基本情報（ベース）
        
        /// <summary>
        /// Left out of serialization, so it is null after loading until OnDeserializedMethod reads
        /// it back from the terrain sheet; each MapBaseDataSet.geograph value indexes into it.
        /// </summary>
        [NonSerialized]
        public List<GeographDataSet> geographData;//地形基本情報（ベース）
        
        /// <summary>
        /// Ids of the bases placed by the last SetMapBase call, which clears it first; it is the
        /// gate most lookups walk, in its own order.
        /// </summary>
        [SerializeField]
        private List<int> _overrideMap;    // 指定マップベースの制圧状態保持用
        
        /// <summary>
        /// Ids of bases not held by dominion 1 that border the connected dominion-1 region; only
        /// TurninPlayerToBase rebuilds it, and ClearAttackMap empties it.
        /// </summary>
        [SerializeField]
        private List<int> _attackMap;      // 攻撃可能マップベース保持用

        /// <summary>
        /// Ids of every base GetHeadFromToBase reached, rebuilt together with _attackMap by
        /// TurninPlayerToBase.
        /// </summary>
        [SerializeField]
        private List<int> _playerConnectsMap;// プレイヤー陣地からつながっている場合の開始拠点になるID
        
        /// <summary>
        /// Both properties hand out the live list, so changes a caller makes reach the saved state.
        /// </summary>
        public List<int> attackMap { get { return _attackMap; } }
        
        public List<int> playerConnectsMap { get { return _playerConnectsMap; } }


        /// <summary>
        /// マップ情報コンストラクタ
        /// </summary>
        public FieldMapSaveSet()
        {
            // -1 means no base is selected yet.
            selectID = -1;
            selectBgm = string.Empty;
            name = string.Empty;

            // The id lists start empty so queries can walk them before any mission is loaded;
            // mapBase and geographData stay null until InitRead or deserialization fills them.
            _overrideMap = new List<int>();
            _attackMap = new List<int>();
            _playerConnectsMap = new List<int>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FieldMapSaveSet(FieldMapSaveSet d)
        {
            // Goes through Set, so this instance shares d's terrain and base lists but owns its
            // own copies of the three id lists.
            Set(d);// 初期化
        }


        /// <summary>
        /// マップベースの初期化
        /// </summary>
        public void InitRead()
        {
            // Terrain is read before the bases, but passing it to each base is left to RestorData,
            // which SetMapBase calls at its end.
            geographData = BinaryLoad.ReadDataSet<GeographDataSet>();// 地形をセット
            Debug.Log("FieldMapSaveSet.geographData= " + geographData);

            mapBase = BinaryLoad.ReadDataSet<MapBaseDataSet>(); // 都市をセット
            Debug.Log("FieldMapSaveSet.mapBase= " + mapBase);
        }

        /// <summary>
        /// クラスの再構築
        /// </summary>
        [System.Runtime.Serialization.OnDeserializedAttribute]
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // 地形はシリアライザから除外して、都市の地形登録を再構築
            geographData = BinaryLoad.ReadDataSet<GeographDataSet>();
            // A list absent from the saved data comes back null; swapping in an empty list keeps
            // the Count and foreach calls elsewhere from failing.
            _overrideMap = _overrideMap ?? new List<int>();
            _attackMap = _attackMap ?? new List<int>();
            _playerConnectsMap = _playerConnectsMap ?? new List<int>();

            // 都市情報はシリアライザ対象外でデータシートの値を復元する。
            List<MapBaseDataSet> wkBase = BinaryLoad.ReadDataSet<MapBaseDataSet>();

            // Sheet rows are paired with saved bases by list position, not by id. UpdateSet copies
            // missing values into the saved entries, and rows past the saved count are appended.
            // With 3 saved bases and 5 sheet rows, rows 0 to 2 update the saved ones and rows 3
            // and 4 are added.
            for (int i = 0; i < wkBase.Count; i++)
            {
                if (i < mapBase.Count)
                {
                    // 足りないものはコピー
                    mapBase[i].UpdateSet(wkBase[i]);
                }
                else
                {
                    mapBase.Add(wkBase[i]);// 都市をセット
                }
            }
        }

        /// <summary>
        /// The scalar fields are copied, the geography and base lists are shared as Clone shares
        /// them, and the three id lists are copied into new ones.
        /// </summary>
        public void Set(FieldMapSaveSet d)
        {
            selectID = d.selectID;
            selectBgm = d.selectBgm;
            name = d.name;

            geographData = d.geographData;
            mapBase = d.mapBase;
            // Fresh lists mean a later Clear or Add on either object's id lists leaves the other
            // alone.
            _overrideMap = new List<int>(d._overrideMap);
            _attackMap = new List<int>(d._attackMap);
            _playerConnectsMap = new List<int>(d._playerConnectsMap);
        }

        /// <summary>
        /// 拡張クローン作成
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field by reference, so unlike Set the clone also shares
            // the three id lists with this object.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// 拠点情報に初期配置の部隊情報を配置する
        /// </summary>
        public void SetMapBase(string s, int c, string ov, List<DivisionData> dr)
        {
            // Both output lists are emptied first, so dr and _overrideMap describe only this
            // mission afterwards.
            dr.Clear();
            _overrideMap.Clear();

            List<DivisionDataSet> divi = BinaryLoad.ReadDataSet<DivisionDataSet>("DivisionDataSet_" + c);// 部隊情報読込

            // The mission sheet name is s + "_0" plus ov when ov is given. The division sheet is
            // read by "DivisionDataSet_" + c.
            string missionSheet = s + "_0";
            // With s "Stage", the sheet is "Stage_0" when ov is null or empty and "Stage_0b" when
            // ov is "b".
            if (!string.IsNullOrEmpty(ov))
            {
                missionSheet += ov;
            }
            List<MissionMapDataSet> missn = BinaryLoad.ReadDataSet<MissionMapDataSet>(missionSheet);// 任務情報読込

            foreach (MissionMapDataSet mp in missn)
            {
                // A mission row whose id matches no base is skipped and is not recorded in
                // _overrideMap.
                MapBaseDataSet mms = mapBase.Find(t =>　{ return t.id == mp.id; });// 配置拠点を抽出
                if(mms != null)
                {
                    // Runs before the corps loop, so the loop reads the base's corps after the
                    // mission row has been applied.
                    mms.Set(mp);
                    _overrideMap.Add(mp.id);

                    foreach(int i in mms.corps)
                    {
                        // NONDIVISION marks an empty corps slot. A slot whose index is not found in divi is
                        // skipped without an error.
                        if (i != HDDataSetDef.NONDIVISION)
                        {
                            Debug.Log("--->mp.corps[" + mms.id + ":" + mms.name + "]= " + i);
                            DivisionDataSet d = divi.Find(t => { return t.index == i; });// 部隊情報抽出
                            if(d != null)
                            {
                                // Each copy records its own position in dr as listIndex and the id
                                // of its base as position; a corps index listed on two bases
                                // yields two copies.
                                DivisionData dd = new DivisionData(d);// 部隊情報複写
                                dd.listIndex = dr.Count;
                                dd.position = mms.id;// 配置先ID保存
                                dr.Add(dd);
                            }
                        }
                    }
                }
            }

            // Needs geographData to be loaded, since every base is handed the terrain list after
            // placement.
            RestorData();// 地形割当
        }

        /// <summary>
        /// 拠点情報取得
        /// </summary>
        public MapBaseDataSet GetMapBase(int n)
        {
            // Returns the first base with that id, or null.
            return mapBase.Find(t => { return t.id == n; });
        }

        /// <summary>
        /// 地形情報取得
        /// </summary>
        public GeographDataSet GetGeographData(int n)
        {
            GeographDataSet r = null;
            // The base's geograph is a position in geographData; null comes back when the id is
            // unknown or that position is past the end.
            MapBaseDataSet md = mapBase.Find(t => { return t.id == n; });
            if (md != null && geographData.Count > md.geograph)
            {
                r = geographData[md.geograph];
            }
            return r;
        }
        
        /// <summary>
        /// データの再配布
        /// </summary>
        public void RestorData()
        {
            // Does nothing when mapBase is null; each base receives the whole terrain list.
            if (mapBase != null) foreach (MapBaseDataSet set in mapBase) set.SetGeograph(geographData);
        }

        /// <summary>
        /// 空席情報取得
        /// </summary>
        public List<int> GetVacancy(int dominion)
        {
            // The results are positions in mapBase, not base ids, and the break keeps each base to
            // one entry. Bases at positions 0 and 2 of the given dominion, each with an empty
            // slot, give [0, 2].
            List<int> mb = new List<int>();
            for (int i = 0; i < mapBase.Count; i++)
            {
                if (mapBase[i].dominion == dominion)// プレイヤー拠点
                {
                    for (int j = 0; j < mapBase[i].corps.Length; j++)
                    {
                        if (mapBase[i].corps[j] == HDDataSetDef.NONDIVISION)// 未配置
                        {
                            mb.Add(i);
                            break;
                        }
                    }
                }
            }
            return mb;
        }

		/// <summary>
		/// 制圧マップ情報取得
		/// </summary>
		public List<MapBaseDataSet> GetActiveMapBase(List<MapBaseDataSet> mp)
        {
            // Returns the overridden bases with condition 0, in _overrideMap order.
            List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.condition == 0; });
                if(d != null)m.Add(d);
            }
            return m;
        }

		public List<MapBaseDataSet> GetActiveMapBase()
		{
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
			foreach (int i in _overrideMap)
			{
                // Same walk without the condition filter, so overridden bases of any condition are
                // returned.
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i; });
				if (d != null) m.Add(d);
			}
			return m;
		}

		/// <summary>
		/// 陣営マップカウント
		/// </summary>
		public int[] GetMapBaseOverrideCount()
        {
            // Only overridden bases of condition 0 are counted.
            List<MapBaseDataSet> mb = GetActiveMapBase(mapBase);
            // Slots are [0] dominion 1, [1] any dominion other than 0 or 1, [2] dominion 0 and [3]
            // total. Two dominion-1 bases and one dominion-2 base give [2, 1, 0, 3].
            int[] ic = new int[4];
            foreach(MapBaseDataSet mp in mb)
            {
                if (mp.dominion == 0) ic[2]++;
                else if (mp.dominion == 1) ic[0]++;
                else ic[1]++;
                ic[3]++;
            }
            return ic;
        }
        
        /// <summary>
        /// 陣営マップカウント
        /// </summary>
        public int[] GetMapBaseCount(int n)
        {
            // Counts every base of condition n, overridden or not, and the slot order differs from
            // GetMapBaseOverrideCount: [0] dominion 0, [1] dominion 1, [2] others, [3] total.
            List<MapBaseDataSet> mb = mapBase.FindAll(t => { return t.condition == n; });
            int[] ic = new int[4];
            foreach (MapBaseDataSet mp in mb)
            {
                if (mp.dominion == 0) ic[0]++;
                else if (mp.dominion == 1) ic[1]++;
                else ic[2]++;
                ic[3]++;
            }
            return ic;
        }

		/// <summary>
		/// 陣営占領マップカウント
		/// </summary>
		public int GetMapBaseCount(int n, int i)
		{
            int ic = 0;
            foreach (MapBaseDataSet mp in mapBase) {
                // Walks all bases, not only overridden ones.
                if (mp.dominion == 1 && mp.admin == i && mp.condition == n) ic++;
            }
			return ic;
		}

		/// <summary>
		/// 陣営占領マップカウント
		/// </summary>
		public int GetMapBaseValueCount(int n, int i)
		{
            int ic = 0;
            foreach (MapBaseDataSet mp in mapBase) {
                if (mp.dominion == 1 && mp.condition == n)
                {
                    // i picks the value summed over dominion-1 bases of condition n: 0 to 3 take
                    // material[i], 4 takes cure and 5 takes exp; any larger i adds nothing and the
                    // result is 0.
                    if (i < 4) ic += mp.material[i];
                    else if (i == 4) ic += mp.cure;
                    else if (i == 5) ic += mp.exp;
                }
            }
			return ic;
		}

        /// <summary>
        /// 侵略目標取得
        /// </summary>
        public List<MapBaseDataSet> GetEnamyToBase()
        {
            // Keeps overridden condition-0 dominion-1 bases that have at least one neighbour in
            // targets not held by dominion 1. Neighbours are not filtered by _overrideMap or
            // condition.
            List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion == 1 && t.condition == 0; });
                if (d != null && d.targets.Count > 0) m.Add(d);
            }

            List<MapBaseDataSet> l = new List<MapBaseDataSet>();
            foreach (MapBaseDataSet mp in m)
            {
                MapBaseDataSet d = mp.targets.Find(t => { return t.dominion != 1; });
                if (d != null)
                {
                    l.Add(mp);
                }
            }
            return l;
        }

        /// <summary>
        /// 侵略目標取得
        /// </summary>
        public List<MapBaseDataSet> GetPlayerToBase()
        {
            // Mirror of GetEnamyToBase: keeps overridden condition-0 bases not held by dominion 1
            // that border at least one dominion-1 base.
            List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion != 1 && t.condition == 0; });
                if (d != null && d.targets.Count > 0) m.Add(d);
            }

            List<MapBaseDataSet> l = new List<MapBaseDataSet>();
            foreach (MapBaseDataSet mp in m)
            {
                MapBaseDataSet d = mp.targets.Find(t => { return t.dominion == 1; });
                if (d != null)
                {
                    l.Add(mp);
                }
            }
            return l;
        }

        /// <summary>
        /// 侵略目標取得
        /// </summary>
        public List<MapBaseDataSet> GetPlayerToBase(List<MapBaseDataSet> mb)
        {
            // Collects the non-dominion-1 neighbours of the given bases, each once even when
            // several given bases share it, in order of first appearance.
            List<MapBaseDataSet> l = new List<MapBaseDataSet>();
            foreach (MapBaseDataSet mp in mb)
            {
                foreach(MapBaseDataSet m in mp.targets)
                {
                    if (m.dominion != 1 && !l.Contains(m))
                    {
                        l.Add(m);
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// ベース侵略可能マップ取得
        /// </summary>
        public List<MapBaseDataSet> GetHeadFromToBase()
        {
            // The seeds are overridden dominion-1 bases of condition 0 that have neighbours; only
            // those marked head start a walk.
            List<MapBaseDataSet> m = new List<MapBaseDataSet>();

            foreach (int i in _overrideMap)
            {
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion == 1 && t.condition == 0; });
				if (d != null && d.targets.Count > 0) m.Add(d);
            }

            List<MapBaseDataSet> mback = new List<MapBaseDataSet>();
            List<MapBaseDataSet> r = new List<MapBaseDataSet>();
            List<MapBaseDataSet> rb = new List<MapBaseDataSet>();

			List<MapBaseDataSet> rh = m.FindAll(t => { return t.head; });
			foreach (MapBaseDataSet mh in rh)
            {
				r.Add(mh);

                // Breadth-first walk: each pass gathers the unvisited dominion-1 neighbours of the
                // current layer and adds that layer to mback. The walk stops when a pass adds
                // nothing, or after 100 passes per head. Visited bases are never gathered again,
                // so cycles in targets cannot keep it going.
                for (int j=0;j<100;j++) { 
					rb.Clear();
					foreach (MapBaseDataSet mp in r)
					{
						foreach (MapBaseDataSet mb in mp.targets)
						{
							if (mb.dominion == 1 && !rb.Contains(mb) && !mback.Contains(mb))
							{
								rb.Add(mb);
							}
						}
					}
					foreach (MapBaseDataSet mp in r)
					{
						if (!mback.Contains(mp))
						{
							mback.Add(mp);
						}
					}
					if (rb.Count == 0)
					{
						break;
					}
					r.Clear();
					r.AddRange(rb);
				}
            }
			Debug.Log("----------GetHeadFromToBase.rt= " + mback.Count);
            // The result holds the head bases and every dominion-1 base reachable from them
            // through dominion-1 links, whatever their _overrideMap membership or condition. A
            // head A linked to B (dominion 1), which is linked to C (dominion 2), yields A and B.
            return mback;
        }

        /// <summary>
        /// 攻撃マップ存在チェック
        /// </summary>
        public bool IsAttackMap
        {
            get{ return _attackMap.Count > 0;}
        }
        
        /// <summary>
        /// 攻撃マップ削除
        /// </summary>
        public void ClearAttackMap()
        {
            _attackMap.Clear();
        }

        /// <summary>
        /// 拠点侵略可能マップ取得
        /// </summary>
        public List<MapBaseDataSet> GetPlayerToEnemyBase()
        {
            // The bases not held by dominion 1 that border the connected region; the null check
            // drops null entries that came from targets.
            List<MapBaseDataSet> l = GetHeadFromToBase();
            List<MapBaseDataSet> r = GetPlayerToBase(l);
            List<MapBaseDataSet> rb = new List<MapBaseDataSet>();
            foreach (MapBaseDataSet mp in r)
            {
                if (mp != null)
                {
                    rb.Add(mp);
                }
            }
            return rb;
        }


        /// <summary>
        /// 攻撃マップの出力
        /// </summary>
        public List<MapBaseDataSet> GetPlayerToEnemyBaseAttackMap()
        {
            List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            // Ids whose base has since passed to dominion 1, or that match no base, are left out
            // of the result while _attackMap itself stays unchanged.
            foreach (int i in _attackMap)
            {
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion != 1; });
                if (d != null)
                {
                    m.Add(d);
                }
            }
            return m;
        }


        /// <summary>
        /// 攻撃マップの保存
        /// </summary>
        public void TurninPlayerToBase()
        {
            // Both stored lists are rebuilt from scratch, so they reflect ownership at the time of
            // this call; GetPlayerToEnemyBaseAttackMap and IsPlayerAttack read them later.
            _attackMap.Clear();
            _playerConnectsMap.Clear();
            List<MapBaseDataSet> l = GetHeadFromToBase();

            foreach (MapBaseDataSet mp in l)
            {
                _playerConnectsMap.Add(mp.id);
            }

            List<MapBaseDataSet> r = GetPlayerToBase(l);
            foreach (MapBaseDataSet mp in r)
            {
                if (mp != null)
                {
                    _attackMap.Add(mp.id);
                }
            }
        }
        
 
		/// <summary>
		/// 本拠地チェック
		/// </summary>
		public int IsEnamyToBaseHqCount()
		{
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
			foreach (int i in _overrideMap)
			{
				// Counts overridden condition-0 head bases with dominion above 1; dominion 0 is
				// not counted.
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion > 1 && t.head && t.condition == 0; });
				if (d != null) m.Add(d);
			}
			return m.Count;
		}

		/// <summary>
		/// 本拠地チェック
		/// </summary>
		public bool IsEnamyToBaseHq()
		{
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.dominion > 1 && t.head && t.condition == 0; });
				if (d != null) m.Add(d);
			}
			// True when no such base remains, the same test as IsEnamyToBaseHqCount() == 0.
			return m.Count == 0;
		}

		/// <summary>
		/// 部隊が配置可能な拠点
		/// </summary>
		public List<MapBaseDataSet> GetEnamyToBaseActive()
		{
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
                // On top of the _overrideMap gate, the base's own IsDominionPlayerToEnamy decides
                // membership.
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.IsDominionPlayerToEnamy(); });
                if (d != null) m.Add(d);
            }
            return m;
		}

		/// <summary>
		/// 敵対拠点の攻撃部隊取得
		/// </summary>
		public List<DivisionData> GetEnamyToBaseDivisionAtack(List<DivisionData> dv)
		{
			List<DivisionData> r = new List<DivisionData>();
            List<MapBaseDataSet> m = GetEnamyToBaseActive();
			foreach (MapBaseDataSet a in m)
			{
				foreach (int i in a.corps)
				{
					// Corps entries are matched against DivisionData.index, so NONDIVISION slots
					// and indices absent from dv add nothing.
					DivisionData d = dv.Find(t => { return t.index == i; });
					if (d != null) r.Add(d);
				}
			}
			return r;
		}

		/// <summary>
		/// 敵対拠点の配置部隊取得
		/// </summary>
		public List<DivisionData> GetEnamyToBaseActiveDivision(List<DivisionData> dv)
		{
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
                MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.condition == 0; });
                if (d != null) m.Add(d);
            }

			List<DivisionData> r = new List<DivisionData>();
			foreach (MapBaseDataSet a in m)
			{
				foreach (int i in a.corps)
				{
					// Unlike GetEnamyToBaseDivisionAtack, this uses the corps value directly as a
					// position in dv, so dv must hold each division at the position equal to its
					// index.
					if( i != HDDataSetDef.NONDIVISION ) r.Add(dv[i]);
				}
			}
			return r;
		}

		/// <summary>
		/// フィールド部隊生成用座標取得
		/// </summary>
		public List<int[]> GetEnamyToBaseActiveMach()
        {
            List<MapBaseDataSet> bases = GetEnamyToBaseActive();

            List<int[]> r = new List<int[]>();
            for(int i=0;i<bases.Count;i++) {
                // Only the first 10 corps slots are read, so every active base needs at least 10
                // entries. Each pair is [division index, the base's geograph].
                for (int j = 0; j < 10; j++) {
                    if(bases[i].corps[j] != HDDataSetDef.NONDIVISION) {
                        int[] pp = new int[2];
                        pp[0] = bases[i].corps[j];
						pp[1] = bases[i].geograph;
						r.Add(pp);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// プレイヤー防衛判定
        /// </summary>
        public bool IsPlayerAttack(MapBaseDataSet n) {
            if (n.dominion == 1) {
                foreach (int i in n.corps) {
                    if (i != HDDataSetDef.NONDIVISION) return true;
                }
                return false;
            }

            foreach( int i in _attackMap) {
                if (i == n.id) return true;
            }
            return false;
        }
        
        /// <summary>
        /// 敵対拠点の配置部隊取得
        /// </summary>
        public void SetEnamyToBase(List<DivisionData> dv)
        {

		}

		/// <summary>
		/// 敵対拠点の配置部隊取得
		/// </summary>
		public void SetEnamyToBase(DivisionData dv, bool b)
        {
            // GetStandby 1 swaps position and positionback.
            if (dv.GetStandby() == 1)
            {
                int save = dv.position;
                dv.position = dv.positionback;
                dv.positionback = save;
            }
            // 待機状態からの配置
            else if (dv.GetStandby() >= 2)
            {
                // GetStandby 2 or more clears the position to NONPOSITION.
                dv.position = HDDataSetDef.NONPOSITION;
            }
			else if (dv.GetStandby() == 0 && b)
			{
                MapBaseDataSet bb = null;
				// Only GetStandby 0 with b set moves the division. Without a position, it goes to
				// the highest-id head not held by dominion 1 from GetLotsTableMarge3. Otherwise it
				// goes to a random frontier dominion-1 base from GetLotsTableMarge2.
				if (dv.position == HDDataSetDef.NONPOSITION)
                {
					bb = GetLotsTableMarge3();
				}
                else
                {
					bb = GetLotsTableMarge2(GetEnamyToBase());
                }

				// The move happens only when corps slot 9 of the chosen base is empty, and the old
				// position is kept in positionback first; a null pick leaves the division as it
				// is.
				if (bb != null && bb.corps[9] == HDDataSetDef.NONDIVISION)
				{
					dv.positionback = dv.position;
					dv.position = bb.id;
				}
			}
        }

		/// <summary>
		/// 敵対拠点の配置部隊取得
		/// </summary>
		public void SetEnamyToBase(DivisionData dv)
		{
            if (dv != null) { 
				// 前と後ろを入れ替え
				if (dv.GetStandby() == 1)
				{
					// Unlike the two-argument overload, this copies positionback back only when it
					// is set and does not swap; a null dv is ignored.
					if (dv.positionback != HDDataSetDef.NONPOSITION) dv.position = dv.positionback;
				}
				// 待機状態からの配置
				else if (dv.GetStandby() >= 2)
				{
					dv.position = HDDataSetDef.NONPOSITION;
				}
			}
		}

		/// <summary>
		/// 抽選フィールド生成
		/// </summary>
		public MapBaseDataSet GetLotsTableMarge(List<MapBaseDataSet> mb)
        {
            int lotteryMax = 256; // 抽選マップの最大数
            float bain = 0.5f;

            int hqCount = 0;
            int noCount = 0;
            foreach (MapBaseDataSet mp in mb)
            {
                if (mp.head) hqCount++;
                else noCount++;
            }

            // Half of the 256 entries are shared among head bases and half among the rest, rounded
            // down per base. With 2 heads and 3 others, hc is 64 and nc is 42, so the table has
            // 254 entries and a head is drawn with chance 128/254.
            int hc = (int)(lotteryMax * bain / hqCount);
            int nc = (int)(lotteryMax * (1f - bain) / noCount);

            // 抽選対象のマップを対象数に応じて格納する。
            List<int> lotter = new List<int>();
            for (int i=0;i< mb.Count;i++)
            {
                int c = mb[i].head ? hc : nc;
                for (int j = 0; j < c; j++)
                {
                    lotter.Add(i);
                }
            }

            // Rounding down in the per-base shares can leave fewer than 256 entries, so the draw
            // is taken over the entries there are.
            int n = UnityEngine.Random.Range(0, lotter.Count);
            // UnityEngine.Random.Range with int bounds excludes the upper bound, so n is always a
            // valid position in lotter.
            return mb[lotter[n]];
        }
        
        /// <summary>
        /// Static, so it is created once and shared by every instance.
        /// </summary>
        private static readonly System.Random lotsRandom = new System.Random();

		/// <summary>
		/// 抽選フィールド生成
		/// </summary>
		public MapBaseDataSet GetLotsTableMarge2(List<MapBaseDataSet> mb)
        {
            // The percent chance of drawing from head bases when both groups exist; r.Next(100)
            // yields 0 to 99, so values below 50 make up 50 of the 100 outcomes.
            int hqRate = 50;

			List<MapBaseDataSet> hb = mb.FindAll(t => { return t.head; });
			List<MapBaseDataSet> nb = mb.FindAll(t => { return !t.head; });
            // One generator serves every call, so calls made close together draw independently.
            System.Random r = lotsRandom;
            Debug.Log("GetLotsTableMarge2.hb= " + hb.Count);
            Debug.Log("GetLotsTableMarge2.nb= " + nb.Count);
            // Within the chosen group the pick is uniform, a one-element group returns its only
            // entry, and an empty mb returns null.
            if (hb.Count > 0 && nb.Count == 0)
			{
                if (hb.Count == 1) return hb[0];
				else return hb[r.Next(hb.Count)];                
			}
			else if (hb.Count == 0 && nb.Count > 0)
			{
				if(nb.Count == 1) return nb[0];
                else return nb[r.Next(nb.Count)];
			}
			else if (hb.Count > 0 && nb.Count > 0)
			{
                if (r.Next(100) < hqRate)
                {
                    if (hb.Count == 1) return hb[0];
                    else return hb[r.Next(hb.Count)];
                }
                else
                {
                    if (nb.Count == 1) return nb[0];
                    else return nb[r.Next(nb.Count)];
                }
			}
            return null;
        }

		/// <summary>
		/// 抽選フィールド生成
		/// </summary>
		public MapBaseDataSet GetLotsTableMarge3()
        {
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
            foreach (int i in _overrideMap)
            {
				// The candidates are overridden condition-0 head bases not held by dominion 1.
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.head && t.dominion != 1 && t.condition == 0; });
                if (d != null) m.Add(d);
            }

			// The highest id wins, so the choice is deterministic; null comes back when there are
			// no candidates.
			List<MapBaseDataSet> l = (from b in m orderby b.id descending select b).ToList();
			return l.Count > 0 ? l[0] : null;
		}

		/// <summary>
		/// 守備反映
		/// </summary>
		public void UpdateCrops(List<DivisionData> dv)
        {
            // Applies to bases of condition 0.
            UpdateCrops(dv, 0);
        }

        /// <summary>
        /// 守備反映
        /// </summary>
        public void UpdateCrops(List<DivisionData> dv, int n)
        {
            // Every base of condition n is reset first, so garrisons are rebuilt only from dv;
            // bases of other conditions are untouched.
            foreach (MapBaseDataSet mb in mapBase)
            {
                if (mb.condition == n)
                {
                    mb.ResetCrops();
                }
            }

            foreach (DivisionData d in dv)
            {
                if (d != null)
                {
                    // A division joins the base whose id equals its position only when
                    // reinforcements is 0 and GetStandby(0,1) is true; a division whose position
                    // matches no base of condition n is left out.
                    MapBaseDataSet b = mapBase.Find(t => { return t.id == d.position && t.condition == n; });
                    if (b != null && d.reinforcements == 0 && d.GetStandby(0,1))
                    {
                        b.AddCrops(d.index);
                    }
                }
                if (d != null) Debug.Log("UpdateCrops." + d.unique + "=" + d.GetStandby());
            }
        }

		/// <summary>
		///侵攻拠点の置き換え
		/// </summary>
		public void SetPlayerToEnamyBase(GameData.BattleSettingData gd)
        {
            MapBaseDataSet b = mapBase.Find(t => { return t.id == gd.mapBase; });
            if (b != null)
            {
				// Nothing happens when the base is unknown or IsDominionToEnamy is true.
				if(!b.IsDominionToEnamy())
				{
					List<string> dm = new List<string>();
                    int length = 0;
                    // The message depends on the prior owner: mes002 when the base was not
                    // dominion 1, mes003 when it was. Both branches append a result tag to the
                    // last finalViewList entry when that list is not empty.
                    if (b.dominion != 1)
                    {
                        dm.Add(string.Format( TextResource.Get("scene_mapselector", "mes002", false),b.name));
                        if ((length = GameDatas.Instance.userData.gameData.finalViewList.Count) > 0)
                        {
                            List<string> coIm = GameDatas.Instance.userData.gameData.finalViewList;
                            coIm[length - 1] = coIm[length - 1] + " basesResult=" + TextResource.Get("scene_mapselector", "mes102", false);
                        }
                    }
                    else 
                    {
                        dm.Add(string.Format(TextResource.Get("scene_mapselector", "mes003", false),b.name));
                        if ((length = GameDatas.Instance.userData.gameData.finalViewList.Count) > 0)
                        {
                            List<string> coIm = GameDatas.Instance.userData.gameData.finalViewList;
                            coIm[length - 1] = coIm[length - 1] + " basesResult=" + TextResource.Get("scene_mapselector", "mes103", false);
                        }
                    }
					// dm is joined with commas in this order: the message, "1", the image of the
					// leader unit of the first battling player division, and a sound-effect path.
					dm.Add("1");
					dm.Add(GameDatas.Instance.userData.Divisions.player[gd.battling[0]].unit[GameDatas.Instance.userData.Divisions.player[gd.battling[0]].leader].image1[0]);
                    dm.Add("se/SE0222_battlefield");
					// Ownership passes to dominion 1 before the enemy head count is taken, so the
					// count already reflects this capture.
					b.dominion = 1;

                    Debug.Log("IsEnamyToBaseHqCount()=" + IsEnamyToBaseHqCount());
                    // The cut-in is queued only while an enemy head base remains and the battle is
                    // not an event battle.
                    if (IsEnamyToBaseHqCount() > 0 && !GameDatas.Instance.userData.gameData.eventBattle)
                    {
						InformationCutinControl.QueueInfo(string.Join(",", dm.ToArray()), dm[0], "cut3");
						Debug.Log("情報表示キューセット：" + dm[0]);
					}
                }
            }
		}

		/// <summary>
		///部隊配置物による侵略を行う 
		/// </summary>
		public int SetEnamyToBaseDivision(List<DivisionData> dv)
        {
            List<string> pp = new List<string>();
            foreach (DivisionData b in dv)
            {
                if (b.CheckActive && b.GetStandby() == 0)
                {
                    // The base is taken by list position, so b.position must equal the base's
                    // position in mapBase, unlike the id lookups elsewhere.
                    MapBaseDataSet d = mapBase[b.position];
                    if (d.condition == 0) { 
						// Each base name gets one cut-in per call even when several divisions take
						// that base. Ownership is still set for every qualifying division, so the
						// last one in dv decides it.
						if (d.dominion != b.dominion && !pp.Contains(d.name))
						{
                            List<string> dm = new List<string>();
                            dm.Add(string.Format(TextResource.Get("scene_mapselector", "mes004", false), d.name));
                            int length = 0;
                            if ((length = GameDatas.Instance.userData.gameData.finalViewList.Count) > 0)
                            {
                                List<string> coIm = GameDatas.Instance.userData.gameData.finalViewList;
                                coIm[length - 1] = coIm[length - 1] + " basesResult=" + TextResource.Get("scene_mapselector", "mes104", false);
                            }
							
							dm.Add("1");
							dm.Add("map_cityBaseObject_" + mapBase[b.position].structure);
							dm.Add("se/SE1000_bell02");
                            InformationCutinControl.QueueInfo(string.Join(",", dm.ToArray()), dm[0], "cut2");
							pp.Add(d.name);
						}
						d.dominion = b.dominion;
					}
                }
            }

			List<MapBaseDataSet> l = new List<MapBaseDataSet>();
			foreach (int i in _overrideMap)
			{
				// The return value is the number of dominion-1 head bases left among overridden
				// condition-0 bases after all captures.
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.head && t.dominion == 1 && t.condition == 0; });
				if (d != null) l.Add(d);
			}

			return l.Count;
		}
        
		/// <summary>
		/// 1拠点に紐づいている最大3つの拠点のリストをセットする
		/// </summary>
		public void SetTargets(MapBaseDataSet ms, List<MapBaseHandler> tar)
        {
            // Links are made in both directions and duplicates are skipped; targets lists are
            // created on first use, and a handler whose id is unknown is skipped.
            foreach (MapBaseHandler m in tar)
            {
                if (m != null)
                {
					MapBaseDataSet md = GetMapBase(m.id);
                    if (md != null)
                    {
                        ms.targets = ms.targets ?? new List<MapBaseDataSet>();
                        if (!ms.targets.Contains(md)) ms.targets.Add(md);
                        
                        md.targets = md.targets ?? new List<MapBaseDataSet>();
                        if (!md.targets.Contains(ms)) md.targets.Add(ms);
                    }
                }
            }
        }

		/// <summary>
		/// 拠点紐づけ
		/// </summary>
		public MapBaseDataSet SetMapBaseCashe(int n, MapBaseHandler tar)
        {
			// Returns the base whose id is n, or null when there is none, in which case no links
			// are made.
			MapBaseDataSet mp = GetMapBase(n);
            if (mp != null)
            {
                SetTargets(mp, tar.target);
            }
            return mp;
        }


		/// <summary>
		/// プレイヤー占領国数
		/// </summary>
        public int playerCount
        {
            get
            {
                List<string> names = new List<string>();
				foreach (MapBaseDataSet mp in mapBase)
				{
					// NTSearchStrList checks each name against names, so bases sharing a name
					// count once.
					if (mp.dominion == 1 && !mp.name.NTSearchStrList(names))
                    {
                        names.Add(mp.name);
					}
				}
				return names.Count;
            }
        }
        
        /// <summary>
        /// 起点となる拠点をひとつ特定する
        /// </summary>
        public int GetStartToBase()
        {
            MapBaseDataSet m = null;
            foreach (int i in _overrideMap) {
				// Takes the first id in _overrideMap order whose base is a dominion-1 head of
				// condition 0.
				m = mapBase.Find(t => { return t.id == i && t.dominion == 1 && t.head && t.condition == 0; });
				if (m != null) break;
			}
            return m.id;
        }

        public void InitStartToBase()
        {
			// Both the map's start id and selectID receive the same start base.
			MapControl.menumode = 0;
			MapControl.startID = GetStartToBase();
            selectID = GetStartToBase();
        }

		public void InitStartToBaseEvent()
		{
			MapControl.menumode = 0;
			// selectID is left unchanged here, and startID is set to -1.
			MapControl.startID = -1;
		}

		/// <summary>
		/// 制圧状態保持マップに記録された拠点の物資情報を拠点が属す陣営ごとに集計する
		/// </summary>
		public List<int> GetMapBaseOverrideMaterial()
        {
			List<MapBaseDataSet> m = new List<MapBaseDataSet>();
			foreach (int i in _overrideMap)
			{
				MapBaseDataSet d = mapBase.Find(t => { return t.id == i && t.condition == 0; });
				if (d != null) m.Add(d);
			}

			// The loop runs to ic.Count, so entry i sums material[i] over the overridden
			// condition-0 bases held by dominion 1.
			List<int> ic = HDDataSetDef.SetInitialize<int>(4, 0);
            
            foreach (MapBaseDataSet mp in m)
            {
				if (mp.dominion == 1)
				{
					for (int i = 0; i < ic.Count; i++) ic[i] += mp.material[i];
				}
			}

            return ic;
        }

		/// <summary>
		/// 制圧マップ情報を一括変換
		/// </summary>
		public void SetMapBaseOverrideMapBase(int n)
        {
			// Only overridden bases of condition 0 pass to owner n.
			foreach (int i in _overrideMap)
			{
				MapBaseDataSet m = mapBase.Find(t => { return t.id == i && t.condition == 0; });
                if (m != null)m.dominion = n;
			}
        }
        
        /// <summary>
        /// マップベースの読込みのみ
        /// </summary>
        public void ResetMapBaseReadData()
        {
            // Only the base list is replaced; geographData stays as it is, and RestorData is not
            // called here.
            mapBase = BinaryLoad.ReadDataSet<MapBaseDataSet>();// 都市をセット
        }

		/// <summary>
		/// 特定イベント戦闘用の敵殲滅チェック
		/// </summary>
		public bool CheckEnemyDeathEventBattle()
		{
            // selectID is used as a position in mapBase, not looked up by id.
            return mapBase[selectID].CheckEnemyDeathEventBattle();
        }

		/// <summary>
		/// 指定の拠点に紐づいている拠点IDのリストを返す
		/// </summary>
		public List<int> GetMapHandleTartget(int id)
		{
            // Returns the ids of the linked bases, skipping null links, or an empty list when id
            // matches no base.
            List<int> l = new List<int>();
            MapBaseDataSet mb = GetMapBase(id);
            if (mb != null)
            {
				foreach (MapBaseDataSet m in mb.targets)
				{
                    if (m != null)
                    {
                        l.Add(m.id);
                    }
				}
            }
            return l;
		}
	}
}
