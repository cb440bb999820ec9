using System.Collections.Generic;

namespace DataSet
{
	public class ItemDrop
	{
		public string GetDrop( DivisionData player, DivisionData enemy ) { throw new System.NotImplementedException(); }
		public IEnumerable<string> GetKeyDrop() { throw new System.NotImplementedException(); }
	}
}
