using System;
using System.Collections.Generic;

namespace DataSet
{
	[Serializable]
	public class DivisionDataControl
	{
		public List<DivisionData> player = new List<DivisionData>();
		public List<DivisionData> enemy = new List<DivisionData>();

		public void CreateEnemyUnits( List<DivisionData> divisions, List<UnitData> units )
		{
			List<UnitDataSet> defs = GameDatas.Instance.userData.UnitDataSet;
			// Units made earlier for these divisions are dropped, so Set(DivisionDataSet) finds the new ones.
			units.RemoveAll( ud => divisions.Exists( d => d.index == ud.division ) );
			foreach( DivisionData div in divisions ) {
				for( int i = 0; i < HDDataSetDef.DIVISIONDATA_DIVS; i++ ) {
					DivisionUnitSet dus = div.enemyDivision.divs[i];
					UnitDataSet uds = defs.Find( d => d.id == dus.id );
					if( uds == null ) {
						div.divs[i] = HDDataSetDef.NONINDEX;
						continue;
					}
					UnitData u = new UnitData();
					u.index = units.Count;
					u.UpdateSet( uds );
					if( !string.IsNullOrEmpty( dus.name ) ) {
						u.unique = dus.name;
					}
					u.level = dus.level;
					for( int k = 0; k < dus.items.Length; k++ ) {
						if( dus.items[k] > HDDataSetDef.NONINDEX ) {
							u.SetEquip( k, dus.items[k] );
						}
					}
					u.SetBaseSkill( uds, 1 );
					u.hp.Full();
					u.division = div.index;
					u.location = i;
					units.Add( u );
					div.divs[i] = u.index;
				}
				if( div.CheckUnit() > 0 ) {
					div.SetLeaderSkill();
				}
			}
		}
	}
}
