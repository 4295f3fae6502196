using UnityEngine;

/// <summary>
/// Receives the tap-point balance from TapjoyPlugin and keeps it as the money the game shows.
/// </summary>
public class TapjoyController : MonoBehaviour {

	public void TapPointsLoaded(int points){
		PlayerPrefs.SetInt("Money", points);
	}
}
