using System.Reflection;
using DataSet;

namespace ConstroPhase
{
	public class coreEventClassBase
	{
		public UserData _userData { get { return GameDatas.Instance.userData; } }

		public virtual int callFunction( string name, object[] arg, object[] option )
		{
			return	execFunction( name, option );
		}
		// Runs this screen's public method of that name with option as its arguments
		public int execFunction( string name, object[] option )
		{
			return	(int)GetType().GetMethod( name, BindingFlags.Public | BindingFlags.Instance ).Invoke( this, option );
		}
	}
}
