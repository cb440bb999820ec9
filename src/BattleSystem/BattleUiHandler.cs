using UnityEngine;

namespace BattleSystem
{
	public class BattleUiHandler : MonoBehaviour
	{
		public int commandMode;	// HDDataSetDef.ENUMMODE1
		public int target;

		public void ViewTarget( int p2e, int e2p ) { throw new System.NotImplementedException(); }
		public void ButtonInteractive( bool interactive ) { throw new System.NotImplementedException(); }
	}
}
