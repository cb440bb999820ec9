/*
 * A static menu mode and start id, held without any instance.
 */
namespace CoreSystem
{
	public static class MapControl
	{
		public static int menumode;
		public static int startID;
	}
}
