/*
 * Holds one game's state: the sheets read through BinaryLoad, unit, division, force and skill
 * controls, and 256 int flags.
 */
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
		public List<UnitDataSet> UnitDataSet;
		public List<ItemDataSet> itemDatas;
		public UnitDataControl UnitData = new UnitDataControl();
		public DivisionDataControl Divisions = new DivisionDataControl();
		public ForceData forceData = new ForceData();
		public List<TacticsDataSet> tacticsDatas;
		public int[] Flags = new int[256];
		public SkillListControl skillList = new SkillListControl();
		public DefaultScreenSet defaultScreenSet = new DefaultScreenSet();

		// A new game: the definition sheets, the units the sheet opens (barrack -1 ones wait to be opened), one empty division and the field map.
		public UserData()
		{
			UnitDataSet = BinaryLoad.ReadDataSet<UnitDataSet>();
			itemDatas = BinaryLoad.ReadDataSet<ItemDataSet>();
			tacticsDatas = BinaryLoad.ReadDataSet<TacticsDataSet>();
			foreach ( UnitDataSet uds in UnitDataSet )
			{
				// Rows with open 0 or less get no UnitData here.
				if ( uds.open > 0 )
				{
					UnitData u = new UnitData();
					// The index is read from Count just before Add, so it equals the unit's
					// position in player; for example, the third opened unit gets 2.
					u.index = UnitData.player.Count;
					u.UpdateSet( uds );
					u.barrack = uds.barrack;
					UnitData.player.Add( u );
				}
			}
			// The player side starts with exactly one DivisionData. Tests read it as
			// Divisions.player[0].
			Divisions.player.Add( new DivisionData() );
			fieldMap = new FieldMapSaveSet();
			fieldMap.InitRead();
		}
	}
}
