using System;
using System.IO;

namespace Host
{
	public static class BattleHost
	{
		public static int Run(TextReader input, bool auto)
		{
			throw new NotImplementedException();
		}
	}
}
