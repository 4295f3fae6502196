using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a new device at the start of the program, with the host's scenes.</summary>
public abstract class GameTest : System.IDisposable
{
	/// <summary>An exception in a script is printed and the frame goes on, as in Unity; here it fails the test.</summary>
	public void Dispose() { Assert.Empty(Engine.Errors); }

	protected GameTest()
	{
		Engine.Reset();
		Engine.Printer = line => { };
		Scenes.Register();
	}

	protected static void Run(params string[] lines) { foreach (string line in lines) Commands.Run(line); }
	protected static GameObject Any(string name) { return Engine.FindAny(name); }
	protected static T Get<T>(string name) where T : Component { return Any(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static string ChildText(string parent, string child) { return GameObject.Find(parent).transform.FindChild(child).GetComponent<UILabel>().text; }
	protected static bool Active(string name) { return Any(name).activeInHierarchy; }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static bool Printed(string text) { return Engine.Output.Any(l => l.Contains(text)); }
	protected static MainController Main { get { return Get<MainController>("GameController"); } }
	protected static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }
	protected static void SetField(object o, string name, object v) { o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, v); }
	protected static float LifeWidth { get { return Get<GUITexture>("LifeBar").pixelInset.width; } }

	/// <summary>A floor of a dungeon, played from the select screen's start button until play begins.</summary>
	protected static void StartFloor(int stage, int floor = 1)
	{
		Run("pref Tutorial 1", "pref Tutorial2 1", "pref PlayerHP 100", "pref Stage " + stage, "pref Floor " + floor, "load Main", "wait 3");
	}

	/// <summary>Turns the player from its start cell (1, 1) toward an open neighbour cell and gives the point d ahead.</summary>
	protected static Vector3 Ahead(float d)
	{
		Vector3 dir = MazeGenerator.Instance.getMazeData()[1, 2] == 0 ? Vector3.forward : Vector3.right;
		Vector3 p = new Vector3(4, 0, 4) + dir * d;
		Run("look Player " + p.x + " 0 " + p.z);
		return p;
	}

	protected static GameObject Spawn(string path, Vector3 p) { return Spawn(path, p.x, p.z); }

	protected static GameObject Spawn(string path, float x, float z)
	{
		return (GameObject)Object.Instantiate(Resources.Load(path), new Vector3(x, 0, z), Quaternion.identity);
	}
}
