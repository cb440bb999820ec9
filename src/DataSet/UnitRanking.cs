/*
 * A serializable set of five int counters; Clone copies them field by field.
 */
using System;

namespace DataSet
{
	[Serializable]
	public class UnitRanking : ICloneable
	{
		public int attack;
		public int strike;
		public int kill;
		public int winner;
		public int battles;

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
