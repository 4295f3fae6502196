/*
 * Handles share buttons for three services. Each button opens a share URL in the browser, then
 * starts getSnsMoney with that button's index. getSnsMoney hides the button, waits one second,
 * plays a sound, shows the reward popup and logs an analytics event. The popup is shown and hidden
 * by activating and deactivating PopUpWindow.
 */
using UnityEngine;  
using System.Collections;

public class ShareReward : MonoBehaviour {

	public GameObject PopUpWindow;
	public GameObject PopUpText;
	public GameObject[] ShareButton;
	public AudioClip[] SE;
	private string snsText = "無料ゲーム『ゾンビダンジョン』https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon";
	
	public void ShowPopUpWindow(string text){
		((UILabel)PopUpText.GetComponent(typeof(UILabel))).text = text;
		PopUpWindow.SetActiveRecursively(true);	
	}
	
	public void ClosePopUpWindow(){
		PopUpWindow.SetActiveRecursively(false);
	}

	public IEnumerator getSnsMoney(int No){
		// This money value is used only as the value of the analytics event below; PlayerPrefs is
		// not written here.
		int money = PlayerPrefs.GetInt("Money");
		money = money + 100;
		TapjoyPlugin.AwardTapPoints(100);
		
		ShareButton[No].SetActiveRecursively(false);

		// The one-second wait separates the button hiding from the sound, popup and analytics
		// steps that follow.
		yield return new WaitForSeconds(1);

		audio.PlayOneShot(SE[0]);
		ShowPopUpWindow("$100 GET!!");
		
		GoogleAnalyticsController gaController = (GoogleAnalyticsController)GameObject.Find("GoogleAnalytics").GetComponent("GoogleAnalyticsController");	
		gaController.TrackEvent("SNS", Application.loadedLevelName, "Click", money);
	}
	
	public void Facebook () {
		string s = "http://www.facebook.com/sharer.php?u=https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon&hl=ja&amp;t=無料ゲーム『ゾンビダンジョン";

		Application.OpenURL(s);

		StartCoroutine(getSnsMoney(0));
	}
	
	public void Twitter () {	
		string URL_TWEET = "https://twitter.com/intent/tweet?&text={0}";

		// The share text is URL-escaped before it is placed in the query string.
		var url = string.Format(URL_TWEET, WWW.EscapeURL(snsText));
		Application.OpenURL(url);

		StartCoroutine(getSnsMoney(1));
	}

	public void Line () {
		string URL_TEMPLATE = "http://line.naver.jp/msg/text/{0}";
		
		var url = string.Format(URL_TEMPLATE, WWW.EscapeURL(snsText));
		Application.OpenURL(url);

		StartCoroutine(getSnsMoney(2));
	}
}
