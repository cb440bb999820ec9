using UnityEngine;

namespace BattleSystem
{
	public class BattleUiHandler : MonoBehaviour
	{
		public int commandMode;	// HDDataSetDef.ENUMMODE1
		public int target;
		public bool interactive;

		// Shows the player's and the enemy's current targets; the shown target is the player's choice.
		public void ViewTarget( int p2e, int e2p )
		{
			target = p2e;
			Debug.Log( "ViewTarget player->" + p2e + " enemy->" + e2p );
		}
		public void ButtonInteractive( bool interactive )
		{
			this.interactive = interactive;
			Debug.Log( "ButtonInteractive " + interactive );
		}
	}
}
