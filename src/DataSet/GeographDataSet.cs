using System;

namespace DataSet
{
	[Serializable]
	public class GeographDataSet
	{
	}
}
