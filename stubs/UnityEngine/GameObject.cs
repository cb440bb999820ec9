// Stand-in for the Unity engine: a GameObject holds its components and its active state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string name;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity runs Awake on a new MonoBehaviour at once; this stub runs no callback here.
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Coroutine
	{
		internal readonly System.Collections.IEnumerator routine;

		internal Coroutine(System.Collections.IEnumerator routine)
		{
			this.routine = routine;
		}
	}
}
