using PhaseManager;

namespace DataSet
{
	public class GameDatas : Singleton<GameDatas>
	{
		public UserData userData = new UserData();
	}
}
