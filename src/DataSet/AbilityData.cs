/*
 * Holds four combat stats whose getters clamp to the MINPOW..MAXPOW range and store the clamped
 * value, while the setters store anything. The arithmetic helpers read through the getters and
 * write the raw result back, so an out-of-range value stays in the field only until the next read.
 */
using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 攻撃力とかいろいろステータスを格納
	/// </summary>
	[System.Serializable]
	public class AbilityData : System.ICloneable
	{
		[SerializeField]
		protected	int	_pow;	//戦闘力
		[SerializeField]
		protected	int	_def;	//守備力
		[SerializeField]
		protected	int	_spd;	//敏捷性
		[SerializeField]
		protected	int	_wis;	//知力

		public AbilityData()
		{
			_pow = HDDataSetDef.MINPOW;
			_def = HDDataSetDef.MINPOW;
			_spd = HDDataSetDef.MINPOW;
			_wis = HDDataSetDef.MINPOW;
		}
		public AbilityData( AbilityData dat ) 
		{
			Set( dat );
		}
		public AbilityData( AbilityBase dat )
		{
			Set( dat );
		}

		public int pow
		{
			// For example, if _pow holds a value above MAXPOW, this read returns MAXPOW and also
			// saves it.
			get { return	_pow = Math.Min(HDDataSetDef.MAXPOW, Math.Max(HDDataSetDef.MINPOW, _pow)); }
			set { _pow = value; }
		}
		public int def
		{
			get { return	_def = Math.Min(HDDataSetDef.MAXPOW, Math.Max(HDDataSetDef.MINPOW, _def)); }
			set { _def = value; }
		}
		public int spd
		{
			get { return	_spd = Math.Min(HDDataSetDef.MAXPOW, Math.Max(HDDataSetDef.MINPOW, _spd)); }
			set { _spd = value; }
		}
		public int wis
		{
			get { return	_wis = Math.Min(HDDataSetDef.MAXPOW, Math.Max(HDDataSetDef.MINPOW, _wis)); }
			set { _wis = value; }
		}

		/// <summary>
		/// Copies through dat's getters, so the copied values arrive already clamped.
		/// </summary>
		public void Set( AbilityData dat )
		{
			_pow = dat.pow;
			_def = dat.def;
			_spd = dat.spd;
			_wis = dat.wis;
		}
		public void Set( AbilityBase dat )
		{
			_pow = dat.pow;
			_def = dat.def;
			_spd = dat.spd;
			_wis = dat.wis;
		}

		public virtual object Clone()
		{
			return	this.MemberwiseClone();
		}
		/// <summary>
		/// 足し算
		/// </summary>
		/// <param name="dat"></param>
		public void Add( AbilityData dat )
		{
			AddPow( dat.pow );
			AddDef( dat.def );
			AddSpd( dat.spd );
			AddWis( dat.wis );
		}
		public void Add( int pw, int df, int sd, int ws )
		{
			AddPow( pw );
			AddDef( df );
			AddSpd( sd );
			AddWis( ws );
		}
		public void AddAll( int val )
		{
			AddPow( val );
			AddDef( val );
			AddSpd( val );
			AddWis( val );
		}

		/// <summary>
		/// pow += val reads the clamped value, adds to it, and stores the unclamped sum.
		/// </summary>
		public void AddPow( int val ) { pow += val; }
		public void AddDef( int val ) { def += val; }
		public void AddSpd( int val ) { spd += val; }
		public void AddWis( int val ) { wis += val; }

		/// <summary>
		/// かけ算
		/// </summary>
		/// <param name="val"></param>
		public void MulAll( double val )
		{
			// The stat is cast to float, multiplied by the double factor and truncated back to
			// int, e.g. 10 * 1.25 gives 12.
			pow = (int)((float)pow * val);
			def = (int)((float)def * val);
			spd = (int)((float)spd * val);
			wis = (int)((float)wis * val);
		}
		public void MulPer( int pw, int df, int sp, int ws )
		{
			MulPerPow( pw );
			MulPerDef( df );
			MulPerSpd( sp );
			MulPerWis( ws );
		}
		public void MulPerAll( int per )
		{
			MulPerPow( per );
			MulPerDef( per );
			MulPerSpd( per );
			MulPerWis( per );
			// Lifts any stat that the scaling dropped below 1 back to 1.
			Limit1All();
		}

		/// <summary>
		/// Percent scaling: pow 50 with per 150 gives 50 * 150 / 100 = 75. Fractions truncate.
		/// </summary>
		public void MulPerPow( int per ) { pow = (int)((float)pow * (float)per / 100.0); }
		public void MulPerDef( int per ) { def = (int)((float)def * (float)per / 100.0); }
		public void MulPerSpd( int per ) { spd = (int)((float)spd * (float)per / 100.0); }
		public void MulPerWis( int per ) { wis = (int)((float)wis * (float)per / 100.0); }

		/// <summary>
		/// 補正
		/// </summary>
		/// <param name="mag"></param>
		public void EncMag( float mag )
		{
			pow = (int)(pow * mag);
			def = (int)(def * mag);
			spd = (int)(spd * mag);
			wis = (int)(wis * mag);
		}

		/// <summary>
		/// ハーフ
		/// </summary>
		public void HalfAll()
		{
			// Integer halving truncates, e.g. 3 becomes 1.
			pow /= 2;
			def /= 2;
			spd /= 2;
			wis /= 2;
			Limit1All();
		}

		/// <summary>
		/// 1以下なら1に
		/// </summary>
		public void Limit1All()
		{
			pow = pow < 1 ? 1 : pow;
			def = def < 1 ? 1 : def;
			spd = spd < 1 ? 1 : spd;
			wis = wis < 1 ? 1 : wis;
		}

		/// <summary>
		/// すべて0に
		/// </summary>
		public void Clear()
		{
			// The zeros go through the setters, so the next read returns 0 clamped into the
			// MINPOW..MAXPOW range.
			pow = 0;
			def = 0;
			spd = 0;
			wis = 0;
		}
	}
}
