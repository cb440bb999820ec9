using System;

namespace DataSet
{
	[Serializable]
	public class ResourceData
	{
		public int now;
		public int add;
	}
}
