/*
 * Runs the dungeon select screen. Start replaces the dungeon names with localized text and labels
 * every dungeon from 0 up to the saved ClearStage. Brifing takes a 1-based stage id and saves it
 * along with floor 0. It also shows that stage's boss name and image, and enables the start button
 * only when the stage is unlocked.
 */
using UnityEngine;

public class SelectController : MonoBehaviour {

	public GameObject[] BossImages;
	public GameObject StartButton;
	private int clearStage;
	/// <summary>
	/// Rows are indexed by stage id minus 1. Column 0 is the display name, which Start overwrites,
	/// and column 1 is the boss name.
	/// </summary>
	private string[][] dungeonData = {
		new string[]{"レッドダンジョン", "Police",}, 
		new string[]{"ブルーダンジョン", "Boy",}, 
		new string[]{"シルバーダンジョン", "Soldier"},
		new string[]{"ゴールドダンジョン", "???"}
	};

	public void Start () {
		// Text ids 1 to 4 fill rows 0 to 3.
		for(int i = 1; i < 5; i++){
			dungeonData[i-1][0] = LangController.getText(i);
		}

		clearStage = PlayerPrefs.GetInt ("ClearStage");

		// Capping at 3 keeps the label loop below within the four rows and the Dungeon0 to
		// Dungeon3 objects.
		if(clearStage >= 4)
			clearStage = 3;
		
		for(int i = 0; i <= clearStage; i++){
			GameObject dungeon = GameObject.Find("Dungeon" + i);
			GameObject label = dungeon.transform.FindChild("Label").gameObject;
			((UILabel)label.GetComponent(typeof(UILabel))).text = dungeonData[i][0];
		}
	}

	public void deletePopUp () {
		GameObject targetWindow = GameObject.Find("PopUpWindow");
		((UIPanel)targetWindow.GetComponent(typeof(UIPanel))).depth = -5;
	}

	public void Shop () {
		FadeController.FadeScene("Shop");
	}

	public void Dungeon () {
		Application.LoadLevel("Main");
	}

	public void Brifing (int stageID) {	
		PlayerPrefs.SetInt("Stage", stageID);
		PlayerPrefs.SetInt("Floor", 0);		

		((UILabel)GameObject.Find("BossName").GetComponent(typeof(UILabel))).text = dungeonData[stageID-1][1];

		for(int i = 0; i < BossImages.Length; i++){
			BossImages[i].SetActiveRecursively(false);
		}
		BossImages[stageID-1].SetActiveRecursively(true);

		// Stage n is open when ClearStage is at least n-1. For example, ClearStage 0 opens only
		// stage 1, and the cap of 3 opens stage 4.
		if(clearStage >= stageID-1){
			StartButton.SetActiveRecursively(true);
			((UILabel)GameObject.Find("StageName").GetComponent(typeof(UILabel))).text = dungeonData[stageID-1][0];
		}
		else{
			StartButton.SetActiveRecursively(false);
			((UILabel)GameObject.Find("StageName").GetComponent(typeof(UILabel))).text = "???";
		}		
	}
}
