// Stand-in for the Unity engine's player loop: lifecycle messages by reflection, coroutines and their
// yield instructions, Invoke, delayed Destroy, scene loading, Time and Application, and EngineHost (what a
// host program uses in place of Unity's player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		internal int m_Frame;
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal Wait m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal object m_On;   // a Coroutine or AsyncOperation waited on

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Root = routine; m_Stack.Push(routine); }

		internal bool Ready(Wait phase)
		{
			if (m_Done) return false;
			if (m_Owner.m_Destroyed || !m_Owner.m_GameObject.activeInHierarchy) { m_Done = true; return false; }
			switch (m_Wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > m_Frame && Time.time >= m_Until;
				case Wait.Fixed: return phase == Wait.Fixed && Time.frameCount > m_Frame;
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				default: return phase == Wait.Frame && (m_On is Coroutine c ? c.m_Done : ((AsyncOperation)m_On).isDone);
			}
		}

		// Runs until the next yield that has to wait (nested IEnumerators run inside this coroutine).
		internal void Step()
		{
			while (!m_Done)
			{
				var top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { m_Done = true; Debug.LogException(e); return; }
				if (!moved) { m_Stack.Pop(); if (m_Stack.Count == 0) m_Done = true; continue; }
				var y = top.Current;
				m_Frame = Time.frameCount;
				m_On = null;
				if (y is IEnumerator e2) { m_Stack.Push(e2); continue; }
				if (y is WaitForSeconds w) { m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; }
				else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
				else if (y is WaitForFixedUpdate) m_Wait = Wait.Fixed;
				else if (y is Coroutine || y is AsyncOperation) { m_Wait = Wait.Other; m_On = y; }
				else m_Wait = Wait.Frame;
				return;
			}
		}
	}

	internal static class Engine
	{
		internal class InvokeEntry { internal MonoBehaviour owner; internal string method; internal float at, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int suspend;   // >0 while a scene is built or a clone is made: Awake/OnEnable wait
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.m_Destroyed && !g.m_IsAsset).ToArray(); }

		static MethodInfo Find(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_methods[(type, name)] = m;
		}

		/// Calls a message method (private or inherited); exceptions are logged, as Unity does. Returns whether it exists.
		internal static bool Call(object mb, string name, object arg = null)
		{
			var m = Find(mb.GetType(), name);
			if (m == null) return false;
			try { Invoke(mb, m, arg); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}
		static object Invoke(object mb, MethodInfo m, object arg)
		{
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// Brings every behaviour under `go` in line with its state: Awake on first activation, then
		/// OnEnable/OnDisable as it becomes live or not; coroutines end when the object goes inactive.
		internal static void Refresh(GameObject go)
		{
			if (suspend > 0 || go == null || go.m_IsAsset) return;
			bool active = go.activeInHierarchy;
			foreach (var c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (active && !mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
				bool live = mb.m_Awoken && mb.enabled && !mb.m_Destroyed && go.activeInHierarchy;
				if (live != mb.m_Live) { mb.m_Live = live; Call(mb, live ? "OnEnable" : "OnDisable"); }
				if (!go.activeInHierarchy) mb.StopAllCoroutines();
			}
			foreach (var t in go.transform.m_Children.ToArray()) Refresh(t.m_GameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform tr) obj = tr.m_GameObject;
			if (obj is GameObject go)
			{
				var all = go.GetComponentsInChildren<MonoBehaviour>(true);
				foreach (var mb in all) if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
				foreach (var mb in all) if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
					if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
					Forget(mb);
				}
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (var c in go.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
			foreach (var t in go.transform.m_Children) MarkDestroyed(t.m_GameObject);
		}

		internal static void MarkAsset(GameObject go)
		{
			go.m_IsAsset = true;
			foreach (var t in go.transform.m_Children) MarkAsset(t.m_GameObject);
		}

		static void Forget(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			invokes.RemoveAll(e => e.owner == mb);
		}

		internal static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (var go in LiveObjects())
				if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
			Application.loadedLevelName = name;
			suspend++;
			try { build(); }
			finally { suspend--; }
			foreach (var go in LiveObjects()) if (go.transform.m_Parent == null) Refresh(go);
		}

		static void CallAll(string name)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, name);
		}

		static void RunCoroutines(Coroutine.Wait phase)
		{
			foreach (var co in coroutines.ToArray()) if (co.Ready(phase)) co.Step();
			coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void Frame()
		{
			Time.BeginFrame();
			foreach (var mb in behaviours.ToArray())
				if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					var m = Find(mb.GetType(), "Start");
					object r = null;
					if (m != null) try { r = Invoke(mb, m, null); } catch (Exception e) { Debug.LogException(e); }
					if (r is IEnumerator e2) mb.StartCoroutine(e2);
				}
			// FixedUpdate is sent once per frame here, however long the frame was; Unity runs it
			// on its fixed timestep, so one Unity frame may send it zero, one or several times.
			CallAll("FixedUpdate");
			RunCoroutines(Coroutine.Wait.Fixed);
			CallAll("Update");
			// After this point Unity sends LateUpdate to live behaviours; this stub never sends
			// LateUpdate.
			RunCoroutines(Coroutine.Wait.Frame);
			foreach (var e in invokes.ToArray())
			{
				if (e.at > Time.time || !invokes.Contains(e)) continue;
				e.at += e.rate;
				if (!e.owner.m_Destroyed) Call(e.owner, e.method);
			}
			foreach (var d in pendingDestroys.ToArray())
				if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
			RunCoroutines(Coroutine.Wait.EndOfFrame);
			foreach (var op in pendingLoads.ToArray())
				if (op.allowSceneActivation && op.m_Frame < Time.frameCount)
				{
					pendingLoads.Remove(op);
					LoadNow(op.m_Scene);
					op.isDone = true;
				}
			behaviours.RemoveAll(b => b.m_Destroyed);
			objects.RemoveAll(g => g.m_Destroyed);
		}

		internal static void Reset()
		{
			foreach (var mb in behaviours.ToArray()) if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy"); // as on quit (static event handlers go)
			foreach (var go in objects) MarkDestroyed(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroys.Clear(); pendingLoads.Clear(); scenes.Clear();
			suspend = 0;
			Resources.Clear();
			PlayerPrefs.Clear();
			Time.Reset();
			Application.Reset();
		}
	}

	public static class EngineHost
	{
		public static string ResourcesPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
		public static void LoadScene(string name) { Engine.LoadNow(name); }
		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			var sw = Stopwatch.StartNew();
			double next = 0;
			while (sw.Elapsed.TotalSeconds < seconds)
			{
				Engine.Frame();
				next += 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
				var wait = Math.Min(next, seconds) - sw.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
		}

		public static void SendPause(bool paused)
		{
			foreach (var mb in Engine.behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) Engine.Call(mb, "OnApplicationPause", paused);
		}

		public static void PointerDown(GameObject go) { Pointer<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(new EventSystems.PointerEventData(null))); }
		public static void PointerUp(GameObject go)
		{
			Pointer<EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(new EventSystems.PointerEventData(null)));
			Pointer<EventSystems.IPointerClickHandler>(go, h => h.OnPointerClick(new EventSystems.PointerEventData(null)));
		}

		// Like Unity's ExecuteHierarchy: the nearest object from `go` upwards that has a live handler gets the event.
		static void Pointer<T>(GameObject go, Action<T> send)
		{
			for (var t = go == null || !go.activeInHierarchy ? null : go.transform; t != null; t = t.m_Parent)
			{
				var hs = t.m_GameObject.m_Components.Where(c => c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
				foreach (var h in hs) try { send((T)(object)h); } catch (Exception e) { Debug.LogException(e); }
				if (hs.Length > 0) return;
			}
		}

		public static IEnumerable<GameObject> AllGameObjects { get { return Engine.LiveObjects(); } }
		public static void Reset() { Engine.Reset(); }
	}

	public static class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static double s_lastFrame;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Counts from when the Time class is initialized, and Time.Reset leaves it running;
		/// Unity's counts from the start of the application.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		internal static void BeginFrame()
		{
			double now = s_clock.Elapsed.TotalSeconds;
			// A frame after a long gap (the app in the background) counts at most 1/3 s, like Unity's maximumDeltaTime.
			unscaledDeltaTime = frameCount == 0 ? 0f : Math.Min((float)(now - s_lastFrame), 1f / 3f);
			s_lastFrame = now;
			deltaTime = unscaledDeltaTime * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			s_lastFrame = s_clock.Elapsed.TotalSeconds;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Both enums hold only a few of Unity's members, each with the number Unity gives it.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, Android = 11 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, High = 4 }

	public static class Application
	{
		/// <summary>
		/// Always true in this stub; Unity returns true only when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return true; } }
		/// <summary>
		/// Settable here and starting as OSXEditor; Unity's is read-only and reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXEditor;
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static string loadedLevelName { get; internal set; } = "";

		/// Loads at the end of the current frame (or of the next frame run, when called outside one).
		public static void LoadLevel(string name) { Engine.pendingLoads.Add(new AsyncOperation { m_Scene = name, m_Frame = -1 }); }
		/// Completes on a following frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { m_Scene = name, m_Frame = Time.frameCount };
			Engine.pendingLoads.Add(op);
			return op;
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.OSXEditor;
			targetFrameRate = -1;
			backgroundLoadingPriority = ThreadPriority.BelowNormal;
			loadedLevelName = "";
		}
	}
}
