/*
 * Draws saved PlayerPrefs integers as on-screen labels on every GUI pass. Each name in keys gets
 * its own row 10 pixels apart; when itemView is set, a second column at x = 100 shows Item_ plus
 * each itemID.
 */
using UnityEngine;

[System.Serializable]
public class DebugController : MonoBehaviour {
	
	public string[] keys = new string[9] { "PlayerHP","Floor","Stage","PlayTime","EnemyKill","NowWeapon","Money","ClearStage","Tutorial" };

	public bool itemView;
	public string[] itemID = new string[] { "0","1","2","3","4","10","11","12","13","14"};

	public void OnGUI(){
			
		for(int i=0; i<this.keys.Length; ++i){
			string keyVal = this.keys[i];
			// GetInt returns 0 for a missing key, so unset values show as 0.
			string disp = keyVal + " : " + PlayerPrefs.GetInt(keyVal);
			GUI.Label( new Rect(10, 10* i, 1000.0f, 200.0f), disp );
		}
		
		if( this.itemView ){
			for(int i=0; i<this.itemID.Length; ++i){
				string keyVal = "Item_" + this.itemID[i];
				string disp = keyVal + " : " + PlayerPrefs.GetInt(keyVal);
				GUI.Label( new Rect(100, 10* i, 1000.0f, 200.0f), disp );
			}
		}

	}

}
