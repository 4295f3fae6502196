/*
 * Holds per-stage tables that map 1-based stage numbers to 0-based indices. getStageData picks a
 * level for a stage and floor from that stage's level table. It passes the level to the
 * StageLvData on the same object, which returns the enemy and floor-size entries. The reward and
 * time-limit getters back the clear screen.
 */
using UnityEngine;

[System.Serializable]
public class StageData : MonoBehaviour
{
	
	// 各ステージのフロア数
	public int[] FloorCount;
	public int[] ClearTime;
	public int[] ClearBounus;
	public int[] KillBounus;
	public int[] TimeBounus;
	
	
	// 各ステージの敵配置演出
	public int[] Stage1Lv;
	public int[] Stage2Lv;
	public int[] Stage3Lv;
	public int[] Stage4Lv;
	
	public int[] getStageData(int stage, int floor){
		
		int stageLv = 0;
		// Stages outside 1–4 leave stageLv at 0, which StageLvData turns into zeros.
		switch(stage){
		case 1: 
			// floor is 1-based: floor 1 reads index 0.
			stageLv = Stage1Lv[floor-1];
			break;
		case 2: 
			stageLv = Stage2Lv[floor-1];
			break;
		case 3: 
			stageLv = Stage3Lv[floor-1];
			break;
		case 4: 
			// Stage 4 floors from 99 up get level 0, so StageLvData returns zeros.
			if( floor >= 99 )
				stageLv = 0;	// 99Fはボス
			else{
				
				int z = floor-1;
				// Past the last level this clamps to index 9.
				if( Stage4Lv.Length <= z )
					z = 9;
				stageLv = Stage4Lv[ z ];
			}
			break;
		}

		StageLvData StageLvData = (StageLvData)GetComponent(typeof(StageLvData));
		return	StageLvData.getStageLvData(stageLv);
	}
	
	public int[] getRewardData(int stageID){
		stageID -= 1;
		// Returned as clear, per-kill and time bonus, the order ClearController reads them in.
		int[] rt = new int[3] { ClearBounus[ stageID ], KillBounus[ stageID ], TimeBounus[ stageID ] };
		return rt;
	}
	
	public int getClearTime(int stageID){
		stageID -= 1;
		return	ClearTime[ stageID ];
	}
	
}
