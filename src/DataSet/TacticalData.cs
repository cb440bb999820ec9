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
			this.Init2();
		}

		public void Init()
		{
			this.Init2();
			timing = (int)HDDataSetDef.ENUMTACTICSDATASETTIMING.チャージ後即発動;
			permanency = false;
		}

		// Clears the chosen tactic but keeps the player's timing and permanency settings.
		public void Init2()
		{
			user = HDDataSetDef.NONINDEX;
			index = HDDataSetDef.NONINDEX;
			id = HDDataSetDef.NULL;
			name = HDDataSetDef.NULL;
		}

		public object Clone() { return this.MemberwiseClone(); }
	}
}
