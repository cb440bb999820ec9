/*
 * Describes one unit type as master data: identity, names and comments per text-resource index,
 * class figures, skills, tactics, equipment slots, dialogue, effects, sounds and images. Getters
 * clamp numbers into HDDataSetDef min/max ranges and store the clamped value back. List getters
 * rebuild a list of default length when the backing field is null, so reading a property also
 * repairs the serialized field. Set and Clone both deep-copy lists and nested skill, tactics and
 * ability objects. Set copies scalars through the getters and so normalizes them, while Clone
 * keeps the raw field values.
 */
using System;
using System.Collections.Generic;
using CoreSystem;
using UnityEngine;

namespace DataSet
{
    [Serializable]
    public class UnitDataSet : ICloneable
    {
        #region 非公開変数
        [SerializeField]
        private int _index; // 識別子
        [SerializeField]
        private string _id; // 固有名
        [SerializeField]
        private List<string> _name; // ユニット名
        [SerializeField]
        private int _open; // 解放設定
        [SerializeField]
        private string _type; // ユニットタイプ
        [SerializeField]
        private int _category; // カテゴリ
        [SerializeField]
        private int _rank; // ランク
        [SerializeField]
        private int _cost; // コスト
        [SerializeField]
        private int _job; // 職業傾向
        [SerializeField]
        private int _pay; // 雇用費用
        /// <summary>
        /// Entries are clamped into [NONDIVINE, MAXDIVINE] each time the divine getter runs.
        /// </summary>
        [SerializeField]
        private List<int> _divine;
        [SerializeField]
        private AbilityBase _basic;
        /// <summary>
        /// Skill and tactics lists hold objects that Set and Clone copy one by one through their
        /// own Clone, not by reference.
        /// </summary>
        [SerializeField]
        private List<SkillData> _skillBase;
        [SerializeField]
        private List<SkillData> _leader;
        [SerializeField]
        private List<SkillData> _trick;
        [SerializeField]
        private List<TacticsData> _tactics;
        /// <summary>
        /// Defaults to NONINT and, unlike most scalars here, is never clamped.
        /// </summary>
        [SerializeField]
        private int _equipSlot;
        /// <summary>
        /// Allowed equip id per slot, clamped into [NONID, MAXID] on read.
        /// UnitDataControl.UpdateSet compares each equipped item's equipType.id with the entry at
        /// the same slot.
        /// </summary>
        [SerializeField]
        private List<int> _equipID;
        [SerializeField]
        private string _tribe; // 種族名
        [SerializeField]
        private string _special;
        [SerializeField]
        private List<string> _comment; // コメント
        [SerializeField]
        private List<string> _attack;
        [SerializeField]
        private List<string> _script; // 表示台詞
        [SerializeField]
        private List<string> _winComm; // 勝利時セリフ
        [SerializeField]
        private string _entryComm; // 登用時セリフ
        [SerializeField]
        private List<int> _effects; // 使用エフェクト
        [SerializeField]
        private List<string> _sounds; // 使用サウンド
        [SerializeField]
        private string _memo;
        [SerializeField]
        private List<string> _image1;
        /// <summary>
        /// Defaults to -1 and is read and written without clamping.
        /// </summary>
        [SerializeField]
        private int _barrack;
        #endregion

