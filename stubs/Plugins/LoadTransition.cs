// Stand-in for the LoadTransition fade plug-in: it loads the scene; the fade itself is not drawn.
using UnityEngine;

public static class LoadTransition
{
	public static void Load(string level, float duration, Texture2D texture, Color color)
	{
		Application.LoadLevel(level);
	}
}
