// Stand-in for the NGUI plug-in's widgets: the label text, sprite colour and panel depth that the game sets,
// and the button message that a scene wires from a button to a controller.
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

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick() { target.SendMessage(functionName); }
}
