/*
 * Starts a scene change through LoadTransition, passing a one-pixel white texture it builds.
 */
using UnityEngine;


[System.Serializable]
public class FadeController : MonoBehaviour {

	public static void FadeScene(string sceneName)
	{
		Texture2D t = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		t.SetPixel(0, 0, Color.white);
		// SetPixel changes take effect only after Apply uploads them to the texture.
		t.Apply();

		LoadTransition.Load(sceneName, 1, t, Color.black);
	}
	
	public void Main () 
	{
	
	}
}
