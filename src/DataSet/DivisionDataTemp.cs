using System;

namespace DataSet
{
	[Serializable]
	public class DivisionDataTemp
	{
		public string unique;
		public int leader;
		public int target;
		public int[] divs;
		public int strategy;
		public int state;
		public TacticalData tactics;
	}
}
