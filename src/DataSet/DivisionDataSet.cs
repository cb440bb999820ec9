using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class DivisionDataSet : ICloneable
	{
		public int index;
		public string name;
		public string unique;
		public string troops;
		public int dominion;
		public int leader;
		public int role;
		public int move;
		public int ai;
		public int reinforcements;
		public int force;
		public int progress;
		public int script;	// talk event index; -1 = none
		public List<string> image1;
		public List<DivisionUnitSet> divs;

		public DivisionDataSet()
		{
			script = HDDataSetDef.NONINDEX;
			image1 = HDDataSetDef.SetInitialize<string>( HDDataSetDef.DIVISIONDATA_IMAGE1, HDDataSetDef.NULL );
			divs = HDDataSetDef.SetInitialize<DivisionUnitSet>( HDDataSetDef.DIVISIONDATA_DIVS );
		}

		public object Clone()
		{
			DivisionDataSet ret = (DivisionDataSet)this.MemberwiseClone();
			ret.image1 = new List<string>( this.image1 );
			ret.divs = this.divs.ConvertAll( d => new DivisionUnitSet { name = d.name, id = d.id, level = d.level, items = (int[])d.items.Clone() } );
			return	ret;
		}
	}
}
