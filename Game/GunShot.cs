using UnityEngine;

/// <summary>
/// The muzzle: the grenade launcher (3) fires a grenade forward from here.
/// </summary>
public class GunShot : MonoBehaviour {

	public void WeaponShot(int weaponID){
		if(weaponID == 3){
			Instantiate(Resources.Load("Weapon/Grenade"), transform.position, transform.rotation);
		}
	}
}
