using System;

namespace CoreSystem
{
	public class DialogControl
	{
		public enum Mode
		{
			YesNo,
		}

		public void QueueDialog( string message, Action<bool> callback, Mode mode ) { throw new System.NotImplementedException(); }
	}
}
