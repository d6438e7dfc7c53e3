// Stands in for the Unity engine: a scene load makes the scene's objects anew from the scene file.
// Here the objects stay the same: Keep records an object tree as the scene file has it, and MakeAnew
// ends its scripts (OnDisable, OnDestroy), destroys what was added to it since, puts every kept object
// and component back as recorded, and runs Awake and OnEnable again (Start at the next frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal sealed class KeptObject
		{
			public GameObject m_Object;
			public string m_Name;
			public bool m_Active;
			public Component[] m_Components;
			public object[][] m_Fields;
		}

		internal static readonly Dictionary<object, List<KeptObject>> s_Kept = new Dictionary<object, List<KeptObject>>(ReferenceEqualityComparer.Instance);
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Records the tree under root as it is now, for MakeAnew.</summary>
		public static void Keep(GameObject root)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeptObject> kept = new List<KeptObject>();
			foreach (GameObject go in Tree(root))
			{
				Component[] components = go.m_Components.ToArray();
				kept.Add(new KeptObject
				{
					m_Object = go, m_Name = go.name, m_Active = go.m_ActiveSelf, m_Components = components,
					m_Fields = Array.ConvertAll(components, c => Array.ConvertAll(StateFields(c.GetType()), f => Copy(f.GetValue(c), map))),
				});
			}
			s_Kept[root] = kept;
		}

		/// <summary>Makes the tree under root anew, as the scene kept by Keep holds it.</summary>
		public static void MakeAnew(GameObject root)
		{
			List<KeptObject> kept = s_Kept[root];
			var keptSet = new HashSet<object>(ReferenceEqualityComparer.Instance);
			foreach (KeptObject k in kept)
			{
				keptSet.Add(k.m_Object);
				keptSet.UnionWith(k.m_Components);
			}
			foreach (GameObject go in Tree(root))
			{
				if (!keptSet.Contains(go)) { DestroyNow(go); continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!keptSet.Contains(c)) DestroyNow(c);
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (KeptObject k in kept)
			{
				GameObject go = k.m_Object;
				if (go.m_Destroyed)
				{
					go.m_Destroyed = false;
					s_Objects.Add(go);
				}
				go.name = k.m_Name;
				go.m_ActiveSelf = k.m_Active;
				go.m_Components.Clear();
				go.m_Components.AddRange(k.m_Components);
				for (int i = 0; i < k.m_Components.Length; i++)
				{
					Component c = k.m_Components[i];
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed) EndScript(mb);
					else if (c.m_Destroyed && mb != null) s_Behaviours.Add(mb);
					c.m_Destroyed = c.m_DestroyPending = false;
					if (mb != null) mb.m_Live = mb.m_Awoken = mb.m_Started = false;
					FieldInfo[] fields = StateFields(c.GetType());
					for (int f = 0; f < fields.Length; f++) fields[f].SetValue(c, Copy(k.m_Fields[i][f], map));
				}
			}
			Sync(root);
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.m_Children) list.Add(child.m_GameObject);
			return list;
		}

		/// <summary>The fields of a component's state: all but the engine's own bookkeeping.</summary>
		static FieldInfo[] StateFields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				if (t != typeof(MonoBehaviour)) list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return list.ToArray();
		}

		/// <summary>A deep copy that keeps engine objects, strings, delegates and the System types that are not collections.</summary>
		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is Object || v is string || v is Delegate) return v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine" || (t.Namespace ?? "").StartsWith("System") && !(v is IEnumerable)) return v;
			object copy;
			if (map.TryGetValue(v, out copy)) return copy;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				map[v] = c;
				if (!t.GetElementType().IsPrimitive)
					for (int i = 0; i < c.Length; i++) c.SetValue(Copy(a.GetValue(i), map), i);
				return c;
			}
			copy = s_MemberwiseClone.Invoke(v, null);
			map[v] = copy;
			for (Type b = t; b != null; b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}
	}
}
