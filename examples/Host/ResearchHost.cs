/*
 * Reads command ids one per line from the given reader and answers each on standard output. Blank
 * lines are skipped, and a line that is not an integer, or whose id GetConditions rejects, is
 * refused. Ids 1 and 2 take the set's next unit before calling OnOpenUnit through callFunction,
 * then report the return value, that unit (or none left when it is null) and the set's level.
 */
using System;
using System.IO;
using Conditions;
using DataSet;

namespace Host
{
	// The research-matrix screen: command ids on standard input, one a line.
	public static class ResearchHost
	{
		public static int Run(TextReader input)
		{
			ResearchMatrixConditions conditions = new ResearchMatrixConditions();
			ResearchMatrixFunctions functions = new ResearchMatrixFunctions();
			ResearchMatrixSet set = new ResearchMatrixSet();
			string line;
			while ((line = input.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0) continue;
				int id;
				if (!int.TryParse(line, out id) || !conditions.GetConditions(id)) {
					Console.WriteLine("command " + line + ": refused");
				} else if (id == 1 || id == 2) {
					UnitData unit = set.GetUnit();
					int ret = functions.callFunction("OnOpenUnit", new object[] { set }, null);
					string opened = unit == null ? "none left" : string.Format("opened {0} (barrack {1}, isResearch {2})", unit.unique, unit.barrack, unit.isResearch);
					Console.WriteLine("command {0}: OnOpenUnit returned {1}, {2}, level {3}", id, ret, opened, set.level);
				} else {
					Console.WriteLine("command " + id + ": enabled");
				}
			}
			return 0;
		}
	}
}
