/*
 * Holds per-enemy stat tables and copies one enemy's six values into a new array.
 */
using UnityEngine;

[System.Serializable]
public class EnemyData : MonoBehaviour
{
	public int[] HP;
	public int[] Attack1;
	public int[] Attack2;
	public int[] Speed;
	public int[] Acction1;
	public int[] Accction2;

	public int[] getEnemyParam( int enemyID ){

		// The order is HP, Attack1, Attack2, Speed, Acction1, Accction2; enemyID indexes every
		// table directly, so all six must be longer than enemyID.
		int[] rt = new int[6];
		rt[0] = HP[ enemyID ];
		rt[1] = Attack1[ enemyID ];
		rt[2] = Attack2[ enemyID ];
		rt[3] = Speed[ enemyID ];
		rt[4] = Acction1[ enemyID ];
		rt[5] = Accction2[ enemyID ];
		return	rt;
	}

}
