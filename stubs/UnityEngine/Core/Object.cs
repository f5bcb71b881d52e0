// Stand-in for the Unity engine: UnityEngine.Object (identity, "destroyed equals null", Instantiate,
// Destroy, DontDestroyOnLoad, FindObjectOfType(s)) and the cloner behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		[NonSerialized] internal int m_InstanceID = ++s_nextId;
		[NonSerialized] internal bool m_Destroyed;
		internal string m_Name = "";

		public string name
		{
			get { return this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Here a child marks its root as kept across loads; Unity's DontDestroyOnLoad works
			// only on root objects and logs a warning when given a child.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			}
			return list.ToArray();
		}
	}

	/// Copies a hierarchy (or a single asset) like Instantiate: every field except [NonSerialized] ones;
	/// Unity objects inside the copied hierarchy are remapped to their copies, others are kept;
	/// arrays, List<T> and [Serializable] plain classes are deep-copied; delegates bound to copied
	/// objects are rebound to the copies. Other objects (not serialized by Unity) keep the new instance's value.
	internal static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Engine.suspend++;
			GameObject root;
			try
			{
				root = CloneTree(srcGo, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Object) CopyFields(pair.Key, pair.Value, map);
				root.m_Name = srcGo.m_Name + "(Clone)";
			}
			finally { Engine.suspend--; }
			Engine.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.m_Name, src.transform.GetType());
			map[src] = go;
			map[src.transform] = go.transform;
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				var c = src.m_Components[i];
				if (c.m_Destroyed) continue;
				map[c] = go.AddComponentRaw(c.GetType());
			}
			if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			foreach (var child in src.transform.m_Children.ToArray())
				if (!child.m_Destroyed) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>
		/// Takes every instance field not marked [NonSerialized] or readonly, private ones
		/// included. Unity's Instantiate copies only the fields its serializer keeps (public or
		/// [SerializeField]) and no delegates, so a clone here can carry more state than a Unity
		/// clone.
		/// </summary>
		static FieldInfo[] Fields(Type type)
		{
			if (s_fields.TryGetValue(type, out var f)) return f;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => !x.IsNotSerialized && !x.IsInitOnly));
			return s_fields[type] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType()))
			{
				var v = CopyValue(f.GetValue(src), map);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var m)) return m;
			var t = v.GetType();
			if (v is Object || t.IsValueType || v is string || v is Type) return v;
			if (v is Delegate d)
			{
				Delegate r = null;
				foreach (var x in d.GetInvocationList())
					r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var nt)
						? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
				return r;
			}
			if (t.IsArray)
			{
				var a = (Array)v;
				var c = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = c;
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); c.SetValue(e == Skip ? null : e, i); }
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)v;
				var c = (IList)Activator.CreateInstance(t, l.Count);
				map[v] = c;
				foreach (var x in l) { var e = CopyValue(x, map); c.Add(e == Skip ? null : e); }
				return c;
			}
			if (!t.IsSerializable || t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System")) return Skip;
			var o = New(t);
			map[v] = o;
			CopyFields(v, o, map);
			return o;
		}
	}
}
