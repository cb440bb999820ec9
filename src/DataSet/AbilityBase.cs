/*
 * Adds an hp value to the four clamped stats, with bulk set, add and divide helpers. On read, hp
 * is kept between MINHP and MAXHP.
 */
using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 所帯保持基礎データ
	/// </summary>
	[System.Serializable]
	public class AbilityBase : AbilityData, System.ICloneable
	{
		[SerializeField]
		private	int	_hp;	//HP

		public AbilityBase()
		{
			_pow = HDDataSetDef.MINPOW;
			_def = HDDataSetDef.MINPOW;
			_spd = HDDataSetDef.MINPOW;
			_wis = HDDataSetDef.MINPOW;
			_hp = HDDataSetDef.MINHP;
		}
		public AbilityBase( AbilityBase dat )
		{
			Set( dat );
		}

		public int hp
		{
			// Reading writes the clamped value back, so the raw field is corrected on first
			// access.
			get { return	_hp = Math.Min(HDDataSetDef.MAXHP, Math.Max(HDDataSetDef.MINHP, _hp)); }
			set { _hp = value; }
		}

		public void Set( AbilityBase dat )
		{
			_pow = dat.pow;
			_def = dat.def;
			_spd = dat.spd;
			_wis = dat.wis;
			_hp = dat.hp;
		}
		public void Set( int val )
		{
			_pow = val;
			_def = val;
			_spd = val;
			_wis = val;
			_hp = val;
		}
		public void Set( int pw, int df, int sp, int ws, int h )
		{
			_pow = pw;
			_def = df;
			_spd = sp;
			_wis = ws;
			_hp = h;
		}

		public void AddAll( int p, int d, int s, int w, int h )
		{
			Add( p, d, s, w );
			AddHp( h );
		}
		public void AddHp( int val )
		{
			hp += val;
		}

		/// <summary>
		/// Writes the fields directly, so results stay unclamped until the next read. Integer
		/// division truncates, e.g. 7 / 2 gives 3.
		/// </summary>
		public void DivAll( int val )
		{
			_pow /= val;
			_def /= val;
			_spd /= val;
			_wis /= val;
			_hp /= val;
		}

		/// <summary>
		/// A memberwise copy is enough because every field is an int.
		/// </summary>
		public override object Clone()
		{
			return	this.MemberwiseClone();
		}
	}
}
