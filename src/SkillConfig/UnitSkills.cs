using System.Collections.Generic;
using DataSet;

namespace SkillConfig
{
	public class UnitSkills
	{
		public SkillList skills = new SkillList();
		internal int dominion;

		public SkillBase AddSkillsId( string id, int[] args )
		{
			SkillBase def = GameDatas.Instance.userData.skillList.skills.Find( s => s.id == id );
			if ( def == null )
			{
				return null;
			}
			SkillBase sb = (SkillBase)def.Clone();
			skills.list.Add( sb );
			return sb;
		}
		// Only the skills of that id that unit unitIndex of side dominion granted
		public void Del( string id, int unitIndex, int dominion )
		{
			skills.list.RemoveAll( s => s.id == id && s.unitIndex == unitIndex && s.dominion == dominion );
		}

		// The entries of a definition or item list (slot NONINDEX = the definition); timing and attribute come from the table
		internal void Add( List<SkillData> list, int slot )
		{
			foreach ( SkillData sd in list )
			{
				if ( sd.id == HDDataSetDef.NULL )
				{
					continue;
				}
				SkillBase def = GameDatas.Instance.userData.skillList.skills.Find( s => s.id == sd.id ) ?? new SkillBase();
				skills.list.Add( new SkillBase { id = sd.id, name = sd.name, power = sd.power, timing = def.timing, attribute = def.attribute, dominion = dominion, slot = slot } );
			}
		}
	}
}
