/*
 * Static helpers that read item stock from PlayerPrefs keys made of "Item_" plus the id, and
 * decide whether an item has reached its stock cap.
 */
using UnityEngine;

public class MyFunctions : MonoBehaviour {

	public static void test(){
		Debug.Log("MyFunctionsTest");
	}

	public static bool isItemFull(int id){
		bool result = false;
		int MAX = 10;

		// For ids 10 to 12, the base cap of 10 is multiplied by the third field of weapon entry
		// id-9. For example, id 11 with a field of 3 gives a cap of 30.
		if(10 <= id && id <= 12){
			WeaponData weaponData = (WeaponData)GameObject.Find("DataObject").GetComponent(typeof(WeaponData));
			var gunData = weaponData.getWeaponData(id-9);
			int multi = System.Convert.ToInt32(gunData[2]);
			MAX *= multi;

			Debug.Log("Max:"+MAX);
		}
			
		// Ids below 10 are never reported as full.
		if(id < 10){
			return result;
		}
		
		int count = PlayerPrefs.GetInt("Item_"+id);
		Debug.Log(id+":"+count);
		if(count >= MAX){
			result = true;
		}

		return result;
	}

	public static int getItemCount(int id){
		return PlayerPrefs.GetInt("Item_"+id);
	}
}
