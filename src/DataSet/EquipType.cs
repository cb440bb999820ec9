using System;

namespace DataSet
{
	[Serializable]
	public class EquipType
	{
		public int id;
	}
}
