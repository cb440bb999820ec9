using System.Collections.Generic;

namespace DataSet
{
	// Item strings: kind (0 item, 1 goods), a new-mark digit, the name, and ";count" for goods.
	public class ItemDrop
	{
		private List<string> keys = new List<string>();

		// One of the enemy units' first items drops at random; their second items are the key items.
		public string GetDrop( DivisionData player, DivisionData enemy ) {
			List<ItemDataSet> items = GameDatas.Instance.userData.itemDatas;
			List<string> drops = new List<string>();
			keys = new List<string>();
			foreach ( DivisionUnitSet us in enemy.enemyDivision.divs ) {
				ItemDataSet drop = items.Find(a => a.index == us.items[0]);
				ItemDataSet key = items.Find(a => a.index == us.items[1]);
				if ( drop != null ) {
					drops.Add("00" + drop.name);
				}
				if ( key != null ) {
					keys.Add("01" + key.name);
				}
			}
			return drops.Count > 0 ? drops[UnityEngine.Random.Range(0, drops.Count)] : HDDataSetDef.NULL;
		}

		public IEnumerable<string> GetKeyDrop() {
			return keys;
		}
	}
}
