using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class TacticsDataSet
	{
		public int index;
		public string id;
		public string name;
		public int level;
		public int cost;
		public List<Effect> effect;
	}
}
