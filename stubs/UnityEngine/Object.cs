// Stands in for the Unity engine: the base Object (destroyed = null), ScriptableObject, Instantiate and
// Destroy, and the attributes the scripts put on their classes and fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		static int s_NextId = 1;
		string m_Name = "";
		int m_InstanceId = s_NextId++;
		internal bool m_Destroyed;
		internal bool m_DestroyPending;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_InstanceId; }

		/// <summary>True for a live object; false for null or a destroyed one.</summary>
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ------------------------------------------------------------------ destroy

		/// <summary>Destroys the object at the end of the frame; null and destroyed objects are ignored.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.m_DestroyPending) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			obj.m_DestroyPending = true;
			Engine.s_PendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed too, unlike Unity, which
		/// refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		/// <summary>Active GameObjects and the components on active GameObjects, of the given type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		// ------------------------------------------------------------------ instantiate

		public static Object Instantiate(Object original) { return Clone(original, null, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, default(Vector3), default(Quaternion)); }

		static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
			if (srcGo == null)
			{
				// An asset (ScriptableObject, texture, ...): a new instance with the same serialized fields.
				Object copy = (Object)CreateObject(original.GetType());
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
				{
					Engine.CallMessage(copy, "Awake");
					Engine.CallMessage(copy, "OnEnable");
				}
				return copy;
			}

			// Create the copies of every object and component first, then copy the fields so that
			// references inside the copied hierarchy point at the copy.
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneHierarchy(srcGo, map, pairs);
			root.name = srcGo.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);

			Transform rt = root.transform;
			if (parent != null) rt.SetParentNoSync(parent, false);
			if (placed) { rt.position = position; rt.rotation = rotation; }
			foreach (var p in pairs)
				if (p.Value is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
			Engine.Sync(root);
			return srcComp != null ? (Object)map[srcComp] : root;
		}

		static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)CreateObject(c.GetType());
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
			{
				if (child.gameObject.m_Destroyed) continue;
				GameObject cc = CloneHierarchy(child.gameObject, map, pairs);
				cc.transform.SetParentNoSync(dst.transform, false);
			}
			return dst;
		}

		internal static object CreateObject(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_SerializedFields.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!IsSerializableType(f.FieldType, true)) continue;
					list.Add(f);
				}
			result = list.ToArray();
			s_SerializedFields[type] = result;
			return result;
		}

		static bool IsSerializableType(Type t, bool allowContainer)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
			if (t.IsArray) return allowContainer && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowContainer && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				object n;
				return map.TryGetValue(o, out n) ? n : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return c;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(t);
				foreach (object e in list) c.Add(CopyValue(e, map, depth));
				return c;
			}
			if (t.Namespace == "UnityEngine" && t.IsValueType) return v;
			// Plain serializable classes are copied only seven levels deep here, and anything
			// deeper is shared with the original; Unity's serializer goes down ten levels.
			if (depth >= 7 || !IsSerializableType(t, false)) return v;
			object copy = t.IsValueType ? v : CreateObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)CreateObject(type);
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}
	}

	// ------------------------------------------------------------------ attributes

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}
	/// <summary>AddComponent adds the required components first when they are missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	/// <summary>
	/// min and max are dropped here, so nothing can read the range back, unlike Unity's
	/// RangeAttribute, which keeps them as public fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	/// <summary>
	/// The text is dropped here, unlike Unity's TooltipAttribute, which keeps it in a public field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
