using System;

namespace DataSet
{
	[Serializable]
	public class MissionMapDataSet
	{
		public int id;
	}
}
