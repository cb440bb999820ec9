namespace CoreSystem
{
	public static class InformationCutinControl
	{
		public static void QueueInfo( string csv, string title, string cut ) { throw new System.NotImplementedException(); }
	}
}
