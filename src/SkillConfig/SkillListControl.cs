using System;
using System.Collections.Generic;
using DataSet;

namespace SkillConfig
{
	// The game's skill table: every skill id the game knows, with its name, timing and attribute
	[Serializable]
	public class SkillListControl
	{
		[NonSerialized]
		private List<SkillBase> _skills;

		// Read from the SkillBase sheet on first use (also after a save is read back)
		public List<SkillBase> skills { get { return _skills ?? (_skills = BinaryLoad.ReadDataSet<SkillBase>()); } }
	}
}
