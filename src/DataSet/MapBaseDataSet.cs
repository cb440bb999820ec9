using System;
using System.Collections.Generic;
using System.Linq;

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
		public List<int> link;	// ids of the linked bases, from which the map screen makes its handlers
		public int geograph;
		public List<int> material;
		public int cure;
		public int exp;
		public int admin;
		public int structure;

		public void Set( MissionMapDataSet dat )
		{
			dominion = dat.dominion;
			condition = dat.condition;
			head = dat.head;
			geograph = dat.geograph;
			ResetCrops();
			dat.corps.CopyTo( corps, 0 );
		}
		// Takes back what only the sheet holds; the save keeps dominion, condition, head, geograph and corps.
		public void UpdateSet( MapBaseDataSet dat )
		{
			name = dat.name;
			link = dat.link;
			material = dat.material;
			cure = dat.cure;
			exp = dat.exp;
			admin = dat.admin;
		}
		// The base is drawn with the city object of its terrain.
		public void SetGeograph( List<GeographDataSet> list )
		{
			if ( geograph < list.Count ) structure = list[ geograph ].structure;
		}
		public void ResetCrops()
		{
			for ( int i = 0; i < corps.Length; i++ ) corps[ i ] = HDDataSetDef.NONDIVISION;
		}
		// A full base takes no more divisions.
		public void AddCrops( int divisionIndex )
		{
			int i = Array.IndexOf( corps, HDDataSetDef.NONDIVISION );
			if ( i > -1 ) corps[ i ] = divisionIndex;
		}
		// An enemy base stays the enemy's while a division of theirs is placed on it.
		public bool IsDominionToEnamy()
		{
			return dominion > 1 && GetCorpsCount() > 0;
		}
		public bool IsDominionPlayerToEnamy()
		{
			return dominion > 1 && condition == 0;
		}
		public bool CheckEnemyDeathEventBattle()
		{
			return GetCorpsCount() == 0;
		}
		public int GetCorpsCount()
		{
			return corps.Count( c => c != HDDataSetDef.NONDIVISION );
		}
	}
}
