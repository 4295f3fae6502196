using UnityEngine;
using System.Collections;

/// <summary>
/// The shooting tutorial on a new device: shows the instruction, and once the zombie is shot closes
/// the tutorial and opens the select screen and the shop.
/// </summary>
public class TutorialController : MonoBehaviour {

	private MainController mainController;
	private UILabel infoLabel;

	public void TutorialStart(){
		mainController = GetComponent(typeof(MainController)) as MainController;
		infoLabel = mainController.ReloadLabel.GetComponent(typeof(UILabel)) as UILabel;
		infoLabel.text = LangController.getText(5);
		mainController.ReloadLabel.SetActiveRecursively(true);
		mainController.TouchPadMask(true);
	}

	//撃たれたゾンビのコルーチンは倒れると止まるので、このオブジェクトで続ける
	public IEnumerator Finish(string buttonName){
		StartCoroutine(Close());
		yield break;
	}

	private IEnumerator Close(){
		infoLabel.text = LangController.getText(6);
		yield return new WaitForSeconds(2);
		PlayerPrefs.SetInt("Tutorial", 1);
		PlayerPrefs.SetInt("Tutorial2", 1);
		FadeController.FadeScene("Select");
	}
}
