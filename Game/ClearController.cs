/*
 * Runs the stage-clear screen as a coroutine. It reports the clear to Google Analytics, raises
 * ClearStage, resets Stage and Floor, and plays a slowed death scene of the stage's boss. Then it
 * shows play time and judges three bonuses in turn. Each bonus lights its Success or Failure child
 * and plays a sound; on success it also starts CountUp on the shared Reward label. The summed
 * total goes to TapjoyPlugin before the home button appears. The share methods use the texts that
 * Start fills in with the boss name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClearController : MonoBehaviour {
	
	public AudioClip[] SE;
	public GameObject HomeButton;
	public GameObject GUIWindow;
	public GameObject GUICamera;
	public GameObject[] DeadObject;
	/// <summary>
	/// One name per stage, read at stageID-1; the last entry names the three bosses faced together
	/// in stage 4.
	/// </summary>
	private string[] bossNames = new string[4] {"ゾンビポリス","ゾンビボーイ","ゾンビソルジャー","ポリス,ボーイ,ソルジャー"};
	/// <summary>
	/// Start replaces {0} with the boss name; the share methods then URL-escape the result.
	/// </summary>
	private string snsText = "ゾンビダンジョンで{0}を撃破! https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon";
	private string faceBookText = "ゾンビダンジョンで{0}を撃破!";
	
	
	public IEnumerator Start ()
	{
		
		
		// GA送信
		int stageID = PlayerPrefs.GetInt("Stage");
		// The GoogleAnalytics object and its component must both be in the scene; a null here
		// fails at its first use.
		GoogleAnalyticsController gaController = (GoogleAnalyticsController)GameObject.Find("GoogleAnalytics").GetComponent("GoogleAnalyticsController");
		// The label and value sent are stageID+1, one more than the saved Stage.
		gaController.TrackEvent( "Dungeon", "stageID:"+(stageID+1), "Clear", (stageID+1));
		// ClearStage only grows: it is written and reported only when this stage beats the best
		// saved so far.
		if( PlayerPrefs.GetInt("ClearStage") < stageID ){
			PlayerPrefs.SetInt("ClearStage", stageID );
			gaController.TrackEvent( "Dungeon", "stageID:"+(stageID+1), "UpdateClearStage", stageID+1 );
		}
		
		// Clamping to 0 lets a Stage of 0 still pick the first name and prefab.
		int arrayNum = stageID-1;
		if( arrayNum < 0 )
			arrayNum = 0;
		this.snsText = this.snsText.Replace( "{0}", bossNames[ arrayNum ] );
		this.faceBookText =	this.faceBookText.Replace( "{0}", bossNames[ arrayNum ] );
		
		// ダンジョンデータリセット
		PlayerPrefs.SetInt("Stage",0);
		// Stage and Floor are zeroed for the next run; stageID was read earlier and keeps its
		// value for the steps below.
		PlayerPrefs.SetInt("Floor",0);
		// 死亡モーションのため角度を向ける
		GameObject[] bossObjects = null;
		// Same spawn rule as the arrival scene: three DeadObject prefabs at x = -1, 0 and 1 from
		// stage 4 on, else the one at arrayNum at the origin.
		if( 4 <= stageID ){
			bossObjects = new GameObject[3];
			for(int i=0; i<3; i++)
				bossObjects[i] = (GameObject)Instantiate( this.DeadObject[i], new Vector3(-1+i,0,0), Quaternion.identity );
		}else{
			bossObjects = new GameObject[1];
			bossObjects[0] = (GameObject)Instantiate( this.DeadObject[arrayNum], Vector3.zero, Quaternion.identity );
		}
		
		// Zeroing y makes LookAt turn each boss toward the camera's ground point, so a boss
		// standing at y = 0 only turns around the vertical axis.
		Vector3 rot = Camera.main.transform.position;
		rot.y = 0;
		for(int i=0; i < bossObjects.Length; i++ )
			bossObjects[i].transform.LookAt(rot);
		
		// デッドモーション
		audio.pitch = 0.7f;
		audio.PlayOneShot(SE[4]);
		// Half time scale slows the death motion; WaitForSeconds counts scaled time, so the
		// 4-second wait lasts about 8 real seconds.
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(4);
		audio.pitch = 1.0f;
		Time.timeScale = 1.0f;
		
		//GUI生成
		this.GUICamera.SetActiveRecursively(true);
		audio.PlayOneShot(SE[5]);
		
		// プレイ時間表示
		int t = PlayerPrefs.GetInt("PlayTime");
		// h is the whole hours, e.g. t=7384 gives 2, m "03", s "04", "2h03m04s".
		int h = t/3600;
		string m = string.Empty + ((t % 3600) / 600) + (((t % 3600) / 60) % 10);
		// Seconds are padded the same way as minutes: the tens digit then the units digit of t %
		// 60, so 4 gives "04".
		string s = string.Empty + ((t % 60) / 10) + ((t % 60) % 10);
		string T = h+"h"+m+"m"+s+"s";
		((UILabel)GameObject.Find("Time").GetComponent(typeof(UILabel))).text = "Time : "+T;
		
		// 報酬計算
		StageData StageData = (StageData)GameObject.Find("DataObject").GetComponent(typeof(StageData));
		UILabel RewardLabel = (UILabel)GameObject.Find("Reward").GetComponent(typeof(UILabel));
		
		float successWaitTime = 2.5f;
		float failureWaitTime = 1.0f;
		
		int clear = PlayerPrefs.GetInt("StageClear");
		int killCount = PlayerPrefs.GetInt("EnemyKill");
		int borderClearTime = StageData.getClearTime(stageID);
		int playTime = PlayerPrefs.GetInt("PlayTime");
		bool timeBounusFlg = false;
		// The time bonus needs play time strictly under the stage limit; an equal time fails.
		if( playTime < borderClearTime )
			timeBounusFlg = true;
		
		// rewardData holds the clear bonus, the per-kill bonus and the time bonus in that order;
		// only the kill bonus scales, e.g. 12 kills at 5 gives 60.
		int[] rewardData = StageData.getRewardData( stageID );
		int clearBounus = rewardData[0];
		int killBounus = killCount*rewardData[1];
		int timeBounus = rewardData[2];
		int total_bonus = 0;
		
		// めんどいので１．５秒後に表示
		yield return new WaitForSeconds(1.5f);
		// With clear set to 1, the clear-bonus branch is the one taken.
		clear = 1;
		if( clear == 1 ){
			GameObject.Find("ClearBounus").transform.FindChild("Success").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[2]);
			// CountUp runs beside this coroutine; the 2.5-second wait outlasts its 1-second count,
			// so each count finishes before the next one parses the label.
			this.StartCoroutine ( this.CountUp( RewardLabel, clearBounus, 1.0f, 50) );
			total_bonus += clearBounus;
			yield return new WaitForSeconds(successWaitTime);
			
		}else{
			GameObject.Find("ClearBounus").transform.FindChild("Failure").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[3]);
			yield return new WaitForSeconds(failureWaitTime);
		}
		
		if( killCount > 0 ){
			GameObject.Find("KillBounus").transform.FindChild("Success").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[2]);
			total_bonus += killBounus;
			this.StartCoroutine ( this.CountUp( RewardLabel, killBounus, 1.0f, 50) );
			yield return new WaitForSeconds(successWaitTime);
		}else{
			GameObject.Find("KillBounus").transform.FindChild("Failure").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[3]);
			yield return new WaitForSeconds(failureWaitTime);
		}
		
		
		if( timeBounusFlg ){
			GameObject.Find("TimeBounus").transform.FindChild("Success").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[2]);
			this.StartCoroutine ( this.CountUp( RewardLabel, timeBounus, 1.0f, 50) );
			total_bonus += timeBounus;
			yield return new WaitForSeconds(successWaitTime);
		}else{
			GameObject.Find("TimeBounus").transform.FindChild("Failure").gameObject.SetActiveRecursively(true);
			audio.PlayOneShot(SE[3]);
			yield return new WaitForSeconds(failureWaitTime);
		}
		
		// タップポイント進呈
		TapjoyPlugin.AwardTapPoints(total_bonus);
		
		// The home button appears only after all three bonuses have been shown.
		this.HomeButton.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Adds the reward onto the label's current number over speed steps, ticking every fifth step.
	/// </summary>
	public IEnumerator CountUp(UILabel label, int reward, float second, int speed) {
		
		// The label must hold a plain integer or int.Parse throws, so the Reward label's starting
		// text matters.
		int labelCount = int.Parse( label.text );
		// E.g. reward 7 with speed 50: step i adds 7*(i+1)/50 - 7*i/50, which is 1 on seven steps
		// and 0 on the rest, totalling 7.
		for(int i=0; i<speed; i++){
			// Each step waits second/speed, e.g. 1.0/50 = 0.02 s, so the whole count takes about
			// one second.
			yield return new WaitForSeconds(second / speed);
			// Each step adds its share of the reward, so the steps sum to the whole reward.
			labelCount += reward*(i+1)/speed - reward*i/speed;
			label.text = labelCount.ToString();
			// Ticks on steps 0, 5, 10 and so on, 10 times for speed 50, before the closing sound
			// after the loop.
			if( i%5 == 0 )
				audio.PlayOneShot(SE[0]);
		}
		audio.PlayOneShot(SE[1]);
	}
	
	public void goHome()
	{
		FadeController.FadeScene("Select");
	}

	public void Twitter() {
		
		string twitter_url = "https://twitter.com/intent/tweet?&text={0}";
		// EscapeURL encodes the Japanese text and symbols so they survive as the query value.
		string url = string.Format( twitter_url, WWW.EscapeURL(this.snsText) );
		Application.OpenURL(url);
	}
	
	public void Line()
	{
		string url = "http://line.naver.jp/msg/text/{0}";
		// Here the escaped text becomes part of the path, not a query value.
		string target = string.Format( url, WWW.EscapeURL(this.snsText) );
		Application.OpenURL(target);
	}
	
	public void Facebook()
	{
		// Only faceBookText, which has no store link, is escaped into the t parameter; the shared
		// link is fixed in the URL.
		string url = "http://www.facebook.com/sharer.php?u=https://play.google.com/store/apps/details?id=com.dorlalor.zombiedungeon&hl=ja&amp;t={0}";
		string target = string.Format( url, WWW.EscapeURL(this.faceBookText) );
		Application.OpenURL(target);
	}
	
	
}
