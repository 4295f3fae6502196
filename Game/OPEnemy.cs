/*
 * Opening-scene enemy that turns at start to face the main camera's position at ground height,
 * then plays Idle once the camera comes within 1.5 units.
 */
using UnityEngine;

public class OPEnemy : MonoBehaviour {

	public AudioClip[] SE;
	Animator anim;
	// Use this for initialization
	public void Start() {
		Vector3 v3 = Camera.main.transform.position;
		v3.y = 0;

		transform.LookAt(v3);

		anim = (Animator)GetComponent(typeof(Animator));
	}



	public void Update () {
		float dis = Vector3.Distance(Camera.main.transform.position, transform.position);
		if(dis < 1.5f){
			anim.Play("Idle");
		}
	}
}
