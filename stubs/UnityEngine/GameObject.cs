// Stand-in for UnityEngine.GameObject (Unity engine): name, layer, tag, active flags, components, and Unity
// messages by reflection. Activating an object runs Awake/OnEnable of its components and of its children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool liveActive = true;
		bool selfActive = true;
		readonly Transform trans;

		/// <summary>
		/// Any int is accepted here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, unlike Unity, which throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			all.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return selfActive; } internal set { selfActive = value; } }

		public bool activeInHierarchy
		{
			get { return selfActive && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// On a destroyed object this returns silently, unlike Unity, which throws a
			// MissingReferenceException.
			if (destroyed || selfActive == value) return;
			selfActive = value;
			Frames.Guard(Refresh);
		}

		internal void Refresh()
		{
			bool now = activeInHierarchy;
			if (now == liveActive) return;
			liveActive = now;
			foreach (Component c in components.ToArray())
			{
				if (liveActive != now) return;
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.destroyed) continue;
				if (now) m.Activate();
				else m.Deactivate();
			}
			foreach (Transform child in trans.children.ToArray())
			{
				if (liveActive != now) return;
				child.gameObject.Refresh();
			}
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Frames.behaviours.Add((MonoBehaviour)c);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && liveActive) Frames.Guard(m.Activate);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			foreach (Component c in go.components) if (c is T) found.Add((T)c);
			foreach (Transform child in go.trans.children)
				if (includeInactive || child.gameObject.activeSelf) Collect(child.gameObject, includeInactive, found);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Frames.Guard(() =>
			{
				if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
					Debug.LogError("SendMessage " + methodName + " has no receiver!");
			});
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Frames.Guard(() =>
			{
				if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
					Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			});
		}

		bool Broadcast(string methodName, object parameter)
		{
			bool received = Deliver(methodName, parameter);
			foreach (Transform child in trans.children.ToArray()) received |= child.gameObject.Broadcast(methodName, parameter);
			return received;
		}

		bool Deliver(string methodName, object value)
		{
			if (!liveActive) return false;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				if (Frames.Call(c, methodName, value, true)) received = true;
			}
			return received;
		}
	}
}
