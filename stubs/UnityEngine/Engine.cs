// Stand-in for the Unity engine's player loop: scene loading (builders registered by the host), the
// Awake / Main / Start / Update / OnGUI lifecycle, coroutines, end-of-frame Destroy and LoadLevel,
// and the printed lines (logs, sounds, URLs, message errors) that the host shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
		internal bool done;
	}

	public static class Engine
	{
		public const float Frame = 1f / 60;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Output = new List<string>(), Errors = new List<string>();
		public static readonly List<string> GuiCalls = new List<string>();
		public static Action<string> Printer = Console.WriteLine;
		public static bool prefabMode;
		internal static double time, levelTime;
		internal static int frameCount;
		internal static string scene = "", pendingLoad;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>>();
		static bool loading;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Print(string line) { Output.Add(line); Printer(line); }

		/// <summary>Back to a new device at the start of the program: no scene, no saved values, time 0.</summary>
		public static void Reset()
		{
			Clear();
			time = 0; frameCount = 0; scene = ""; pendingLoad = null;
			Time.timeScale = 1;
			// Saved values exist only in memory and are wiped here, whereas Unity's PlayerPrefs
			// persist on the device between runs.
			PlayerPrefs.values.Clear();
			TapjoyPlugin.balance = 0;
			Output.Clear(); Errors.Clear(); GuiCalls.Clear();
			Physics.ignored.Clear();
			Input.touches = new Touch[0];
		}

		static void Clear()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); destroys.Clear();
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
			foreach (Component c in go.components) Enlist(c, false);
		}
		internal static void Enlist(Component c, bool wake)
		{
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Collider) colliders.Add((Collider)c);
			if (wake && !loading && c.gameObject.activeInHierarchy && c is MonoBehaviour) Wake(new[] { c.gameObject });
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }
		public static GameObject FindAny(string name) { return objects.FirstOrDefault(g => g.name == name); }
		public static IEnumerable<T> FindAll<T>() where T : Component { return Live().SelectMany(g => g.GetComponents<T>()); }

		/// <summary>Awake, then Main, on each behaviour of these objects that is active and has not woken yet.</summary>
		internal static void Wake(IEnumerable<GameObject> gos)
		{
			if (loading) return;
			List<MonoBehaviour> list = gos.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.awoken).ToList();
			foreach (MonoBehaviour b in list) b.awoken = true;
			foreach (MonoBehaviour b in list) Invoke(b, "Awake");
			foreach (MonoBehaviour b in list) Invoke(b, "Main");
		}

		public static void LoadScene(string name)
		{
			Clear();
			scene = name;
			levelTime = time;
			Print("scene: " + name);
			loading = true;
			try { Scenes[name](); }
			finally { loading = false; }
			Wake(objects.ToList());
		}

		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && (parameters < 0 || x.GetParameters().Length == parameters))
						.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			return m;
		}

		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
		}

		static void Fail(Exception e)
		{
			Errors.Add(e.ToString());
			Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
		}

		static void Invoke(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name, 0);
			if (m == null) return;
			object r = Call(b, m, null);
			if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				bool more;
				try { more = c.stack.Peek().MoveNext(); }
				catch (Exception e) { Fail(e); more = false; c.stack.Clear(); }
				if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
				object y = c.stack.Peek().Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.frame = frameCount + 1;
				c.until = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds - 1e-6 : 0;
				c.waitFor = y as Coroutine;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		/// <summary>One frame: Start where due, Update, coroutines, OnGUI, then the end of the frame.</summary>
		public static void Step()
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.started && Running(b)) { b.started = true; Invoke(b, "Start"); }
			foreach (MonoBehaviour b in behaviours.ToList())
				if (b.started && Running(b)) Invoke(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (c.owner.destroyed || c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (frameCount >= c.frame && time >= c.until && (c.waitFor == null || c.waitFor.done)) Resume(c);
			}
			GuiCalls.Clear();
			// Objects destroyed during this frame still get OnGUI, since destruction waits for
			// EndOfFrame below; Unity destroys them after the update loop, before rendering, and
			// so before OnGUI.
			foreach (MonoBehaviour b in behaviours.ToList())
				if (b.started && Running(b)) Invoke(b, "OnGUI");
			Input.touches = new Touch[0];
			EndOfFrame();
			time += Time.deltaTime;
			frameCount++;
		}

		static bool Running(MonoBehaviour b) { return b.enabled && !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			foreach (var d in destroys.Where(d => d.Value <= time + 1e-6).ToList())
			{
				destroys.Remove(d);
				foreach (Transform t in d.Key.transform.Tree())
				{
					GameObject g = t.gameObject;
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c); if (c is Collider) colliders.Remove((Collider)c); }
				}
				if (d.Key.transform.parent != null) d.Key.transform.parent.children.Remove(d.Key.transform);
			}
			if (pendingLoad != null) { string s = pendingLoad; pendingLoad = null; LoadScene(s); }
		}

		/// <summary>Copies an object tree with its components and field values; references inside the tree point at the copies.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
		{
			var map = new Dictionary<Object, Object>();
			bool mode = prefabMode;
			prefabMode = true;
			GameObject root = Copy(original, null, map);
			prefabMode = mode;
			root.name = original.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (Object o in map.Values.ToList())
				if (o is Component && !(o is Transform)) Remap(o, map);
			if (!prefabMode) foreach (Transform t in root.transform.Tree()) Register(t.gameObject);
			Wake(root.transform.Tree().Select(t => t.gameObject));
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.transform.SetParentLocal(parent); }
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)c.ShallowCopy();
				n.go = g;
				if (n is MonoBehaviour) { ((MonoBehaviour)n).awoken = false; ((MonoBehaviour)n).started = false; }
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(o, mapped);
					else if (v is System.Array)
					{
						System.Array a = (System.Array)((System.Array)v).Clone();
						if (a.Rank == 1)
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out mapped)) a.SetValue(mapped, i);
						f.SetValue(o, a);
					}
				}
		}
	}
}
