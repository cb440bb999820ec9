using System;
using System.IO;

namespace Host
{
	public static class ResearchHost
	{
		public static int Run(TextReader input)
		{
			throw new NotImplementedException();
		}
	}
}
