// Stand-in for the NGUI plug-in's widgets: the label text, sprite colour and panel depth that the game sets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}
