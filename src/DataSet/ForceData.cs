using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class ForceData
	{
		public List<ResourceData> resource;	// indexed by RESOURCE
		public int killing;
		public List<int> resultNow;	// [0] wins, [1] other results, [4] exp
		public List<ForceResult> result;	// indexed by GameData.chapter

		public ForceData()
		{
			resource = HDDataSetDef.SetInitialize<ResourceData>( Enum.GetValues( typeof( RESOURCE ) ).Length );
			resultNow = new List<int>( new int[5] );
			result = HDDataSetDef.SetInitialize<ForceResult>( 10 );	// one per chapter
		}
	}
}
