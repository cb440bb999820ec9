using System;
using UnityEngine;

namespace CoreSystem
{
	public class DialogControl
	{
		public enum Mode
		{
			YesNo,
		}

		private Action<bool> callback;

		public void QueueDialog( string message, Action<bool> callback, Mode mode )
		{
			this.callback = callback;
			Debug.Log( "Dialog(" + mode + ") " + message );
		}

		// The Yes (true) or No (false) button: closes the dialog and gives the answer back.
		public void Answer( bool yes )
		{
			Action<bool> cb = callback;
			if ( cb == null ) {
				return;
			}
			Debug.Log( "Dialog answer " + ( yes ? "Yes" : "No" ) );
			callback = null;
			cb( yes );
		}
	}
}
