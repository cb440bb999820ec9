using System;
using System.Collections.Generic;
using SkillConfig;

namespace DataSet
{
	[Serializable]
	public class UserData
	{
		public GameData gameData = new GameData();
		public FieldMapSaveSet fieldMap;
		public List<UnitDataSet> UnitDataSet = new List<UnitDataSet>();
		public List<ItemDataSet> itemDatas = new List<ItemDataSet>();
		public UnitDataControl UnitData = new UnitDataControl();
		public DivisionDataControl Divisions = new DivisionDataControl();
		public ForceData forceData = new ForceData();
		public List<TacticsDataSet> tacticsDatas = new List<TacticsDataSet>();
		public int[] Flags = new int[256];
		public SkillListControl skillList = new SkillListControl();
		public DefaultScreenSet defaultScreenSet = new DefaultScreenSet();
	}
}
