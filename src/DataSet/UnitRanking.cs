using System;

namespace DataSet
{
	[Serializable]
	public class UnitRanking
	{
		public int attack;
		public int strike;
		public int kill;
		public int winner;
		public int battles;
	}
}
