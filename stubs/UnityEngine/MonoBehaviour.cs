// Stand-in for the Unity engine: MonoBehaviour, and the frame step that the engine runs and a host program calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		private readonly List<Coroutine> coroutines = new List<Coroutine>();
		private bool started;

		/// <summary>Runs the routine up to its first yield now, then one step a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			if (routine.MoveNext()) {
				coroutines.Add(coroutine);
			}
			return coroutine;
		}

		private void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (info != null) {
				info.Invoke(this, null);
			}
		}

		/// <summary>
		/// One frame, as the engine runs it: Start once, then Update, on each component of an active
		/// GameObject, then one step of each running coroutine (a yield waits one frame).
		/// </summary>
		public static void Step()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in GameObject.all.ToArray()) {
				if (!gameObject.activeSelf) {
					continue;
				}
				foreach (Component component in gameObject.components) {
					if (component is MonoBehaviour behaviour) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.Call("Update");
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray()) {
					if (!coroutine.routine.MoveNext()) {
						behaviour.coroutines.Remove(coroutine);
					}
				}
			}
		}
	}
}
