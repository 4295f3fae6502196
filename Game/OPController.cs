/*
 * Drives the opening scene. Once shakeStartTime has passed, it turns and shakes the camera a
 * single time. After that, each frame lowers the audio volume and raises the red overlay's alpha
 * until it reaches 0.5, at which point every Enemy-tagged object is destroyed. GameStartButton
 * picks the next scene from the saved Tutorial flag.
 */
using UnityEngine;

public class OPController : MonoBehaviour {

	public AudioClip[] SE;
	public GameObject maincamera;
	public GameObject LookPosition;
	public UISprite RedScreen;
	public float shakeSpeed;
	public float shakeSize;
	public float shakeStartTime;

	public void Start () {
		TapjoyPlugin.GetTapPoints();

		string str = LangController.getText(0);
	}

	// Update is called once per frame
	public void Update () {
		if(Time.fixedTime <= shakeStartTime)
			return;

		// The rigidbody's useGravity flag doubles as the marker for the shake: false means it has
		// not run yet, and setting it true keeps this branch to a single run.
		if(maincamera.rigidbody.useGravity == false){
			iTween.LookTo(maincamera, LookPosition.transform.position, 3);
			iTween.ShakePosition(maincamera, iTween.Hash("y", -shakeSize));
			iTween.ShakePosition(maincamera, iTween.Hash("x", -shakeSize));
			maincamera.rigidbody.useGravity = true;

			audio.PlayOneShot(SE[0]);
		}
		else{
			audio.volume = audio.volume - 0.002f;

			// At +0.003 a frame, an overlay starting at alpha 0 reaches 0.5 after about 167
			// frames.
			if(RedScreen.color.a >= 0.5f){
				GameObject[] items = GameObject.FindGameObjectsWithTag("Enemy");							
				for(int i = 0; i < items.Length; i++){
					Destroy(items[i]);
				}
			}
			else{
				float af = RedScreen.color.a + 0.003f;
				Color c = RedScreen.color;
				c.a = af;
				RedScreen.color = c;
			}
		}
	}
	
	public void OnGUI () {

	}

	public void GameStartButton () {
		int tutorialMode = PlayerPrefs.GetInt("Tutorial");
		// A Tutorial value of 0 loads Main with no fade; any other value fades to Select.
		if(tutorialMode == 0)
			Application.LoadLevel("Main");
		else
			FadeController.FadeScene("Select");
	}
}
