using UnityEngine;

/// <summary>
/// Flies straight on; on its first contact or after lifeTime seconds it damages every Enemy or Boss
/// within range with the launcher's attack (weapon 3), then is gone.
/// </summary>
public class Grenade : MonoBehaviour {

	public float speed = 20;
	public float lifeTime = 3;
	public float range = 3;
	private float startTime;

	public void Start(){
		startTime = Time.time;
	}

	public void Update(){
		float step = speed * Time.deltaTime;
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.forward, out hit, step)){
			transform.position = hit.point;
			Explode();
		}else if(Time.time - startTime > lifeTime){
			Explode();
		}else{
			transform.position += transform.forward * step;
		}
	}

	private void Explode(){
		WeaponData weaponData = GameObject.Find("DataObject").GetComponent(typeof(WeaponData)) as WeaponData;
		int power = System.Convert.ToInt32(weaponData.getWeaponData(3)[0]);
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, range);
		for(int i = 0; i < hitColliders.Length; i++){
			if(hitColliders[i].tag == "Enemy" || hitColliders[i].tag == "Boss"){
				hitColliders[i].gameObject.SendMessage("Damage", power);
			}
		}
		Destroy(gameObject);
	}
}
