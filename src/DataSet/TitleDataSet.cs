using System;

namespace DataSet
{
	[Serializable]
	public class TitleDataSet
	{
	}
}
