/*
 * Maps a stage button's name, Dungeon0 to Dungeon3, to stage ids 1 to 4 and passes the id to
 * SelectController.Brifing. The controller is looked up once in Awake on the GameController-tagged
 * object; any other name does nothing.
 */
using UnityEngine;

public class StageSelectButton : MonoBehaviour {

	private SelectController selectController;

	public void Awake(){
		selectController = (SelectController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(SelectController));
	}

	public void OnClick () {
		string btnName = this.name;
		if(btnName == "Dungeon0")
			selectController.Brifing(1);
		else if(btnName == "Dungeon1")
			selectController.Brifing(2);
		else if(btnName == "Dungeon2")
			selectController.Brifing(3);
		else if(btnName == "Dungeon3")
			selectController.Brifing(4);
	}
}
