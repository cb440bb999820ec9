using DataSet;

namespace ConstroPhase
{
	public class coreEventClassBase
	{
		public UserData _userData { get { return GameDatas.Instance.userData; } }

		public virtual int callFunction( string name, object[] arg, object[] option ) { throw new System.NotImplementedException(); }
		public int execFunction( string name, object[] option ) { throw new System.NotImplementedException(); }
	}
}
