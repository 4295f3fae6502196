/*
 * On press, sends a Resurrection message to the object named GameController.
 */
using UnityEngine;

public class ResurrectionButton : MonoBehaviour {

	public void OnPress () {
		GameObject controller = GameObject.Find("GameController");
		controller.SendMessage("Resurrection");
	}
}
