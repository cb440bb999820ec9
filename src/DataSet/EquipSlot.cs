using System;

namespace DataSet
{
	[Serializable]
	public class EquipSlot
	{
		public int index = HDDataSetDef.NONINDEX;	// item index; NONINDEX = empty
		public int equipID;
	}
}
