// The host program: it does the engine's part (and that of the game's earlier screens) for one screen of the game.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string mode = args.Length > 0 ? args[0] : string.Empty;
			switch (mode) {
			case "research":
				return ResearchHost.Run(Console.In);
			case "battle":
				return BattleHost.Run(Console.In, args.Length > 1 && args[1] == "auto");
			default:
				Console.Error.WriteLine("usage: Host research | battle [auto]  (commands on standard input)");
				return 2;
			}
		}
	}
}
