/*
 * Maps a 1-based level to its Enemy and FloorSize entries; level 0 or below returns {0, 0}.
 */
using UnityEngine;

[System.Serializable]
public class StageLvData : MonoBehaviour
{
	public int[] Enemy;
	public int[] FloorSize;
	
	public int[] getStageLvData(int Lv){
		int[] rt = new int[2];
		// Level 1 reads index 0 of both tables.
		--Lv;
		if( Lv < 0 ){
			rt[0] = 0;
			rt[1] = 0;
		}else{
			rt[0] = Enemy[Lv];
			rt[1] = FloorSize[Lv];
		}
		
		return rt;
	}
}
