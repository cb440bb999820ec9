using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class GameData
	{
		[Serializable]
		public class BattleSettingData
		{
			public int[] battling;
			public int battleField;
			public int[] result;
			public int mapBase;

			public BattleSettingData()
			{
				battling = new int[2];
				result = new int[2];
			}
		}

		public int difficulty;
		public int difficulty2;
		public int turn;
		public int chapter;
		public WeekTime weekTime = new WeekTime();
		public List<BattleSettingData> battleSettingData = new List<BattleSettingData>();
		public int battleRound;
		public int roundCount;
		public bool finalView;
		public bool logEnabled;
		public bool debugBattle;
		public bool atheist;
		public bool Day;
		public bool eventBattle;
		public List<string> finalViewList = new List<string>();
		public List<string> finalItemList = new List<string>();
		public List<int> finalRewardList = new List<int>(new int[6]);	// junk, ingot, oil, nuke, damage dealt, damage taken
		public int[] result = new int[2];	// [0] result, [1] retry
		public int[] battling = new int[2];	// [1] enemy division index
		public List<bool> scriptEvents = new List<bool>( new bool[100] );	// indexed by DivisionDataSet.script
	}
}
