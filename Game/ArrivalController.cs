/*
 * Plays the boss-arrival cutscene. Start runs as a coroutine: it reads the saved stage number,
 * spawns that stage's boss (or three bosses from stage 4 on) and its skybox, then moves three
 * cameras in turn. After the cameras, it triggers each boss's arrival and fades to the Main scene.
 * Cameras[0], [1] and [2] are used as the left, right and main camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArrivalController : MonoBehaviour {

	public GameObject[] Cameras;
	public GameObject MainCameraEndPosition;
	public GameObject[] BossObjects;

	// Use this for initialization
	public IEnumerator Start () {


		// ゾンビを出現させる
		int stageID = PlayerPrefs.GetInt("Stage");
		// A missing or zero Stage key falls back to stage 1, so stageID-1 indexes from 0.
		if( stageID <= 0 )
			stageID = 1;
		GameObject[] bossObjects = null;
		// From stage 4 on, the first three BossObjects spawn side by side at x = -1, 0 and 1;
		// otherwise the one prefab at stageID-1 spawns at the origin.
		if( 4 <= stageID ){
			// 隠しダンジョンでは3体対面
			bossObjects = new GameObject[3];
			for(int i=0; i<3; i++)
				bossObjects[i] = (GameObject)Instantiate( BossObjects[i], new Vector3(-1+i,0,0), Quaternion.identity );
		}else{
			bossObjects = new GameObject[1];
			bossObjects[0] = (GameObject)Instantiate( BossObjects[stageID-1], Vector3.zero, Quaternion.identity );
		}
		// スカイボックスもステージごとに
		string[] Skyboxes = new string[]{ "DSR", "DSB", "DSG", "DSBWP" };
		RenderSettings.skybox = (Material)Resources.Load("Skybox/"+Skyboxes[stageID-1]);

		// 左カメラ
		iTween.MoveTo(Cameras[0], iTween.Hash("x", -1.5f, "time", 3f, "easetype", iTween.EaseType.linear ) );
		yield return new WaitForSeconds(3f);
		// Dropping depth to -1 after each 3-second move lets a camera with greater depth draw over
		// this one.
		Cameras[0].camera.depth = -1;
		
		// 右カメラ
		iTween.MoveTo(Cameras[1], iTween.Hash("x", 1.5f, "time", 3f, "easetype", iTween.EaseType.linear) );
		yield return new WaitForSeconds(3f);
		Cameras[1].camera.depth = -1;

		// メインカメラ
		Vector3 position = MainCameraEndPosition.transform.position;
		iTween.MoveTo(Cameras[2], position, 3f );
		yield return new WaitForSeconds(3f);
		
		// SendMessage calls ArrivalAction on the components of every spawned boss.
		for( int i=0; i<bossObjects.Length; i++ )
			bossObjects[i].SendMessage("ArrivalAction");
		
		yield return new WaitForSeconds(4f);
		FadeController.FadeScene("Main");
		
	}
}
