using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem
{
	public static class InformationCutinControl
	{
		public static List<string[]> queue = new List<string[]>();	// csv, title, cut of each notice waiting to be shown

		public static void QueueInfo( string csv, string title, string cut )
		{
			queue.Add( new string[] { csv, title, cut } );
			Debug.Log( "InformationCutinControl.QueueInfo " + cut + ": " + csv );
		}
	}
}
