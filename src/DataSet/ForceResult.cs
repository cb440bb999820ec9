using System;

namespace DataSet
{
	[Serializable]
	public class ForceResult
	{
		public int score;
	}
}
