/*
 * Runs the shop screen. Start shows money from PlayerPrefs. Unless Tutorial2 is 0, it also fills
 * each ShopItem's price label, loads the item texts and locks any share buttons already used
 * today. itemConfirm selects an item and decides whether Buy is offered. Buy then adds that item's
 * ammo to its Item_ count and deducts the price. Share buttons open a share URL and start
 * getSnsMoney, which stores the day number to lock that service. Update reloads money from
 * PlayerPrefs every frame.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class ShopController : MonoBehaviour {

	public WeaponData WeaponData;
	public GameObject BuyButton;
	public UILabel TalkText;
	public AudioClip[] SE;
	public GameObject[] LimitLabels;
	private int setItemID;
	/// <summary>
	/// Prices indexed by item id; Start leaves this unset when Tutorial2 is 0.
	/// </summary>
	private Array prices;
	private int money;
	private UILabel moneyLabel;
	/// <summary>
	/// Shop descriptions indexed by item id, shown by itemConfirm.
	/// </summary>
	private Array itemText;
	/// <summary>
	/// The index into this array also selects the matching LimitLabels entry and the "Sns" plus
	/// index PlayerPrefs key.
	/// </summary>
	private string[] snsName = {"Twitter", "Facebook", "Line"};
	private string snsText = "無料ゲーム『ゾンビダンジョン』https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon";

	// Use this for initialization
	public void Awake () {
	}

	public void Start () {
		snsText = LangController.getText(8);

		money = PlayerPrefs.GetInt("Money");
		moneyLabel = (UILabel)GameObject.Find("Label(Money)").GetComponent(typeof(UILabel));
		moneyLabel.text = money.ToString();
		
		TapjoyPlugin.GetTapPoints();

		// With Tutorial2 at 0, prices, item texts and share locks are never set up, and Buy also
		// returns early.
		if(PlayerPrefs.GetInt("Tutorial2") == 0)
			return;

		prices = WeaponData.getItemPrice();
		int i = 0;
		
		//配置
		GameObject[] objs = GameObject.FindGameObjectsWithTag("ShopItem");
		for(i = 0; i < objs.Length; i++){
			string itemName = objs[i].name;
			int itemID = getItemID(itemName);
			
			GameObject price = objs[i].transform.FindChild("Price").gameObject;
			((UILabel)price.GetComponent(typeof(UILabel))).text = "$ " + prices[itemID];
		}
		
		
		itemText = WeaponData.getShopText();
		BuyButton.SetActiveRecursively(false);
		
		// Only the day of the month is compared. A share on the 5th stays locked for the rest of
		// that day and also matches the 5th of a later month.
		int day = int.Parse(System.DateTime.Now.ToString("dd"));
		for(i = 0; i < snsName.Length; i++){
			int buyDay = PlayerPrefs.GetInt("Sns"+i);
			if(buyDay == day){
				GameObject.Find(snsName[i]).SetActiveRecursively(false);
				LimitLabels[i].SetActiveRecursively(true);
			}
		}
	}

	// Update is called once per frame
	public void Update () {	
		money = PlayerPrefs.GetInt("Money");
		moneyLabel.text = money.ToString();
	}

	/// <summary>
	/// Parses everything after the first five characters, so five letters followed by 12 gives 12.
	/// A name of five characters or fewer, or a non-numeric tail, throws.
	/// </summary>
	public int getItemID(string itemName){

		return int.Parse(itemName.Substring(5, itemName.Length-5));
	}

	public void itemConfirm(string itemName) {
		int itemID = getItemID(itemName);
		
		TalkText.text = (string)itemText[itemID];
		setItemID = itemID;
		
		int price = (int)prices[setItemID];
		int count = MyFunctions.getItemCount(setItemID);
		// Ids below 10 can be owned once, so buying is blocked after the first.
		if(count >= 1 && setItemID < 10){
			BuyButton.SetActiveRecursively(false);
			TalkText.text += "\n" + LangController.getText(9);
		}
		else if(MyFunctions.isItemFull(setItemID)){
			BuyButton.SetActiveRecursively(false);
			TalkText.text += "\n" + LangController.getText(10);
		}
		else if(price <= money){
			BuyButton.SetActiveRecursively(true);
		}
		else{
			BuyButton.SetActiveRecursively(false);
			TalkText.text += "\n" + LangController.getText(11);
		}
		
		// The owned count shown is the one read before any purchase.
		GameObject countObject = GameObject.Find("CountText");
		((UILabel)countObject.GetComponent(typeof(UILabel))).text = LangController.getText(12) + count;	
	}
	
	public void Back () {
		FadeController.FadeScene("Select");
	}
	
	public void Buy () {	
		if(PlayerPrefs.GetInt("Tutorial2") == 0)
			return;

		// The amount added comes from WeaponData for each item, so one purchase can add more than
		// 1.
		int buyAmmo = WeaponData.getBuyAmmoCount(setItemID);
		PlayerPrefs.SetInt("Item_" + setItemID, PlayerPrefs.GetInt("Item_" + setItemID) + buyAmmo);
		
		int price = (int)prices[setItemID];
		// Money drops only in this field and through TapjoyPlugin.SpendTapPoints; Money in
		// PlayerPrefs is not written here.
		money -= price;
		TapjoyPlugin.SpendTapPoints(price);
		
		moneyLabel.text = money.ToString();
		
		Debug.Log("Buy:"+setItemID);
		Debug.Log("Count:"+buyAmmo);
		
		// Hiding Buy means itemConfirm must run again before the next purchase.
		BuyButton.SetActiveRecursively(false);
		TalkText.text = LangController.getText(13);
		audio.PlayOneShot(SE[0]);
		
		GoogleAnalyticsController gaController = (GoogleAnalyticsController)GameObject.Find("GoogleAnalytics").GetComponent("GoogleAnalyticsController");	
		gaController.TrackEvent("Shop", "ItemID:"+setItemID, "Buy", price);
	}

	public IEnumerator getSnsMoney(int No){
		money = money + 100;
		GoogleAnalyticsController gaController = (GoogleAnalyticsController)GameObject.Find("GoogleAnalytics").GetComponent("GoogleAnalyticsController");	
		gaController.TrackEvent("SNS", Application.loadedLevelName, "Click", money);
		
		TapjoyPlugin.AwardTapPoints(100);
		moneyLabel.text = money.ToString();

		yield return new WaitForSeconds(1);

		audio.PlayOneShot(SE[0]);
		PopUpWindow("$100 GET!!");

		// Saving today's day number makes Start lock this button on any later visit that same day.
		int day = int.Parse(System.DateTime.Now.ToString("dd"));
		PlayerPrefs.SetInt("Sns"+No, day);
		GameObject.Find(snsName[No]).SetActiveRecursively(false);
		LimitLabels[No].SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Shows or hides the popup by negating its panel depth, so each call flips its visibility; a
	/// depth of 0 would never change.
	/// </summary>
	public void PopUpWindow(string text){
		GameObject targetWindow = GameObject.Find("PopUpWindow");
		GameObject targetText = GameObject.Find("PopUpText");
		((UILabel)targetText.GetComponent(typeof(UILabel))).text = text;
		((UIPanel)targetWindow.GetComponent(typeof(UIPanel))).depth = ((UIPanel)targetWindow.GetComponent(typeof(UIPanel))).depth * -1;
	}
	
	public void closePopUpWindow(){
		// The empty text is written first, then the same depth flip hides the window again.
		PopUpWindow("");
	}
	
	public void Twitter () {	
		string URL_TWEET = "https://twitter.com/intent/tweet?&text={0}";
		
		var url = string.Format(URL_TWEET, WWW.EscapeURL(snsText));
		Application.OpenURL(url);
		
		StartCoroutine(getSnsMoney(0));
	}

	public void Line () {
		string URL_TEMPLATE = "http://line.naver.jp/msg/text/{0}";
		
		var url = string.Format(URL_TEMPLATE, WWW.EscapeURL(snsText));
		Application.OpenURL(url);
		
		StartCoroutine(getSnsMoney(2));
	}

	public void Facebook () {
		string s = "http://www.facebook.com/sharer.php?u=https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon&hl=ja&amp;t=無料ゲーム『ゾンビダンジョン";
		
		Application.OpenURL(s);
		
		StartCoroutine(getSnsMoney(1));
	}
}
