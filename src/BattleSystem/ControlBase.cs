/*
 * Base for screen controls run as modals: CoreModalControl calls OnOpen when it makes one active
 * and OnClose when it returns from it. Subclasses share an input-lock flag that the three lock
 * methods set and clear, a show flag and a dialog control, and read user data through the
 * GameDatas singleton.
 */
using DataSet;
using CoreSystem;
using UnityEngine;

namespace BattleSystem
{
	public abstract class ControlBase : MonoBehaviour
	{
		public bool isShow;
		public bool inputLock;
		public DialogControl dialogcontrol = new DialogControl();

		public UserData _userData { get { return GameDatas.Instance.userData; } }

		public abstract void ResetControlComponents();
		public abstract void SetControlComponents();
		public abstract void OnOpen();
		public abstract void OnClose();
		public abstract void OnKeyUpdate();
		public abstract void OnRightClick();
		public abstract void OnClick();
		public abstract void OnAddModal();

		public void EndModelEvent()
		{
			Debug.Log( "EndModelEvent " + gameObject.name );
		}
		public void OnlockInput()
		{
			inputLock = true;
			Debug.Log( "InputLock " + gameObject.name );
		}
		public void OnUnlockInput()
		{
			inputLock = false;
			Debug.Log( "InputUnlock " + gameObject.name );
		}
		public void OnUnlockInputFirst()
		{
			inputLock = false;
			Debug.Log( "InputUnlock(first) " + gameObject.name );
		}
	}
}
