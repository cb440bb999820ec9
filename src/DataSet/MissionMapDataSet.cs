using System;

namespace DataSet
{
	[Serializable]
	public class MissionMapDataSet
	{
		public int id;
		public int dominion;
		public int condition;
		public bool head;
		public int geograph;
		public int[] corps;	// divisions placed at the start; the base's other slots are emptied
	}
}
