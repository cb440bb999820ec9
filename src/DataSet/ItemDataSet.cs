using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class ItemDataSet
	{
		public int index;
		public string name;
		public List<ItemStatus> status;	// indexed by HDDataSetDef.ENUMSTATUS
		public List<SkillData> attach;
		public EquipType equipType;
	}
}
