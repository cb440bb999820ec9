namespace CoreSystem
{
	public class coreButtonEventData
	{
	}
}
