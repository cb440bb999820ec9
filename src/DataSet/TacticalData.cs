using System;

namespace DataSet
{
	[Serializable]
	public class TacticalData : ICloneable
	{
		public int user;	// unit slot
		public int index;
		public string id;
		public string name;
		public int timing;	// HDDataSetDef.ENUMTACTICSDATASETTIMING
		public bool permanency;

		public TacticalData()
		{
			user = HDDataSetDef.NONINDEX;
			index = HDDataSetDef.NONINDEX;
			id = HDDataSetDef.NULL;
			name = HDDataSetDef.NULL;
		}

		public void Init() { throw new System.NotImplementedException(); }
		public void Init2() { throw new System.NotImplementedException(); }
		public object Clone() { return this.MemberwiseClone(); }
	}
}
