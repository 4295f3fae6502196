// The start: loads the title scene and reads commands, one a line, from standard input, playing the
// engine's part (frames, taps, touches, the touch pads) until `quit` or the end of the input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		// Must come before LoadScene, which calls the builder stored under the scene name; a name
		// with no builder throws KeyNotFoundException.
		Scenes.Register();
		Engine.LoadScene("OP");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Commands.Run(line);
	}
}

public static class Commands
{
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static void Print(string s) { Engine.Print(s); }

	public static void Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// The second word is tried as an active object's name for every command; for the commands
		// listed in need it is a scene, number, key or tag instead, and touch ignores it, so a
		// failed lookup stops only the others.
		GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
		string need = "load wait pref show find";
		if (w.Length > 1 && target == null && !need.Contains(w[0]) && w[0] != "touch") { Print("no active object named " + w[1]); return; }
		switch (w[0])
		{
			// The load waits for the end of a frame, so the first step switches scenes and the
			// second gives the new scene's behaviours their Start and first Update.
			case "load": Application.LoadLevel(w[1]); Engine.Step(); Engine.Step(); break;
			case "wait": Wait(F(w[1])); break;
			case "click": target.SendMessage("OnClick"); break;
			case "press": target.SendMessage("OnPress", true); break;
			case "release": target.SendMessage("OnPress", false); break;
			case "send":
				int n;
				// A fourth word that parses as an integer is sent as an int, otherwise as a
				// string: send Player Damage 10 passes the int 10.
				if (w.Length > 3) target.SendMessage(w[2], int.TryParse(w[3], out n) ? (object)n : w[3]);
				else target.SendMessage(w[2]);
				break;
			// One default touch, which Step clears at the end of the next frame, so the game sees
			// it for one frame only.
			case "touch": Input.touches = new Touch[1]; break;
			case "move":
				Vector3 to = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				CharacterController cc = target.GetComponent<CharacterController>();
				if (cc != null) cc.Move(to - target.transform.position); else target.transform.position = to;
				Print(w[1] + " at " + target.transform.position);
				break;
			case "look": target.transform.LookAt(new Vector3(F(w[2]), F(w[3]), F(w[4]))); break;
			case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
			case "prefs": foreach (var kv in PlayerPrefs.All) Print(kv.Key + " = " + kv.Value); break;
			// Show looks the object up with FindAny, which also finds inactive objects, unlike the
			// lookup the other commands use.
			case "show": Show(Engine.FindAny(w[1]), w[1]); break;
			case "screen":
				foreach (UILabel l in Engine.FindAll<UILabel>()) Print("label " + l.name + ": " + l.text);
				foreach (string g in Engine.GuiCalls) Print("gui " + g);
				break;
			case "find": foreach (GameObject g in GameObject.FindGameObjectsWithTag(w[1])) Print(g.name + " at " + g.transform.position); break;
			case "maze": Maze(); break;
			default: Print("unknown command: " + w[0]); break;
		}
	}

	/// <summary>Runs frames until that much game time has passed (at least one frame; at most a minute of frames while time stands still).</summary>
	public static void Wait(float seconds)
	{
		float start = Time.time;
		int frames = 0;
		// The do-while always runs at least one frame; the 1e-4 margin keeps float rounding of the
		// summed frame times from adding an extra frame, and the cap of (seconds + 60) * 60
		// frames, 3720 for wait 2, ends the loop if game time does not advance.
		do { Engine.Step(); frames++; }
		while (Time.time - start < seconds - 1e-4f && frames < (seconds + 60) * 60);
	}

	static void Show(GameObject g, string name)
	{
		if (g == null) { Print("no object named " + name); return; }
		StringBuilder s = new StringBuilder(name + ": active " + g.activeInHierarchy + ", position " + g.transform.position);
		UILabel label = g.GetComponent<UILabel>();
		UISprite sprite = g.GetComponent<UISprite>();
		UIPanel panel = g.GetComponent<UIPanel>();
		GUITexture gui = g.GetComponent<GUITexture>();
		Camera cam = g.GetComponent<Camera>();
		if (label != null) s.Append(", text \"" + label.text + "\"");
		if (sprite != null) s.Append(", color " + sprite.color);
		if (panel != null) s.Append(", depth " + panel.depth);
		if (gui != null) s.Append(", inset " + gui.pixelInset);
		if (cam != null) s.Append(", camera rect " + cam.rect + " mask " + cam.cullingMask + " depth " + cam.depth);
		Print(s.ToString());
	}

	static void Maze()
	{
		MazeGenerator maze = MazeGenerator.Instance;
		int[,] m = maze == null ? null : maze.getMazeData();
		if (m == null) { Print("no maze on this floor"); return; }
		Print("maze " + m.GetLength(0) + " x " + m.GetLength(1) + ", cell size " + maze.wallSize + " (x right, z up)");
		// Rows go from the largest z down, so the printout has z pointing up; a cell of 1 prints
		// as # and any other value as a dot.
		for (int z = m.GetLength(1) - 1; z >= 0; z--)
			Print(new string(Enumerable.Range(0, m.GetLength(0)).Select(x => m[x, z] == 1 ? '#' : '.').ToArray()));
	}
}
