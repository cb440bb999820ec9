/*
 * Tracks one active modal: activeModal stores it and calls its ControlBase.OnOpen, while
 * restorModalEvent clears it, calls OnClose when one was set, and then runs onEnd even with no
 * modal.
 */
using System;
using BattleSystem;
using PhaseManager;
using UnityEngine;

namespace CoreSystem
{
	public class CoreModalControl : Singleton<CoreModalControl>
	{
		public GameObject avtiveGameObject;

		// The modal system returns from the active modal (closing it), then runs onEnd.
		public void restorModalEvent( Action onEnd )
		{
			GameObject modal = avtiveGameObject;
			avtiveGameObject = null;
			if ( modal != null ) {
				Debug.Log( "CloseModal " + modal.name );
				modal.GetComponent<ControlBase>().OnClose();
			}
			onEnd();
		}
		public void activeModal( GameObject modal )
		{
			avtiveGameObject = modal;
			Debug.Log( "ActiveModal " + modal.name );
			modal.GetComponent<ControlBase>().OnOpen();
		}
	}
}
