// Stand-in for the Unity engine's services and plain components: Time, Application, Input, PlayerPrefs,
// Debug, Resources, Screen, GUI, WWW, RenderSettings, textures, materials, audio (printed), Animator,
// Camera, GUITexture, LineRenderer and Rigidbody. Art and sound are named blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.Frame * timeScale; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine.time; } }
		public static float fixedTime { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelTime); } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.scene; } }
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public struct Touch { public Vector2 position; }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		/// <summary>
		/// This is true on every frame while any touch is set, and only for "Fire1". Unity reports
		/// a button down only on the frame it is pressed.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && touches.Length > 0; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept, and only in memory for the life of the process. Unity's PlayerPrefs
		/// also holds floats and strings and saves them to disk.
		/// </summary>
		internal static SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static IEnumerable<KeyValuePair<string, int>> All { get { return values; } }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	public static class Resources
	{
		public static readonly Dictionary<string, Object> Registry = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return Registry.TryGetValue(path, out o) ? o : null; }
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640, unlike Unity, which reports the actual window size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { Engine.GuiCalls.Add("DrawTexture " + position + " " + (image == null ? "(none)" : image.name)); }
		public static void Label(Rect position, string text) { Engine.GuiCalls.Add("Label " + position + " " + text); }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public enum TextureFormat { ARGB32 }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		Color[] pixels;
		int width;
		public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}
	public class Material : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Engine.Print("sound: " + (clip == null ? "(none)" : clip.name)); }
	}

	public struct AnimatorStateInfo { public int nameHash; }

	public class Animator : Behaviour
	{
		public string state = "Idle";
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public static int StringToHash(string name)
		{
			unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
		}
		public void Play(string stateName) { state = stateName; }
		// A trigger leads to the state of the same name.
		public void SetTrigger(string name) { state = name; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = StringToHash("Base." + state) }; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public float depth;
		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}
}
