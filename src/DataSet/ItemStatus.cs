using System;

namespace DataSet
{
	[Serializable]
	public class ItemStatus
	{
		public int power;
	}
}
