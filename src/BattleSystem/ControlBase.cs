using DataSet;
using CoreSystem;
using UnityEngine;

namespace BattleSystem
{
	public abstract class ControlBase : MonoBehaviour
	{
		public bool isShow;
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

		public void EndModelEvent() { throw new System.NotImplementedException(); }
		public void OnlockInput() { throw new System.NotImplementedException(); }
		public void OnUnlockInput() { throw new System.NotImplementedException(); }
		public void OnUnlockInputFirst() { throw new System.NotImplementedException(); }
	}
}
