/*
 * On each press, toggles the shooting flag and sends WeaponShot with 2 to the gun_shot object, but
 * only while the main controller's current weapon id is 2.
 */
using UnityEngine;

public class ShotButton : MonoBehaviour {

	public MainController mainController;
	public AudioClip[] SE;
	public bool shooting = false;

	public void OnPress () {
		int weaponID = mainController.nowWeaponID;
		
		if(weaponID != 2)
			return;
		
		shooting = !shooting;
		GameObject gun = GameObject.Find("gun_shot");
		gun.SendMessage("WeaponShot", 2);
	}
}
