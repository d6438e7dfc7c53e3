// Stands in for the Unity engine: the frame loop the host drives (Engine), the script callbacks found by
// reflection, SendMessage, coroutines and their yield instructions, Time, and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host-facing driver. Order within a Frame: Start (for scripts not yet started), FixedUpdate,
	/// coroutines waiting for WaitForFixedUpdate, Update, coroutines (null, WaitForSeconds, WWW), LateUpdate,
	/// OnGUI, coroutines waiting for WaitForEndOfFrame, then the objects destroyed during the frame.
	/// </summary>
	public static partial class Engine
	{
		/// <summary>The fixed frame step, in unscaled seconds.</summary>
		public const float Step = 1f / 60f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		/// <summary>Exceptions thrown by scripts during callbacks (logged, as Unity does, and kept here until Reset).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Every live GameObject, active or not, in creation order.</summary>
		public static GameObject[] AllObjects { get { return s_Objects.ToArray(); } }

		/// <summary>Empties the scene, sets time back to 0, clears input and host settings, reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			foreach (Coroutine co in s_Coroutines) co.m_Done = true;
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Kept.Clear();
			Exceptions.Clear();
			Time.HostReset();
			Random.InitState(0);
			Input.HostReset();
			GUI.HostReset();
			Resources.HostReset();
			Application.HostReset();
			LightmapSettings.lightmaps = new LightmapData[0];
			LightmapSettings.lightProbes = null;
			PlayerPrefs.Load();
		}

		/// <summary>Runs one frame of the fixed step (1/60 s, game time scaled by Time.timeScale).</summary>
		public static void Frame()
		{
			Time.BeginFrame(Step);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, whatever the time scale. In Unity it
			// runs zero or more times per frame, once for each fixed step of Time.fixedDeltaTime
			// that game time has advanced.
			Phase("FixedUpdate");
			Resume(Coroutine.Wait.FixedUpdate);
			Phase("Update");
			Resume(Coroutine.Wait.Frame);
			Phase("LateUpdate");
			GUI.BeginFrame();
			Phase("OnGUI");
			GUI.EndFrame();
			Resume(Coroutine.Wait.EndOfFrame);
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		/// <summary>Runs frames until that many unscaled seconds have passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Step - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>OnApplicationPause(paused) to every active, enabled script.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live && !mb.m_Destroyed) CallMessage(mb, "OnApplicationPause", paused);
		}

		/// <summary>OnApplicationQuit to every active, enabled script, then PlayerPrefs are written, then
		/// every object is destroyed (OnDisable, OnDestroy).</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live && !mb.m_Destroyed) CallMessage(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null) DestroyNow(go);
		}

		// ------------------------------------------------------------------ callbacks

		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (!mb.m_Live || mb.m_Started || mb.m_Destroyed) continue;
					mb.m_Started = true;
					any = true;
					if (CallMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
				}
				if (!any) break;
			}
		}

		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Live || !mb.m_Started || mb.m_Destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 0);
				if (m != null) Invoke(m, mb, null);
			}
		}

		/// <summary>Brings the scripts of this object and its children in line with their activation:
		/// Awake on first activation, then OnEnable; OnDisable (and coroutines stopped) when deactivated.</summary>
		internal static void Sync(GameObject go)
		{
			if (go == null || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb) SyncBehaviour(mb);
			foreach (Transform child in go.transform.m_Children.ToArray())
				Sync(child.m_GameObject);
		}

		internal static void SyncBehaviour(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (mb.m_Destroyed || go == null || go.m_Destroyed) return;
			if (!mb.m_Awoken && go.activeInHierarchy)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
			}
			bool live = mb.m_Awoken && !mb.m_Destroyed && mb.enabled && go.activeInHierarchy;
			if (live && !mb.m_Live)
			{
				mb.m_Live = true;
				CallMessage(mb, "OnEnable");
			}
			else if (!live && mb.m_Live)
			{
				mb.m_Live = false;
				CallMessage(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) mb.StopAllCoroutines();
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject go) DestroyGameObject(go);
			else if (o is Component c)
			{
				if (c is Transform) return;
				DestroyComponent(c);
				if (c.m_GameObject != null) RemoveRef(c.m_GameObject.m_Components, c);
			}
			else o.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyGameObject(child.m_GameObject);
			go.m_Destroyed = true;
			go.transform.m_Destroyed = true;
			Transform parent = go.transform.m_Parent;
			if (parent != null) RemoveRef(parent.m_Children, go.transform);
			RemoveRef(s_Objects, go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				EndScript(mb);
				RemoveRef(s_Behaviours, mb);
			}
			c.m_Destroyed = true;
		}

		/// <summary>A script's end, as its object is destroyed: OnDisable if it is live, its coroutines
		/// stopped, OnDestroy if it has woken.</summary>
		internal static void EndScript(MonoBehaviour mb)
		{
			if (mb.m_Live)
			{
				mb.m_Live = false;
				CallMessage(mb, "OnDisable");
			}
			mb.StopAllCoroutines();
			if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
		}

		/// <summary>Removes by reference (Object.Equals treats every destroyed object as equal).</summary>
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// ------------------------------------------------------------------ reflection

		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The instance methods of that name, private ones included, most derived first, below the engine's base classes.</summary>
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			MethodInfo[] result;
			if (s_Methods.TryGetValue((type, name), out result)) return result;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<MethodInfo> overridden = new HashSet<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || overridden.Contains(m)) continue;
					list.Add(m);
					MethodInfo b = m.GetBaseDefinition();
					if (b != m) overridden.Add(b);
				}
			result = list.ToArray();
			s_Methods[(type, name)] = result;
			return result;
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			foreach (MethodInfo m in FindMethods(type, name))
				if (m.GetParameters().Length == parameters) return m;
			return null;
		}

		/// <summary>Picks the overload for a call with or without an argument and converts the argument:
		/// an int reaches a float parameter; a method without a parameter accepts a call that carries one.</summary>
		static bool Bind(MethodInfo[] methods, object value, bool hasValue, out MethodInfo method, out object[] args)
		{
			if (hasValue)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					object converted;
					if (ps.Length == 1 && Convert(value, ps[0].ParameterType, out converted)) { method = m; args = new[] { converted }; return true; }
				}
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 0) { method = m; args = null; return true; }
			if (!hasValue)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1) { method = m; args = new[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : DefaultOf(ps[0].ParameterType) }; return true; }
				}
			method = null;
			args = null;
			return false;
		}

		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		static bool Convert(object value, Type type, out object converted)
		{
			converted = value;
			if (value == null) { converted = DefaultOf(type); return !type.IsValueType || Nullable.GetUnderlyingType(type) != null; }
			if (type.IsInstanceOfType(value)) return true;
			if (value is IConvertible && value.GetType().IsPrimitive && (type.IsPrimitive || type == typeof(decimal)))
			{
				try { converted = System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture); return true; }
				catch (Exception) { return false; }
			}
			return false;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		/// <summary>Calls a script message (private or public) if the script has one; returns what it returned.</summary>
		internal static object CallMessage(object target, string name, params object[] args)
		{
			MethodInfo m;
			object[] bound;
			bool hasValue = args != null && args.Length > 0;
			if (!Bind(FindMethods(target.GetType(), name), hasValue ? args[0] : null, hasValue, out m, out bound)) return null;
			return Invoke(m, target, bound);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			bool received = Send(go, name, value, hasValue, broadcast);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool Send(GameObject go, string name, object value, bool hasValue, bool recurse)
		{
			bool received = false;
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo[] methods = FindMethods(c.GetType(), name);
				if (methods.Length == 0) continue;
				received = true;
				MethodInfo m;
				object[] args;
				if (Bind(methods, value, hasValue, out m, out args)) Invoke(m, c, args);
				else Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the argument does not match.");
			}
			if (recurse)
				foreach (Transform child in go.transform.m_Children.ToArray())
					received |= Send(child.m_GameObject, name, value, hasValue, true);
			return received;
		}

		// ------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo m;
			object[] args;
			MethodInfo[] methods = Array.FindAll(FindMethods(mb.GetType(), methodName ?? ""), x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
			if (!Bind(methods, value, hasValue, out m, out args))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanRun(mb)) return null;
			IEnumerator routine = Invoke(m, mb, args) as IEnumerator;
			return StartCoroutine(mb, routine, methodName);
		}

		static bool CanRun(MonoBehaviour mb)
		{
			if (mb.m_GameObject != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) return true;
			Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
			return false;
		}

		/// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null || !CanRun(mb)) return null;
			Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine, m_Name = name };
			mb.m_Coroutines.Add(co);
			s_Coroutines.Add(co);
			StepCoroutine(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			s_Coroutines.Remove(co);
			co.m_Owner.m_Coroutines.Remove(co);
		}

		static void StepCoroutine(Coroutine co)
		{
			co.m_LastStep = Time.frameCount;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.m_Done) return;
			if (!more)
			{
				StopCoroutine(co);
				foreach (Coroutine waiter in co.m_Waiters.ToArray())
					if (!waiter.m_Done) StepCoroutine(waiter);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_WaitOn = y;
			if (y is WaitForSeconds ws) { co.m_Wait = Coroutine.Wait.Seconds; co.m_ResumeAt = Time.s_Time + ws.m_Seconds; }
			else if (y is WaitForEndOfFrame) co.m_Wait = Coroutine.Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate) co.m_Wait = Coroutine.Wait.FixedUpdate;
			else if (y is WWW) co.m_Wait = Coroutine.Wait.Www;
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? StartCoroutine(co.m_Owner, (IEnumerator)y, null);
				if (child == null || child.m_Done) co.m_Wait = Coroutine.Wait.Frame;
				else { co.m_Wait = Coroutine.Wait.Coroutine; child.m_Waiters.Add(co); }
			}
			else co.m_Wait = Coroutine.Wait.Frame;
		}

		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				bool fresh = co.m_LastStep == Time.frameCount;
				bool resume;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.Frame: resume = phase == Coroutine.Wait.Frame && !fresh; break;
					case Coroutine.Wait.Seconds: resume = phase == Coroutine.Wait.Frame && !fresh && Time.s_Time + 1e-6 >= co.m_ResumeAt; break;
					case Coroutine.Wait.Www: resume = phase == Coroutine.Wait.Frame && !fresh && ((WWW)co.m_WaitOn).isDone; break;
					case Coroutine.Wait.FixedUpdate: resume = phase == Coroutine.Wait.FixedUpdate && !fresh; break;
					case Coroutine.Wait.EndOfFrame: resume = phase == Coroutine.Wait.EndOfFrame; break;
					default: resume = false; break;
				}
				if (resume) StepCoroutine(co);
			}
		}
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Www }
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Name;
		internal Wait m_Wait;
		internal object m_WaitOn;
		internal double m_ResumeAt;
		internal int m_LastStep;
		internal bool m_Done;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is fixed at true in this stub, and a yielded AsyncOperation resumes after one
		/// frame like any other yielded value. In Unity, isDone stays false until the operation has
		/// finished, and a coroutine that yields it waits until then.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	/// <summary>Game time advances by the fixed step times timeScale each frame; the real time by the fixed step.</summary>
	public static class Time
	{
		internal static double s_Time, s_Unscaled;
		static float s_Delta = Engine.Step, s_UnscaledDelta = Engine.Step, s_TimeScale = 1f;
		static int s_Frame;

		public static float time { get { return (float)s_Time; } }
		/// <summary>
		/// deltaTime is always the fixed step times timeScale in this stub. In Unity it is the
		/// measured duration of the last frame, so it varies from frame to frame.
		/// </summary>
		public static float deltaTime { get { return s_Delta; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		/// <summary>
		/// realtimeSinceStartup advances only by the fixed step of each Frame in this stub. In
		/// Unity it is wall-clock time since startup, which keeps running between frames and when
		/// timeScale is 0.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
		public static int frameCount { get { return s_Frame; } }

		internal static void BeginFrame(float step)
		{
			s_Frame++;
			s_UnscaledDelta = step;
			s_Delta = step * s_TimeScale;
			s_Unscaled += step;
			s_Time += s_Delta;
		}

		internal static void HostReset()
		{
			s_Time = s_Unscaled = 0;
			s_Frame = 0;
			s_TimeScale = 1f;
			s_Delta = s_UnscaledDelta = Engine.Step;
		}
	}
}
