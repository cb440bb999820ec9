using System;

namespace DataSet
{
	[Serializable]
	public class Effect
	{
		public string id;
		public string target;
		public int power;
		public int attribute;
	}
}
