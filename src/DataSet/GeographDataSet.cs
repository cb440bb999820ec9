using System;

namespace DataSet
{
	[Serializable]
	public class GeographDataSet
	{
		public int id;
		public string name;
		public int structure;	// the city object drawn on a base of this terrain
	}
}
