using System;

namespace DataSet
{
	// A line of the talk a division's script number names; timing 0 before the battle, 1 after a win, 2 after a loss.
	[Serializable]
	public class ScriptDataSet
	{
		public int script;
		public int timing;
		public int side;
		public string name;
		public string image;
		public string lines;
	}
}
