/*
 * Stores a base's category, rank, rank limit and per-slot coefficient and type lists. It derives
 * resource and production figures from lookup tables indexed by the current game difficulty.
 * Category and list entries are clamped on read, rank is clamped on write, and rankLimit is
 * re-read from the difficulty table on every get. Clone and Set give the copy its own lists.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using DataSet;
using PhaseManager;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 拠点データ
	/// </summary>
	[Serializable]
	public class BaseInfo : System.ICloneable
	{
		[SerializeField]
		private int						_category;//拠点属性など
		[SerializeField]
		private int						_rank;	//拠点ランク
		[SerializeField]
		private int						_rankLimit;	//ランク上限
		[SerializeField]
		private List<float>					_coefficient;//恩恵値係数
		[SerializeField]
		private	List<int>					_type;//恩恵種類

		public BaseInfo()
		{
			_category = HDDataSetDef.MINBASEINFOCATEGORY;
			_rank = HDDataSetDef.MINBASEINFORANK;
			_rankLimit = HDDataSetDef.MINBASEINFORANKLIMIT;
			_coefficient = HDDataSetDef.SetInitialize<float>( HDDataSetDef.BASEINFO_COEFFICIENT, HDDataSetDef.MINBASEINFOCOEFFICIENT );
			_type = HDDataSetDef.SetInitialize<int>( HDDataSetDef.BASEINFO_TYPE, HDDataSetDef.MINBASEINFOTYPE );
		}
		public BaseInfo( BaseInfo dat ) 
		{
			Set( dat );
		}

		public int category
		{
			get { return	_category = Math.Min(HDDataSetDef.MAXBASEINFOCATEGORY, Math.Max(HDDataSetDef.MINBASEINFOCATEGORY, _category)); }
			set { _category = value; }
		}
		public int rank
		{
			get{ return	_rank; }
			// Unlike the other fields, rank is clamped when set, so this setter never stores an
			// out-of-range value.
			set { _rank = Math.Min(HDDataSetDef.MAXBASEINFORANK, Math.Max(HDDataSetDef.MINBASEINFORANK, value)); }
		}
		public int rankLimit
		{
			// The getter ignores the stored value and overwrites it with RANKLIMIT for the current
			// difficulty, so a value set here lasts only until the next read.
			get{ return _rankLimit = HDDataSetDef.RANKLIMIT[GameDatas.Instance.userData.gameData.difficulty]; }
			set { _rankLimit = value; }
		}

		public int adds { get { return baseCountValueCof + Production; } }
		public int baseCount { get; set; }
		public int baseCountValue { get; set; }
		public int baseCountValueCof
		{
			get
			{
				int cof = GameDatas.Instance.userData.gameData.difficulty;
				// The tables hold six entries per difficulty, e.g. difficulty 1 and category 2
				// select index 1 * 6 + 2 = 8. The raw _category is used, not the clamped property.
				cof = cof * 6 + _category;
				double doublecof = HDDataSetDef.DIFFICULTYCOEFF[cof];
				return (int)(baseCountValue * doublecof);
			}
		}
		public int Production
		{
			get
			{
				int cof = GameDatas.Instance.userData.gameData.difficulty;
				cof = cof * 6 + _category;
				int bouns = HDDataSetDef.RANKBOUNUSCOEFF[cof];
				int baseadd = HDDataSetDef.BASEADD[cof];
				// For example, rank 3 with a bonus of 10 and a base add of 5 gives 3 * 10 + 5 =
				// 35.
				return rank *  bouns + baseadd;
			}
		}

		public List<float> coefficient
		{
			get
			{
				if ( _coefficient != null )
				{
					for ( int i = 0; i < _coefficient.Count; i++ )
					{
						// Clamps each entry in place, so callers receive the stored list already
						// corrected.
						_coefficient[ i ] = Mathf.Min( HDDataSetDef.MAXBASEINFOCOEFFICIENT, Mathf.Max( HDDataSetDef.MINBASEINFOCOEFFICIENT, _coefficient[ i ] ) );
					}
				}
				else
				{
					_coefficient = HDDataSetDef.SetInitialize<float>( HDDataSetDef.BASEINFO_COEFFICIENT, HDDataSetDef.MINBASEINFOCOEFFICIENT );
				}
				return	_coefficient;
			}
			set { _coefficient = value; }
		}
		public List<int> type
		{
			get
			{
				if ( _type != null )
				{
					for ( int i = 0; i < _type.Count; i++ )
					{
						_type[ i ] = Math.Min( HDDataSetDef.MAXBASEINFOTYPE, Math.Max( HDDataSetDef.MINBASEINFOTYPE, _type[ i ] ) );
					}
				}
				else
				{
					_type = HDDataSetDef.SetInitialize<int>( HDDataSetDef.BASEINFO_TYPE, HDDataSetDef.MINBASEINFOTYPE );
				}
				return	_type;
			}
			set { _type = value; }
		}

		//infoに依存しない、baseのランクや資源産出値に依存　計算の流れはそれほど変わらないが、資源産出値はリセットされず「資源産出値」に「恩恵値」を足した値を与えられている
		public int next { get { return rank * HDDataSetDef.BASEINFO_COEFFICIENTPAY; } }
		private FieldMapSaveSet fieldMap
		{
			get
			{
				if ( GameDatas.Instance.userData.fieldMap != null )
				{
					return	GameDatas.Instance.userData.fieldMap;
				}
				return	null;
			}
		}
		public int resource { get { return baseCountValueCof; } }
		public void Set( BaseInfo dat )
		{
			_category = dat.category;
			_rank = dat.rank;
			_rankLimit = dat.rankLimit;
			// The lists are copied from dat's raw fields, so their entries arrive unclamped.
			_coefficient = new List<float>( dat._coefficient );
			_type = new List<int>( dat._type );
		}

		public object Clone()
		{
			// MemberwiseClone also carries baseCount and baseCountValue. Only the lists need fresh
			// copies so the clone can change them on its own.
			BaseInfo ret = (BaseInfo)this.MemberwiseClone();
			ret._coefficient = new List<float>( this._coefficient );
			ret._type = new List<int>( this._type );
			return	ret;
		}
	}
}
