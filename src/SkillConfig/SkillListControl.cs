using System;

namespace SkillConfig
{
	[Serializable]
	public class SkillListControl
	{
	}
}
