/*
 * Supplies weapon stats, item prices and shop texts as UnityScript arrays. getWeaponDataAll builds
 * {attack, speed, capacity} for the first six weapons, and getWeaponData and getBuyAmmoCount read
 * from it. Prices and shop texts are keyed by item ID (1–4 and 10–14), not by position. ShopText
 * is filled only in Main, so getShopText returns it empty until Main has run.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData : MonoBehaviour
{
	// 各アイテム価格
	public int[] ItemPrices;
	
	// 各武器の攻撃力
	public int[] WeaponAttack;
	
	// 各武器の連射ボタン押し続けた時の攻撃間隔
	public float[] WeaponSpeed;
	
	// 各武器のクリップ数
	public int[] WeaponCapacity;
	
	// 店での表示文章
	private UnityScript.Lang.Array ShopText = new UnityScript.Lang.Array();

	
	public UnityScript.Lang.Array getWeaponData(int id){
		UnityScript.Lang.Array[] wepData = getWeaponDataAll();
		return wepData[ id ];
	}
	
	public UnityScript.Lang.Array[] getWeaponDataAll(){
		// Every call rebuilds all six entries, so each stat table needs at least six slots.
		UnityScript.Lang.Array[] wepData = new UnityScript.Lang.Array[ 6 ];
		for(int i = 0; i < wepData.Length; i++ ){
			
			int   attack = WeaponAttack[i];
			float speed  = WeaponSpeed[i];
			int   capa   = WeaponCapacity[i];
			// Attack and capacity are stored as floats, so readers convert back, as
			// getBuyAmmoCount does with Convert.ToInt32.
			wepData[i] = new float[] { attack, speed, capa };
		}
		
		return wepData;
	}
	
	public UnityScript.Lang.Array getShopText(){
		return ShopText;
	}
	
	public int getBuyAmmoCount(int itemID){
		UnityScript.Lang.Array[] wepData = getWeaponDataAll();
		int rt;
		// Items 10, 11 and 12 buy a full clip of weapons 1, 2 and 3 (index 2 is capacity); any
		// other item counts as one.
		switch(itemID){
		case 10:
			rt = System.Convert.ToInt32( wepData[1][2] );
			break;
		case 11:
			rt = System.Convert.ToInt32( wepData[2][2] );
			break;
		case 12:
			rt = System.Convert.ToInt32( wepData[3][2] );
			break;
		default:
			rt = 1;
			break;
		}
		return rt;
	}
	
	public UnityScript.Lang.Array getItemPrice(){
		
		UnityScript.Lang.Array prices = new UnityScript.Lang.Array();
		
		// 回復
		prices[1]  = ItemPrices[1];
		prices[2]  = ItemPrices[2];
		prices[3]  = ItemPrices[3];
		prices[4]  = ItemPrices[4];
		
		// 弾
		prices[10]  = ItemPrices[5];
		// Ammo items 10–14 take ItemPrices 5–9, e.g. item 11 costs ItemPrices[6].
		prices[11]  = ItemPrices[6];
		prices[12]  = ItemPrices[7];
		prices[13]  = ItemPrices[8];
		prices[14]  = ItemPrices[9];
		
		return prices;
	}
	
	/**
	* 最初に動作
	*/
	public void Main(){

		// Shop texts use LangController text IDs 14–22, placed in the same item-ID slots as the
		// prices.
		this.ShopText[1] = LangController.getText( 14 );
		this.ShopText[2] = LangController.getText( 15 );
		this.ShopText[3] = LangController.getText( 16 );
		this.ShopText[4] = LangController.getText( 17 );
		
		this.ShopText[10] = LangController.getText( 18 );
		this.ShopText[11] = LangController.getText( 19 );
		this.ShopText[12] = LangController.getText( 20 );
		this.ShopText[13] = LangController.getText( 21 );
		this.ShopText[14] = LangController.getText( 22 );
	}
}
