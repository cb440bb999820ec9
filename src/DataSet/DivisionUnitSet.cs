using System;

namespace DataSet
{
	[Serializable]
	public class DivisionUnitSet
	{
		public string name;
		public string id;
		public int level;
		public int[] items = new int[] { HDDataSetDef.NONINDEX, HDDataSetDef.NONINDEX };
	}
}
