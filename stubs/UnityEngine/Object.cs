// Stand-in for UnityEngine.Object (Unity engine): name, identity, Destroy at frame end (a destroyed object
// equals null), Instantiate that clones a GameObject hierarchy with references inside it pointing at the clone.
// A clone gets what Unity would serialize: the public fields of project scripts and every field of the stand-ins,
// with arrays, lists and [Serializable] classes copied, not shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Frames.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj) Frames.Guard(() => Frames.DestroyNow(obj));
		}

		public static Object[] FindObjectsOfType(Type type) { return FindAll(type, false); }

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original)
		{
			Transform t = original is GameObject ? ((GameObject)original).transform : original is Component ? ((Component)original).transform : null;
			if (t == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component wanted = original as Component;
			if (wanted == null && !(original is GameObject)) return Instantiate(original);
			GameObject source = wanted != null ? wanted.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			root.SetActive(source.activeSelf);
			return wanted == null ? root : (Object)map[wanted];
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(original.name);
			go.activeSelf = false;
			go.liveActive = false;
			go.layer = original.layer;
			go.tag = original.tag;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) go.transform.Attach(parent);
			go.transform.SetLocal(original.transform.localPosition, original.transform.localRotation, original.transform.localScale);
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
			if (parent != null) go.activeSelf = original.activeSelf;
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = type; t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Private fields of project scripts are skipped even when marked
					// [SerializeField], which Unity would copy into the clone.
					if (!f.IsPublic && t.Assembly != stubs) continue;
					object value;
					if (CloneValue(f.GetValue(from), map, out value)) f.SetValue(to, value);
				}
			}
		}

		static bool CloneValue(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			// A null field stays null in the clone, while Unity's serializer gives a null field of
			// a [Serializable] class type a new instance.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object known;
			if (map.TryGetValue(v, out known)) { result = known; return true; }
			if (v is Object) return true;
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					CloneValue(a.GetValue(i), map, out e);
					copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					CloneValue(item, map, out e);
					copy.Add(e);
				}
				result = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				// Registering the copy makes two fields that shared one instance share one copy,
				// while Unity's default serialization gives each field its own copy unless
				// [SerializeReference] is used.
				map[v] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object e;
						if (CloneValue(f.GetValue(v), map, out e)) f.SetValue(copy, e);
					}
				}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
