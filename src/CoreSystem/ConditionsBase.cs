/*
 * Each subclass says whether a command id may run; ResearchHost refuses ids answered false.
 */
namespace CoreSystem
{
	public abstract class ConditionsBase
	{
		public abstract bool GetConditions( int id );
	}
}