        /// <summary>
        /// Fills every list to its HDDataSetDef default length so index-based access works on a new
        /// instance. name and comment get three empty strings, which their accessors index with
        /// TextResource.IndexMode.
        /// </summary>
        public UnitDataSet()
        {
            _index = HDDataSetDef.NONINDEX;
            _id = HDDataSetDef.NULL;
            _name = HDDataSetDef.SetInitialize<string>(3, string.Empty);
            _type = HDDataSetDef.NULL;
            _barrack = -1;
            _category = HDDataSetDef.MINCATEGORY;
            _rank = HDDataSetDef.MINRANK;
            _cost = HDDataSetDef.MINCOST;
            _job = HDDataSetDef.MINJOB;
            _pay = HDDataSetDef.MINPAY;
            _divine = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_DIVINE, HDDataSetDef.NONDIVINE);
            _basic = new AbilityBase();
            _skillBase = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_SKILLBASE);
            _leader = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_LEADER);
            _trick = HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_TRICK);
            _tactics = HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATASET_TACTICS);
            _equipSlot = HDDataSetDef.NONINT;
            _equipID = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_EQUIPID, HDDataSetDef.NONID);
            _tribe = HDDataSetDef.NULL;
            _special = HDDataSetDef.NULL;
            _comment = HDDataSetDef.SetInitialize<string>(3, string.Empty);
            _attack = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_ATTACK, HDDataSetDef.NULL);
            _script = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_SCRIPT, HDDataSetDef.NULL);
            _winComm = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_WINCOMM, HDDataSetDef.NULL);
            _entryComm = HDDataSetDef.NULL;
            _effects = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_EFFECTS, HDDataSetDef.NONINDEX);
            _sounds = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_SOUNDS, HDDataSetDef.NULL);
            _memo = HDDataSetDef.NULL;
            _image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_IMAGE1, HDDataSetDef.NULL);
        }
        /// <summary>
        /// Copy constructor. Set reads dat's raw list fields, so every list in dat must be
        /// non-null.
        /// </summary>
        public UnitDataSet(UnitDataSet dat)
        {
            Set(dat);
        }

        #region 公開変数
        /// <summary>
        /// Reading clamps into [NONINDEX, MAXINDEX] and writes the result back, so an out-of-range
        /// stored value is fixed on first read. The setter stores anything. The other clamped
        /// scalars below follow the same pattern.
        /// </summary>
        public int index { get { return _index = Math.Min(HDDataSetDef.MAXINDEX, Math.Max(HDDataSetDef.NONINDEX, _index)); } set { _index = value; } }
        public string id { get { return _id = _id == null ? HDDataSetDef.NULL : _id; } set { _id = value; } }
        /// <summary>
        /// Indexes _name by TextResource.IndexMode with no null or range fallback, so _name must
        /// hold an entry for the current mode; comment works the same way.
        /// </summary>
        public string name { get { return _name[TextResource.IndexMode]; } set { _name[TextResource.IndexMode] = value; } }
        public int open { get { return _open = Math.Min(HDDataSetDef.MAXOPEN, Math.Max(HDDataSetDef.MINOPEN, _open)); } set { _open = value; } }
        /// <summary>
        /// type, tribe and special pass the stored string through MyStringExtensions.NTCheckStr
        /// together with an HDDataSetDef constant instead of returning it as stored.
        /// </summary>
        public string type { get { return MyStringExtensions.NTCheckStr(_type, HDDataSetDef.STRTYPE, false); } set { _type = value; } }
        public int category { get { return _category = Math.Min(HDDataSetDef.MAXCATEGORY, Math.Max(HDDataSetDef.MINCATEGORY, _category)); } set { _category = value; } }
        public int rank { get { return _rank = Math.Min(HDDataSetDef.MAXRANK, Math.Max(HDDataSetDef.MINRANK, _rank)); } set { _rank = value; } }
        public int cost { get { return _cost = Math.Min(HDDataSetDef.MAXCOST, Math.Max(HDDataSetDef.MINCOST, _cost)); } set { _cost = value; } }
        public int job { get { return _job = Math.Min(HDDataSetDef.MAXJOB, Math.Max(HDDataSetDef.MINJOB, _job)); } set { _job = value; } }
        public int pay { get { return _pay = Math.Min(HDDataSetDef.MAXPAY, Math.Max(HDDataSetDef.MINPAY, _pay)); } set { _pay = value; } }
        #region 配列
        /// <summary>
        /// Clamps entries in place on every read. A null field is rebuilt at the default length, so
        /// a serialized list of another length is kept as it is.
        /// </summary>
        public List<int> divine
        {
            get
            {
                if (_divine != null)
                {
                    for (int i = 0; i < _divine.Count; i++)
                    {
                        _divine[i] = Math.Min(HDDataSetDef.MAXDIVINE, Math.Max(HDDataSetDef.NONDIVINE, _divine[i]));
                    }
                }
                else
                {
                    _divine = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_DIVINE, HDDataSetDef.NONDIVINE);
                }
                return _divine;
            }
            set { _divine = value; }
        }
        /// <summary>
        /// basic, skillBase, leader, trick and tactics only replace a null field; their entries are
        /// not checked.
        /// </summary>
        public AbilityBase basic { get { return _basic = _basic == null ? new AbilityBase() : _basic; } set { _basic = value; } }
        public List<SkillData> skillBase
        {
            get
            {
                return _skillBase = _skillBase == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_SKILLBASE) : _skillBase;
            }
            set { _skillBase = value; }
        }
        public List<SkillData> leader { get { return _leader = _leader == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_LEADER) : _leader; } set { _leader = value; } }
        public List<SkillData> trick { get { return _trick = _trick == null ? HDDataSetDef.SetInitialize<SkillData>(HDDataSetDef.UNITDATASET_TRICK) : _trick; } set { _trick = value; } }
        public List<TacticsData> tactics { get { return _tactics = _tactics == null ? HDDataSetDef.SetInitialize<TacticsData>(HDDataSetDef.UNITDATASET_TACTICS) : _tactics; } set { _tactics = value; } }
        public int equipSlot { get { return _equipSlot; } set { _equipSlot = value; } }
        public List<int> equipID
        {
            get
            {
                if (_equipID != null)
                {
                    for (int i = 0; i < _equipID.Count; i++)
                    {
                        _equipID[i] = Math.Min(HDDataSetDef.MAXID, Math.Max(HDDataSetDef.NONID, _equipID[i]));
                    }
                }
                else
                {
                    _equipID = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_EQUIPID, HDDataSetDef.NONID);
                }
                return _equipID;
            }
            set { _equipID = value; }
        }
        public string tribe { get { return MyStringExtensions.NTCheckStr(_tribe, HDDataSetDef.STRTRIBE); } set { _tribe = value; } }
        public string special { get { return MyStringExtensions.NTCheckStr(_special, HDDataSetDef.STRSPECIAL); } set { _special = value; } }
        public string comment { get { return _comment[TextResource.IndexMode]; } set { _comment[TextResource.IndexMode] = value; } }
        /// <summary>
        /// Null entries are replaced by HDDataSetDef.NULL in place, so callers never see null
        /// strings. script, sounds and image1 follow the same rule.
        /// </summary>
        public List<string> attack
        {
            get
            {
                if (_attack != null)
                {
                    for (int i = 0; i < _attack.Count; i++)
                    {
                        _attack[i] = _attack[i] == null ? HDDataSetDef.NULL : _attack[i];
                    }
                }
                else
                {
                    _attack = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_ATTACK, HDDataSetDef.NULL);
                }
                return _attack;
            }
            set { _attack = value; }
        }
        public List<string> script
        {
            get
            {
                if (_script != null)
                {
                    for (int i = 0; i < _script.Count; i++)
                    {
                        _script[i] = _script[i] == null ? HDDataSetDef.NULL : _script[i];
                    }
                }
                else
                {
                    _script = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_SCRIPT, HDDataSetDef.NULL);
                }
                return _script;
            }
            set { _script = value; }
        }
        public List<string> winComm
        {
            get
            {
                if (_winComm != null)
                {
                    for (int i = 0; i < _winComm.Count; i++)
                    {
                        _winComm[i] = _winComm[i] == null ? HDDataSetDef.NULL : _winComm[i];
                    }
                }
                else
                {
                    _winComm = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_WINCOMM, HDDataSetDef.NULL);
                }
                return _winComm;
            }
            // Normalizes null entries on the assigned list itself, so the caller's own list is
            // changed because it is the same reference.
            set
            {
                _winComm = value;
                if (_winComm != null)
                {
                    for (int i = 0; i < _winComm.Count; i++)
                    {
                        _winComm[i] = _winComm[i] == null ? HDDataSetDef.NULL : _winComm[i];
                    }
                }
            }
        }
        public string entryComm { get { return _entryComm = _entryComm == null ? HDDataSetDef.NULL : _entryComm; } set { _entryComm = value; } }
        /// <summary>
        /// Only a null list is rebuilt; the entries are neither clamped nor checked.
        /// </summary>
        public List<int> effects
        {
            get
            {
                if (_effects == null)
                {
                    _effects = HDDataSetDef.SetInitialize<int>(HDDataSetDef.UNITDATASET_EFFECTS, HDDataSetDef.NONINDEX);
                }
                return _effects;
            }
            set
            {
                _effects = value;
            }
        }
        public List<string> sounds
        {
            get
            {
                if (_sounds != null)
                {
                    for (int i = 0; i < _sounds.Count; i++)
                    {
                        _sounds[i] = _sounds[i] == null ? HDDataSetDef.NULL : _sounds[i];
                    }
                }
                else
                {
                    _sounds = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_SOUNDS, HDDataSetDef.NULL);
                }
                return _sounds;
            }
            set { _sounds = value; }
        }
        public string memo { get { return _memo = _memo == null ? HDDataSetDef.NULL : _memo; } set { _memo = value; } }
        public List<string> image1
        {
            get
            {
                if (_image1 != null)
                {
                    for (int i = 0; i < _image1.Count; i++)
                    {
                        _image1[i] = _image1[i] == null ? HDDataSetDef.NULL : _image1[i];
                    }
                }
                else
                {
                    _image1 = HDDataSetDef.SetInitialize<string>(HDDataSetDef.UNITDATASET_IMAGE1, HDDataSetDef.NULL);
                }
                return _image1;
            }
            set { _image1 = value; }
        }
        public int barrack { get { return _barrack; } set { _barrack = value; } }
        #endregion
        #endregion
        #region 公開メソッド
        /// <summary>
        /// Overwrites this instance with deep copies of dat. Scalars pass through dat's getters,
        /// which also write clamped values back into dat.
        /// </summary>
        public void Set(UnitDataSet dat)
        {
            _index = dat.index;
            _id = dat.id;
            // Reads the raw _name rather than the name property, which only returns one mode's
            // entry, so all per-mode names are copied.
            _name = new List<string>(dat._name);
            _open = dat.open;
            _type = dat.type;
            _barrack = dat.barrack;
            _category = dat.category;
            _rank = dat.rank;
            _cost = dat.cost;
            _job = dat.job;
            _pay = dat.pay;
            _divine = new List<int>(dat._divine);
            // _basic is cloned, not shared, so changing one unit type's abilities does not affect
            // the other.
            _basic = (AbilityBase)dat._basic.Clone();
            _skillBase = new List<SkillData>();
            foreach (SkillData sd in dat._skillBase)
            {
                _skillBase.Add((SkillData)sd.Clone());
            }
            _leader = new List<SkillData>();
            foreach (SkillData sd in dat._leader)
            {
                _leader.Add((SkillData)sd.Clone());
            }
            _trick = new List<SkillData>();
            foreach (SkillData sd in dat._trick)
            {
                _trick.Add((SkillData)sd.Clone());
            }
            _tactics = new List<TacticsData>();
            foreach (TacticsData ad in dat._tactics)
            {
                _tactics.Add((TacticsData)ad.Clone());
            }
            _equipSlot = dat.equipSlot;
            _equipID = new List<int>(dat._equipID);
            _tribe = dat.tribe;
            _special = dat.special;
            _comment = new List<string>(dat._comment);
            _attack = new List<string>(dat._attack);
            _script = new List<string>(dat._script);
            _winComm = new List<string>(dat._winComm);
            _entryComm = dat.entryComm;
            _effects = new List<int>(dat._effects);
            _sounds = new List<string>(dat._sounds);
            _memo = dat.memo;
            _image1 = new List<string>(dat._image1);
        }
        /// <summary>
        /// MemberwiseClone copies every field first; the reference fields are then replaced below.
        /// </summary>
        public object Clone()
        {
            // Fields that MemberwiseClone copies as values, such as index, rank, barrack and the
            // strings, keep their raw values. Every list and nested object is then replaced with a
            // copy.
            UnitDataSet dat = (UnitDataSet)this.MemberwiseClone();
            dat._name = new List<string>(_name);
            dat._comment = new List<string>(_comment);
            dat._divine = new List<int>(_divine);
            dat._basic = (AbilityBase)_basic.Clone();
            dat._skillBase = new List<SkillData>();
            foreach (SkillData sd in _skillBase)
            {
                dat._skillBase.Add((SkillData)sd.Clone());
            }
            dat._leader = new List<SkillData>();
            foreach (SkillData sd in _leader)
            {
                dat._leader.Add((SkillData)sd.Clone());
            }
            dat._trick = new List<SkillData>();
            foreach (SkillData sd in _trick)
            {
                dat._trick.Add((SkillData)sd.Clone());
            }
            dat._tactics = new List<TacticsData>();
            foreach (TacticsData ad in _tactics)
            {
                dat._tactics.Add((TacticsData)ad.Clone());
            }
            dat._equipID = new List<int>(_equipID);
            // After MemberwiseClone, dat._attack and the lists below still point at this
            // instance's lists, so copying from dat's fields gives the same independent copies as
            // copying from this.
            dat._attack = new List<string>(dat._attack);
            dat._script = new List<string>(dat._script);
            dat._winComm = new List<string>(dat._winComm);
            dat._effects = new List<int>(dat._effects);
            dat._sounds = new List<string>(dat._sounds);
            dat._image1 = new List<string>(dat._image1);
            return dat;
        }
        /// <summary>
        /// Order is fixed as pow, def, spd, wis; callers index into the result by that position.
        /// </summary>
        public List<int> GetBasic()
        {
            List<int> result = new List<int>();
            result.Add(basic.pow);
            result.Add(basic.def);
            result.Add(basic.spd);
            result.Add(basic.wis);
            return result;
        }
        /// <summary>
        /// Builds the AbilityData through the basic getter, so a null _basic is replaced first.
        /// </summary>
        public AbilityData GetBasicAD()
        {
            return new AbilityData(basic);
        }
        #endregion
    }
}
