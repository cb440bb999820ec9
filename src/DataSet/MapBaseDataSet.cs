using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class MapBaseDataSet
	{
		public int id;
		public string name;
		public int dominion;	// 1 = player, >1 = enemy
		public int condition;	// 0 = active
		public int[] corps;	// division indices; -1 = empty
		public bool head;
		[NonSerialized]
		public List<MapBaseDataSet> targets;	// linked at run time, both ways
		public int geograph;
		public List<int> material;
		public int cure;
		public int exp;
		public int admin;
		public int structure;

		public void Set( MissionMapDataSet dat ) { throw new System.NotImplementedException(); }
		public void UpdateSet( MapBaseDataSet dat ) { throw new System.NotImplementedException(); }
		public void SetGeograph( List<GeographDataSet> list ) { throw new System.NotImplementedException(); }
		public void ResetCrops() { throw new System.NotImplementedException(); }
		public void AddCrops( int divisionIndex ) { throw new System.NotImplementedException(); }
		public bool IsDominionToEnamy() { throw new System.NotImplementedException(); }
		public bool IsDominionPlayerToEnamy() { throw new System.NotImplementedException(); }
		public bool CheckEnemyDeathEventBattle() { throw new System.NotImplementedException(); }
		public int GetCorpsCount() { throw new System.NotImplementedException(); }
	}
}
