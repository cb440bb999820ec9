/*
 * A unit's display fields encoded as one space-separated key=value line. Encode writes powered and
 * unit side by side, joins the lists with "/" and turns the flags into 1 or 0; the constructor
 * makes empty lists so Encode works unset.
 */
using System.Collections.Generic;

namespace BattleSystem
{
	public class MakeCode
	{
		public int powered;	// 0 player, 1 enemy
		public int unit;
		public string file;
		public string rank;
		public string image;
		public string name;
		public List<int> status;
		public int job;
		public List<string> divine;
		public bool leader;
		public bool target;
		public int surprise;

		public MakeCode()
		{
			status = new List<int>();
			divine = new List<string>();
		}

		public string Encode()
		{
			return "file=" + file + " unit=" + powered + unit + " rank=" + rank + " image=" + image + " name=" + name
				+ " status=" + string.Join( "/", status ) + " job=" + job + " divine=" + string.Join( "/", divine )
				+ " leader=" + (leader ? 1 : 0) + " target=" + (target ? 1 : 0) + " surprise=" + surprise;
		}
	}
}
