using System;
using PhaseManager;
using UnityEngine;

namespace CoreSystem
{
	public class CoreModalControl : Singleton<CoreModalControl>
	{
		public GameObject avtiveGameObject;

		public void restorModalEvent( Action onEnd ) { throw new System.NotImplementedException(); }
		public void activeModal( GameObject modal ) { throw new System.NotImplementedException(); }
	}
}
