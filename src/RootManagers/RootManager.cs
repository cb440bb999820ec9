using UnityEngine;

namespace RootManagers
{
	public static class RootManager
	{
		public static int rootCount;	// times the game went back to its root node

		public static void GoRootNode()
		{
			rootCount++;
			Debug.Log( "GoRootNode" );
		}
	}
}
