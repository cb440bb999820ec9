namespace PhaseManager
{
	// The one instance of a game-wide manager or state holder, made on first use.
	public abstract class Singleton<T> where T : class, new()
	{
		private static T _instance;

		public static T Instance
		{
			get { return _instance ?? (_instance = new T()); }
		}
	}
}
