namespace RootManagers
{
	public static class RootManager
	{
		public static void GoRootNode() { throw new System.NotImplementedException(); }
	}
}
