using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 現在値と最大値
	/// </summary>
	[Serializable]
	public class HPMP : ICloneable
	{
		[SerializeField]
		private	int	_now;
		[SerializeField]
		private	int	_max;

		public HPMP()
		{
			_max = HDDataSetDef.MINHP;
			_now = _max;
		}
		/// <summary>
		/// Clamped to 0..max on read, so damage below 0 and heals above max are cut back.
		/// </summary>
		public int now
		{
			get { return _now = Math.Min(max, Math.Max(0, _now)); }
			set { _now = value; }
		}
		public int max
		{
			get { return _max = Math.Min(HDDataSetDef.MAXHP, Math.Max(HDDataSetDef.MINHP, _max)); }
			set { _max = value; }
		}

		/// <summary>
		/// Heals per percent of max; returns the amount really healed.
		/// </summary>
		public int Heal( float per )
		{
			int before = now;
			now += (int)(max * per / 100f);
			return now - before;
		}
		public void Full() { now = max; }
		public void SetNow1() { now = 1; }
		public void SetNow0() { now = 0; }
		/// <summary>
		/// Damage that leaves at least 1.
		/// </summary>
		public void Sub1( int val ) { now = Math.Max(Math.Min(now, 1), now - val); }

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
