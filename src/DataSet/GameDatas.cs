using PhaseManager;

namespace DataSet
{
	public class GameDatas : Singleton<GameDatas>
	{
		private UserData _userData;

		// A new game on first use, unless a game was handed in first
		public UserData userData
		{
			get { return _userData ?? (_userData = new UserData()); }
			set { _userData = value; }
		}
	}
}
