/*
 * Turns a click on a menu button into a faded scene change, picked by the clicked object's own
 * name; any other name does nothing.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public void OnClick () {
		string btnName = gameObject.name;
		if(btnName == "DungeonButton")
			FadeController.FadeScene("Select");
		else if(btnName == "ShopButton")
			FadeController.FadeScene("Shop");
	}
}
