/*
 * Removes its own GameObject three seconds after Start begins.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Blood : MonoBehaviour {
	public IEnumerator Start() {
		yield return new WaitForSeconds(3);
		Destroy(this.gameObject);
	}
}
