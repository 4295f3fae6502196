/*
 * Runs one floor of a first-person shooter scene. Awake settles the tutorial and cheat flags in
 * PlayerPrefs. The Start coroutine then reads the stage and floor, uses SendMessage to have other
 * components on this GameObject build a boss or maze floor, loads magazines and owned weapons,
 * shows a floor banner, and finally spawns the pistol and sets isGameStart. Update does nothing
 * until that flag is set; after that it handles death, timed enemy spawns, the minimap, reloads
 * and held fire, while Attack, WeaponChange, Heal and Resurrection are called from outside.
 * PlayerHP is mirrored by the LifeBar width, and reserve ammo and item counts persist between
 * floors in "Item_" PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class MainController : MonoBehaviour {

	/// <summary>
	/// When set, Awake overwrites the saved stage and floor with CheatStage and CheatFloor, and
	/// PlayerDamage ignores every hit.
	/// </summary>
	public bool isCheat;
	/// <summary>
	/// While true, PlayerDamage returns early; Resurrection sets it for 3 seconds.
	/// </summary>
	public bool isMuteki;
	public int CheatStage=1;
	public int CheatFloor=1;
	
	/// <summary>
	/// Left false in the Inspector, Awake decides it from the "Tutorial" pref instead.
	/// </summary>
	public bool isTutorial;
	public GameObject Player;
	
	public Texture ScopeTexture;
	public GameObject MapCamera;
	public GameObject woodParticle;
	public GameObject bloodParticle;
	
	public GameObject MapWindow;
	public GameObject MapBlock;
	
	public GUITexture LifeBar;
	public bool fpsMode = true;
	public bool cameraRotate;
	
	public ShotButton ShotButton;
	
	/// <summary>
	/// Indexed by position: 2 plays on each held shot, 4 on reload, 5 on heal and revival, 0 and 1
	/// when the weapon window opens and closes, 6 and 10 in GameOver, 9 in CountUp, and 3 or 12 and
	/// 13 on melee hits, so at least 14 clips are needed.
	/// </summary>
	public AudioClip[] SE;

	public GameObject DeadCamera;
	
	public GameObject ReloadLabel;
	public UILabel AmmoLabel;
	public UILabel AllAmmoLabel;
	public UILabel HealLabel;
	public UILabel ResurrectionCount;
	
	public GameObject ResurrectionWindow;
	
	public GameObject DamageFlash;

	public GameObject WeaponWindow;

	public GameObject[] WeaponButtons;

	public GameObject ResultWindow;
	
	public GameObject HomeButton;

	/// <summary>
	/// Seconds between the GenerateEnemy messages that Update sends.
	/// </summary>
	public float EnemyGenerateTIme;
	
	public GameObject HealParticle;
	public GameObject ResurrectionParticle;
	
	/// <summary>
	/// Time accumulated since the last spawn; it is reset to 0 on each spawn.
	/// </summary>
	private float generateTimeCount;
	
	//武器データ管理
	//0：Pistol
	//1：shotgun
	//2：Ak-47
	//3：Grenade Launcher
	//5：Guitar
	//6：Grenade
	private string[] weaponNames = new string[]{"M9","shotgun","Ak-47","Grenade Launcher","katana","Guitar","Grenade"};
	
	/// <summary>
	/// Start spawns entry stageID-1 on boss floors of stages 1 to 3, and all three from stage 4 on.
	/// </summary>
	private string[] bossNames = new string[]{"ZombiePolice","ZombieBoy","ZombieSoldier"};
	
	/// <summary>
	/// Set in Start when the floor has no enemies; UpdateMap then returns at once because no
	/// minimap was built.
	/// </summary>
	private bool bossBattle;
	
	private int stageID;
	private int floorCount;
	
	/// <summary>
	/// Full bar width captured in Start; each HP point lost removes LifeBarWidth/MaxPlayerHP
	/// pixels.
	/// </summary>
	private float LifeBarWidth;
	
	private ThirdPersonCamera ThirdPersonCamera;
	private GunParticles GunParticles;
	
	//HP変数
	private int MaxPlayerHP = 100;
	/// <summary>
	/// On floors after the first, the saved "PlayerHP" is carried over through PlayerHPNom.
	/// </summary>
	private int PlayerHP = 100;
	
	//攻撃力変数
	private int PlayerPower = 10;
	
	//攻撃間隔時間
	private float weaponInterval = 1.0f;
	
	//武器残弾数
	private int[] ammoCounts = new int[6];
	
	//武器所持弾数
	private int[] maxAmmoCounts = new int[6];

	//攻撃タイミング
	private float attackInterval;
	
	//ステージサイズ
	private int floorSize;
	
	//残りの敵数
	private int enemyCount;
	
	//銃の座標取得
	private Transform gunPosition;
	
	//装備中の武器
	private GameObject nowWeapon;
	/// <summary>
	/// IDs 4 and 5 are melee IDs that never spend ammo or reload.
	/// </summary>
	public int nowWeaponID;
	
	//武器の向き調整
	private Array weaponsRotate = new Array();
	
	//武器の座標調整
	private Array weaponsPosition = new Array();
	
	//リロード中かどうか
	private bool isReloading;
	
	//補填待ちの武器
	private bool[] isRefillWaiting = new bool[6];
	
	/// <summary>
	/// Set at the end of Start outside the tutorial and cleared by GameOver.
	/// </summary>
	public bool isGameStart;
	
	//チュートリアルの際にOFFにする壁
	public GameObject TutorialWalls;
	
	//マップの色設定
	private Color MapColorBlue = new Color(0.153f,0.247f,0.868f,0.51f);
	/// <summary>
	/// Tint of the player marker; MapColorBlue marks visited cells.
	/// </summary>
	private Color MapColorYellow = new Color(1.000f,0.922f,0.016f,0.5f);
	
	//マップのブロック相参照配列
	private GameObject[,] MapBlocks;

	public GameObject FailureWindow;
	/// <summary>
	/// This floor's kills, which Goal adds to the stored "EnemyKill" total.
	/// </summary>
	public int EnemyKill = 0;
	
	/// <summary>
	/// Read once when the component is created, so the scope's size and centre follow the screen
	/// size at that moment.
	/// </summary>
	private int sw = Screen.width;
	private int sh = Screen.height;
	/// <summary>
	/// True while the minimap fills the screen; OnGUI hides the scope in that state.
	/// </summary>
	private bool mapCameraFlg;
	
	/// <summary>
	/// Maze cell size in world units, copied from MazeGenerator so UpdateMap can turn a position
	/// into a cell.
	/// </summary>
	private int WallSize;
	
	private GameObject MapPlayer;
	
	/// <summary>
	/// Runs before Start, so Start's reads of "Stage" and "Floor" already see the cheat values.
	/// </summary>
	public virtual void Awake(){
		
		//チュートリアルのチェック
		if(!isTutorial){
			// GetInt returns 0 for a missing key, so a first run counts as needing the tutorial.
			int tutorialFlg = PlayerPrefs.GetInt("Tutorial");
			if(tutorialFlg==0){
				isTutorial=true;
			}else{
				isTutorial=false;
			}
		}
		
		if(isCheat){
			PlayerPrefs.SetInt("Stage",CheatStage);
			PlayerPrefs.SetInt("Floor",CheatFloor);
		}
	}

	public virtual IEnumerator Start () {
		// timeScale is global and survives scene loads, so it is reset before anything here waits
		// or animates.
		Time.timeScale = 1;
		LifeBarWidth = LifeBar.pixelInset.width;

		// A missing stage or floor reads as 0 and falls back to 1.
		stageID = PlayerPrefs.GetInt("Stage");
		if(stageID==0){
			stageID = 1;
		}
		floorCount = PlayerPrefs.GetInt("Floor");
		if(floorCount==0){
			floorCount = 1;
		}
		
		//スカイボックス設定
		string[] Skyboxes = new string[]{"DSR","DSB","DSG","DSBWP"};
		
		GameObject mainCamera = Camera.main.gameObject;
		// The skybox index is stageID-1, so this array supports stages 1 to 4.
		RenderSettings.skybox = Resources.Load("Skybox/" + Skyboxes[stageID-1]) as Material;
		
		//DataObjectからデータを呼び出してきて関数に渡す.
		StageData StageData = GameObject.Find("DataObject").GetComponent(typeof(StageData)) as StageData;
		
		//総ステージ敵数　フロアサイズ　フロア生成方式　背景 を返す
		int[] data = StageData.getStageData(stageID,floorCount);
		enemyCount = data[0];
		floorSize = data[1];
		
		SendMessage("setEnemyCount",enemyCount);
		SendMessage("setFloorSize",floorSize);
		
		
		//プレイヤー情報の継続処理
		if(floorCount==1){
			PlayerHP = MaxPlayerHP;
			PlayerPrefs.SetInt("StageClear",0);
			PlayerPrefs.SetInt("EnemyKill",0);
			PlayerPrefs.SetInt("PlayTime",0);
		}else{
			int damage = MaxPlayerHP - PlayerPrefs.GetInt("PlayerHP");
			PlayerHPNom(damage);
		}
		
		//敵生成
		if(!isTutorial){
			// An enemy count of 0 marks a boss floor.
			if(enemyCount==0){
				bossBattle = true;
			}
			
			if(bossBattle){
				//ボスコールバック
				if(stageID>=4){
					// Three bosses, one unit apart at x 4, 5 and 6.
					for(int i = 0; i < 3; i++){
						Instantiate(Resources.Load("Enemy/" + bossNames[i]), new Vector3(4+i,0.14f,10),Quaternion.identity);
					}
				}else{
					Instantiate(Resources.Load("Enemy/" + bossNames[stageID-1]), new Vector3(5,0.14f,10),Quaternion.identity);
				}
				
							
				SendMessage("generateBossFloor");
			}else{
				//迷路生成
				SendMessage("generateNormalFloor");
				
				//マップ表示
				createMapWindow();
				
				//マップ準備完了してから敵を生成する
				GameObject enemy = GameObject.FindWithTag("Enemy");
			
				Physics.IgnoreLayerCollision(enemy.layer, enemy.layer);
			}
		}else{
			TutorialWalls.SetActiveRecursively(true);
		}
		
		//武器情報の取得
		WeaponData WeaponDataScript = GameObject.Find("DataObject").GetComponent(typeof(WeaponData)) as WeaponData;
		//impact = HIT数,interval=インターバル,ammo=弾数
		Array[] weaponData = WeaponDataScript.getWeaponDataAll();
		// Each weapon starts with a full magazine, because the third data entry sets both the
		// current and the max count. Weapons whose "Item_i" pref is above 0 get their select
		// button shown.
		for(int i = 0; i < weaponData.Length; i++){
			ammoCounts[i] = System.Convert.ToInt32(weaponData[i][2]);
			maxAmmoCounts[i] = System.Convert.ToInt32(weaponData[i][2]);
			
			//武器所持フラグチェック
			int itemFlg = PlayerPrefs.GetInt("Item_"+i);
			if(itemFlg>0){
				WeaponButtons[i].SetActiveRecursively(true);
			}
		}
		// nowWeaponID is still 0 here, so this loads the pistol's stats.
		setWeaponData();
		
		Vector3 camPos = GameObject.Find("MainCameraPosition").transform.position;
		// The camera glides to MainCameraPosition over 1.5 s while the banner shows.
		iTween.MoveTo(mainCamera,iTween.Hash("x",camPos.x,"y",camPos.y,"z",camPos.z, "time", 1.5f,"easetype", iTween.EaseType.easeInOutQuad));
		
		UILabel infoLabel = ReloadLabel.GetComponent(typeof(UILabel)) as UILabel;
		// ReloadLabel doubles as the floor banner for 2.5 seconds before it gets its reload text
		// back.
		infoLabel.text = "Floor"+floorCount;
		ReloadLabel.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(2.5f);
		
		ReloadLabel.SetActiveRecursively(false);
		infoLabel.text = "Reloading...";
		
		//リロードしてからゲーム開始
		GameObject.Find("PlayerObject").SetActiveRecursively(false);
		
		//銃情報取得
		gunPosition = GameObject.Find("GunPosition").transform;
		Vector3 gunFwd = gunPosition.forward;
		
		Quaternion rot = Quaternion.LookRotation(gunFwd);
		
		// The pistol (index 0) is parented under GunPosition so it follows the gun mount.
		// weaponsRotate must already hold entry 0.
		nowWeapon = Instantiate(Resources.Load("Weapon/"+weaponNames[0]),gunPosition.position,rot) as GameObject;
		nowWeapon.transform.parent = gunPosition;
		nowWeapon.transform.Rotate((Vector3)weaponsRotate[0]);
		
		nowWeaponID = 0;

		ReloadLabel.SetActiveRecursively(false);
		AmmoLabel.text = ammoCounts[nowWeaponID].ToString();
		AllAmmoLabel.text = getAllAmmo();
		
		Resources.UnloadUnusedAssets();

		// The tutorial gets a TutorialStart message instead, and isGameStart stays false, so
		// Update stays idle.
		if(!isTutorial){
			//ゲームスタート（タッチパッド有効化）
			isGameStart = true;
			TouchPadMask(true);		
		}else{
			//チュートリアルスクリプト起動
			gameObject.SendMessage("TutorialStart");
		}
	}
	
	/// <summary>
	/// Switches touch input on both virtual joysticks; GameOver passes false.
	/// </summary>
	public virtual void TouchPadMask(bool flg){
		Joystick left = GameObject.Find("LeftTouchPad").GetComponent(typeof(Joystick)) as Joystick;
		left.touchPad = flg;
		Joystick right = GameObject.Find("RightTouchPad").GetComponent(typeof(Joystick)) as Joystick;
		right.touchPad = flg;
	}
	
	public virtual void Update () {
		
		if(!isGameStart)return;
		UpdateMap();
		
		//死んだ時の処理
		if(PlayerHP<=0){
			// Pauses play while the revival window is open. With no revival item, GameOver clears
			// isGameStart before its first wait, so this branch runs only once.
			Time.timeScale = 0;
			int resFlg = PlayerPrefs.GetInt("Item_14");
			if(resFlg>0){
				ResurrectionWindow.SetActiveRecursively(true);
			}else{
				StartCoroutine(GameOver());
			}
		}else{
			//上画面に敵を生成させる
			if(generateTimeCount>EnemyGenerateTIme){
				SendMessage("GenerateEnemy");
				generateTimeCount=0;
			}
			generateTimeCount+=Time.deltaTime;
			
			//マップカメラをプレイヤーにつけて回す
			Vector3 camPos = MapCamera.transform.position;
			camPos.x = Player.transform.position.x;
			camPos.z = Player.transform.position.z;
			MapCamera.transform.position = camPos;
			
			//タッチパッドが触っているか判定
			if(Input.touches.Length > 0 || Input.GetButtonDown("Fire1")){
				//画面向きチェック
				//途中でやめるとアップデートが停止されてしまう.OnGUIを常に描画しない対応をした上で有効化
				if(mapCameraFlg == true){
					sizeChangeMapCamera();
				}
			}
			
			//リロードしていなかったら、攻撃可能化チェック

			//リロード判定
			if(ammoCounts[nowWeaponID]<=0 && !isReloading && (nowWeaponID != 4 && nowWeaponID != 5)){
				StartCoroutine(Reload());
			}
			
			if(this.ShotButton.shooting && !isReloading){
				// An attackInterval of 0 means no shot has been fired since the weapon data was
				// loaded. With an interval of 1.0 and the last shot at 10.0, the next shot fires
				// once fixedTime passes 11.0.
				if(Time.fixedTime-attackInterval > weaponInterval || attackInterval==0){
					attackInterval = Time.fixedTime;
					audio.PlayOneShot(SE[2]);
					HitEffect();
				}
			}
			
			//Max数以上は上限を超えないように設定
			if(ammoCounts[nowWeaponID] > maxAmmoCounts[nowWeaponID]){
				ammoCounts[nowWeaponID] = maxAmmoCounts[nowWeaponID];
			}
			
			AmmoLabel.text = ammoCounts[nowWeaponID].ToString();
			AllAmmoLabel.text = getAllAmmo();
			
			//回復アイテムと蘇生アイテムの回数更新
			if(Time.frameCount % 60 == 0){
				int healCount = PlayerPrefs.GetInt("Item_13");
				HealLabel.text = healCount.ToString();
				int resCount = PlayerPrefs.GetInt("Item_14");
				ResurrectionCount.text = resCount.ToString();
			}
		}
	}
	
	public virtual void OnGUI(){
		//OnGUIの表示の切り替えでずっと表示されない問題設定
		//ゲームスタートの設定を行うことでずっと表示される対応
		if(!mapCameraFlg&&isGameStart==true||isTutorial==true){
			// The side is 1/15 of the screen width, centred: on a 960x640 screen that gives a
			// 64-pixel square at x 448, y 288.
			GUI.DrawTexture(new Rect(sw/2-sw/15/2,sh/2-sw/15/2,sw/15,sw/15),ScopeTexture);	
		}
	}
	
	/// <summary>
	/// Returns "∞" for IDs 0 and 4, the stored stock from Item_10 to Item_12 for IDs 1 to 3, and
	/// null for any other ID.
	/// </summary>
	public virtual string getAllAmmo(){
		string num = null;
		switch(nowWeaponID){
		case 0:
			num = "∞";
			break;
		case 1:
			num = PlayerPrefs.GetInt("Item_10").ToString();
			break;
		case 2:
			num = PlayerPrefs.GetInt("Item_11").ToString();
			break;
		case 3:
			num = PlayerPrefs.GetInt("Item_12").ToString();
			break;
		case 4:
			num = "∞";
			break;
		default:
			break;
		}
		return num;
	}
	
	/// <summary>
	/// Takes one magazine's worth from the current weapon's stored stock and returns how many
	/// rounds go in. The pistol always returns a full magazine and leaves PlayerPrefs alone.
	/// </summary>
	public virtual int setAllAmmo(){
		//補填可能な弾数を取得
		int allAmmoCount;
		int supplyAmmo;
		
		int newSupplyCount=0;
		
		int maxAmmo = maxAmmoCounts[nowWeaponID];
		
		switch(nowWeaponID){
		case 0:
			newSupplyCount = maxAmmo;
			break;
		case 1:
			allAmmoCount = PlayerPrefs.GetInt("Item_10");
			// With a max of 8 and a stock of 20, 12 is stored and 8 returned. With a stock of 5,
			// supply is -3, so 5 is returned and the stock becomes 0. An empty stock returns 0.
			supplyAmmo = allAmmoCount - maxAmmo;
			if(supplyAmmo<0){
				newSupplyCount = maxAmmo + supplyAmmo;
				supplyAmmo = 0;
			}else{
				newSupplyCount = maxAmmo;
			}
			PlayerPrefs.SetInt("Item_10",supplyAmmo);
			break;
		case 2:
			allAmmoCount = PlayerPrefs.GetInt("Item_11");
			supplyAmmo = allAmmoCount - maxAmmo;
			if(supplyAmmo<0){
				newSupplyCount = maxAmmo + supplyAmmo;
				supplyAmmo = 0;
			}else{
				newSupplyCount = maxAmmo;
			}
			PlayerPrefs.SetInt("Item_11",supplyAmmo);
			break;
		case 3:
			allAmmoCount = PlayerPrefs.GetInt("Item_12");
			supplyAmmo = allAmmoCount - maxAmmo;
			if(supplyAmmo<0){
				newSupplyCount = maxAmmo + supplyAmmo;
				supplyAmmo = 0;
			}else{
				newSupplyCount = maxAmmo;
			}
			PlayerPrefs.SetInt("Item_12",supplyAmmo);
			break;
		default:
			break;
		}
		
		return newSupplyCount;
	}
	
	/// <summary>
	/// Blocks firing, takes rounds from the stock, then after 3 scaled seconds fills the magazine
	/// of the weapon that started the reload.
	/// </summary>
	public virtual IEnumerator Reload(){
		
		isReloading = true;
		ReloadLabel.SetActiveRecursively(true);
		
		// Captured so the refill lands on this weapon even if the player switches during the wait.
		int weaponID = nowWeaponID;
		// A weapon whose refill is still on its way takes no second one from the stock; that
		// refill clears the label and the flag.
		if(isRefillWaiting[weaponID])yield break;
		int ammoSupply = setAllAmmo();
		// With nothing to load, Reload stops here with isReloading still true and the label shown.
		// WeaponChange is what clears them.
		if(ammoSupply == 0)yield break;
		
		isRefillWaiting[weaponID] = true;
		audio.PlayOneShot(SE[4]);
		yield return new WaitForSeconds(3);
		
		isRefillWaiting[weaponID] = false;
		// The refill goes to the weapon that it was taken for; after a weapon change the
		// label and the flag belong to the new weapon.
		ammoCounts[weaponID] = ammoSupply;
		if(weaponID == nowWeaponID){
			ReloadLabel.SetActiveRecursively(false);
			isReloading = false;
		}
	}
	
	//クリア時
	public virtual void Goal(){
		//残りの敵を計算する場合はPlayerHPを記録しておく
		PlayerPrefs.SetInt("PlayerHP", PlayerHP);
			
		//クリアしたフロア数
		floorCount++;
		// The floor is advanced before the lookup, so getStageData describes the next floor.
		PlayerPrefs.SetInt("Floor",floorCount);
		PlayerPrefs.SetInt("EnemyKill",PlayerPrefs.GetInt("EnemyKill")+EnemyKill);
		// The seconds spent on this floor, added to the stored total as a whole number.
		PlayerPrefs.SetInt("PlayTime",(int)(PlayerPrefs.GetInt("PlayTime")+Time.timeSinceLevelLoad));
		
		StageData StageData = GameObject.Find("DataObject").GetComponent(typeof(StageData)) as StageData;
		
		//総ステージ敵数　フロアサイズ　フロア生成方式　背景 を返す
		int[] data = StageData.getStageData(stageID,floorCount);
		int nextEnemyCount = data[0];
		
		// A next floor with no enemies is the boss floor, reached through the "Arrival" scene;
		// otherwise "Main" loads another maze floor.
		if(nextEnemyCount==0){
			FadeController.FadeScene("Arrival");
		}else{
			FadeController.FadeScene("Main");
		}
	}
	
	/// <summary>
	/// Applies damage without a flash, an invincibility check or a clamp, starting from the current
	/// width: with a full width of 200 and damage 30, the bar becomes 140.
	/// </summary>
	public virtual void PlayerHPNom(int damage){
		PlayerHP -= damage;
		// The bar loses LifeBarWidth/MaxPlayerHP per HP point.
		float per = LifeBar.pixelInset.width - damage * (LifeBarWidth/MaxPlayerHP);
		Rect lifeRect = LifeBar.pixelInset;
		lifeRect.width =  per;
		LifeBar.pixelInset = lifeRect;
	}
	
	/// <summary>
	/// Uses the same bar math as PlayerHPNom, plus a red flash and a zero clamp on the width.
	/// PlayerHP itself can go negative, and Update treats any value at or below 0 as death.
	/// </summary>
	public virtual void PlayerDamage(int damage){
		// Either the 3-second invincibility set in Resurrection or the cheat blocks damage.
		if(isMuteki || isCheat)return;
		StartCoroutine(Flash());
		
		PlayerHP -= damage;
		
		float per = LifeBar.pixelInset.width - damage * (LifeBarWidth/MaxPlayerHP);
		Rect lifeRect = LifeBar.pixelInset;
		lifeRect.width =  per;
		
		LifeBar.pixelInset = lifeRect;
		
		if(LifeBar.pixelInset.width < 0){
			Rect lifeRect2 = LifeBar.pixelInset;
			lifeRect2.width =  0;
			LifeBar.pixelInset = lifeRect2;
		}
	}
	
	//画面を赤くする
	public virtual IEnumerator Flash(){
		// The overlay stays for 0.1 scaled seconds.
		DamageFlash.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.1f);
		DamageFlash.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Toggles the map camera between the full screen and a small corner.
	/// </summary>
	public virtual void sizeChangeMapCamera(){
		//サイズ変更とCullingMask設定
		if(!mapCameraFlg){
			mapCameraFlg = true;
			// Full screen: NGUI culling mask 0 hides every HUD layer.
			MapCamera.camera.rect = new Rect(0,0,1,1);
			(GameObject.Find("NGUICamera").GetComponent(typeof(Camera)) as Camera).cullingMask = 0;
		}else{
			mapCameraFlg = false;
			// The rect is in normalized viewport units: 3% from the left, 65% from the bottom, 30%
			// of each dimension. The NGUI mask goes back to HUD layer 8 only.
			MapCamera.camera.rect = new Rect(0.03f,0.65f,0.3f,0.3f);
			(GameObject.Find("NGUICamera").GetComponent(typeof(Camera)) as Camera).cullingMask = 1<<8;
		}
	}
	
	//攻撃可能かどうかチェック
	public virtual void Attack(){
		//ゲームスタートか、チュートリアルでなかったら無効化
		if(!isGameStart&&!isTutorial)return;
		
		//リロードしていなかったら、攻撃可能化チェック
		if((Time.fixedTime-attackInterval < weaponInterval) && attackInterval!=0)return;
		
		//リロード中であれば、攻撃を無効化
		if(isReloading)return;
		
		// The time is stamped before the ID check, so with ID 2 this call only restarts the
		// cooldown; ID 2 fires through the held-fire path in Update.
		attackInterval = Time.fixedTime;
		
		GameObject gun_shot = GameObject.Find("gun_shot");
		if(nowWeaponID!=2){
			HitEffect();
			// gun_shot receives the weapon ID along with the shot.
			gun_shot.SendMessage("WeaponShot",nowWeaponID);
			gun_shot.audio.Play();
		}
	}
	
	//レイキャスト発射する武器が装備されていれば発射
	public virtual void HitEffect(){
		
		// Non-melee weapons spend one round. The grenade launcher (3) stops right after spending
		// it.
		if(nowWeaponID!=4&&nowWeaponID!=5){
			ammoCounts[nowWeaponID] = ammoCounts[nowWeaponID]-1;
		}
		
		//グレネードランチャーは別処理
		if(nowWeaponID == 3)return;
		
		RaycastHit hit = new RaycastHit();
		
		//間隔と座標の設定
		float impactRange = 0.15f;
		int shotCount = 0;
		
		float eps = -0.02f;
		Vector3 hitNormal;
		Vector3 hitPos;
		
		//武器データからダメージを検出
		if(nowWeaponID == 4 || nowWeaponID == 5){
			// Melee hits every Enemy or Boss collider within 2.5 units and within 90 degrees of
			// the player's forward direction, a half-sphere in front.
			Collider[] hitColliders = Physics.OverlapSphere(Player.transform.position,2.5f);
			if(hitColliders != null){
				for(int i = 0; i <hitColliders.Length; i++){

					if(hitColliders[i].tag == "Enemy" || hitColliders[i].tag == "Boss"){
						float angle = Vector3.Angle(hitColliders[i].transform.position - Player.transform.position ,Player.transform.forward);
						if(angle <= 90){
							
							hitColliders[i].gameObject.SendMessage("Damage",PlayerPower);

							Vector3 pos = hitColliders[i].transform.position;
							// Blood is placed at a fixed height of 1.3, whatever the target's
							// size.
							pos.y = 1.3f;
							
							Instantiate(bloodParticle, pos,Quaternion.FromToRotation(Vector3.up, -Player.transform.forward));
							
							// ID 4 plays one sound. ID 5 plays two and sends GuitarHit to regular
							// enemies only.
							if(nowWeaponID == 4){
								audio.PlayOneShot(SE[3]);
							}else{
								audio.PlayOneShot(SE[12]);
								audio.PlayOneShot(SE[13]);
								
								//敵の場合は文字表示する
								if(hitColliders[i].tag == "Enemy")hitColliders[i].gameObject.SendMessage("GuitarHit");
							}
						}
					}	
				}
			}
		}else{
			// The loop runs shotCount+1 times: 6 spread rays for the shotgun (ID 1), or 1 straight
			// ray otherwise.
			if(nowWeaponID == 1)shotCount = 5;
			for(int i = 0; i <= shotCount; i++){
				Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
				if(shotCount !=0){
					// Each direction component jitters by up to ±0.15; Raycast doesn't need a
					// normalized vector.
					forward.x += Random.Range(-impactRange, impactRange);
					forward.y += Random.Range(-impactRange, impactRange);
					forward.z += Random.Range(-impactRange, impactRange);
				}
				
				if(Physics.Raycast(Camera.main.transform.position, forward,out hit)){
					
					hitNormal = hit.normal;
					// eps is negative, so the particle sits 0.02 inside the surface.
					hitPos = hit.point + hit.normal * eps;
					
					if(hit.collider.tag == "Enemy"){
						// Enemies are damaged through their Enemy component and bosses through
						// SendMessage; anything else hit gets wood particles.
						hit.collider.GetComponent<Enemy>().Damage(PlayerPower);
						Instantiate(bloodParticle,hitPos,Quaternion.FromToRotation(Vector3.up,hitNormal));
					} else if(hit.collider.tag == "Boss"){
						hit.collider.SendMessage("Damage",PlayerPower);
						Instantiate(bloodParticle,hitPos,Quaternion.FromToRotation(Vector3.up,hitNormal));
					} else {
						Instantiate(woodParticle,hitPos,Quaternion.FromToRotation(Vector3.up,hitNormal));
					}
				}
			}
		}
	}
	
	//武器変更
	public virtual void WeaponChange(int id){
		//武器するしない切り替え
		WeaponChangeUI();
		
		//保存しておかないと、リロードの時に違うパラメーターが読まれる。
		PlayerPrefs.SetInt("NowWeapon",id);
		
		//装備している武器を次の武器に切り替える。
		Destroy(nowWeapon);
		
		//銃情報取得
		Vector3 gunFwd = gunPosition.forward;
		
		Quaternion rot = Quaternion.LookRotation(gunFwd);
		
		// id indexes weaponNames, weaponsRotate and weaponsPosition; the last two hold six
		// entries, so id must be 0 to 5.
		nowWeapon = Instantiate(Resources.Load("Weapon/"+weaponNames[id]),gunPosition.position,rot) as GameObject;
		nowWeapon.transform.parent = gunPosition;
		nowWeapon.transform.Rotate((Vector3)weaponsRotate[id]);
		nowWeapon.transform.Translate((Vector3)weaponsPosition[id]);
		
		// Must be set before setWeaponData, which reads it.
		nowWeaponID = id;
		
		setWeaponData();
		// Switching weapons ends the reload wait for the new weapon; a reload in progress still
		// refills only the old weapon's magazine.
		isReloading = false;
		
		ReloadLabel.SetActiveRecursively(false);
		
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void WeaponChangeUI(){
		//プレイ中しか実行できなくする		
		if(!isGameStart&&!isTutorial)return;
		
		// WeaponChange calls this first, so picking a weapon while the window is open closes it.
		Camera Camera = (GameObject.Find("NGUICamera").GetComponent(typeof(Camera)) as Camera);

		// 1<<8 is the HUD-only mask; adding layer 10 shows the weapon select window.
		if(Camera.cullingMask == 1<<8){
			// Adds layer 10 to the HUD mask to show the weapon select window.
			Camera.cullingMask = (1<<8)+(1<<10);
			audio.PlayOneShot(SE[0]);
		}else{
			Camera.cullingMask = 1<<8;
			audio.PlayOneShot(SE[1]);
		}
	}
	
	/// <summary>
	/// The first data entry is power and the second is the interval; the second must be a boxed
	/// float, since the cast unboxes it directly. Resetting attackInterval lets the new weapon fire
	/// at once.
	/// </summary>
	public virtual void setWeaponData(){
		WeaponData WeaponData = GameObject.Find("DataObject").GetComponent(typeof(WeaponData)) as WeaponData;
		Array data = WeaponData.getWeaponData(nowWeaponID);
		
		PlayerPower = System.Convert.ToInt32(data[0]);
		weaponInterval = (float)data[1];
		
		attackInterval = 0;
	}
	
	//ゲーム中に回復を行う
	public virtual IEnumerator Heal(){
		if(!isGameStart && !isTutorial)yield break;
		// Using the item at full HP does nothing and keeps the item.
		if(PlayerHP >= MaxPlayerHP)yield break;
		int healCount = PlayerPrefs.GetInt("Item_13");
		
		if(healCount <= 0)yield break;
		healCount--;
		PlayerPrefs.SetInt("Item_13",healCount);
		
		Rect lifeRect = LifeBar.pixelInset;
		// Restores the bar and HP to full, however much damage was taken.
		lifeRect.width=  LifeBarWidth;
		LifeBar.pixelInset = lifeRect;
		
		HealLabel.text = healCount.ToString();
		audio.PlayOneShot(SE[5]);
		PlayerHP = MaxPlayerHP;
		
		HealParticle.SetActiveRecursively(true);
		yield return new WaitForSeconds(3);
		
		HealParticle.SetActiveRecursively(false);
		
	}

	/// <summary>
	/// Spends one revival item, refills HP and the bar, closes the window and resumes time, then
	/// gives 3 seconds of invincibility. Update opens the window only when the count is above 0.
	/// </summary>
	public virtual IEnumerator Resurrection(){
		int resCount = PlayerPrefs.GetInt("Item_14");
		
		resCount--;
		PlayerPrefs.SetInt("Item_14",resCount);
		ResurrectionCount.text = resCount.ToString();
		
		Rect lifeRect = LifeBar.pixelInset;
		lifeRect.width=  LifeBarWidth;
		LifeBar.pixelInset = lifeRect;
		
		audio.PlayOneShot(SE[5]);
		PlayerHP = MaxPlayerHP;
		
		ResurrectionWindow.SetActiveRecursively(false);
		
		// Time must resume first: the 3-second wait counts scaled time and would not advance at
		// timeScale 0.
		Time.timeScale = 1;
		
		ResurrectionParticle.SetActiveRecursively(true);
		
		//無敵化
		isMuteki = true;
		yield return new WaitForSeconds(3);
		isMuteki = false;
		
		ResurrectionParticle.SetActiveRecursively(false);
	}
	
	//オートエイミング
	public virtual void AutoAiming(){
		//周りにいる敵を探す
		Collider[] hitColliders = Physics.OverlapSphere(Player.transform.position,10);

		if(hitColliders==null)return;
		
		// Goes through the colliders in the order returned and aims at the first Enemy or Boss
		// with an unblocked line, not the nearest one.
		for(int i = 0; i <hitColliders.Length; i++){
			if(hitColliders[i].tag == "Enemy" || hitColliders[i].tag == "Boss"){
		        //射線チェック	
		        if(Physics.Linecast(Player.transform.position,hitColliders[i].gameObject.transform.position)==false){
					//射線が通っていたら、敵の方向を向く
					Vector3 targetPos = hitColliders[i].transform.FindChild("EnemyTarget").transform.position;
					Vector3 aimPos = targetPos;
					// The player yaws toward the target at height 0, and the x and z rotation
					// components are zeroed to keep the body upright. The camera then pitches
					// toward the full target position.
					targetPos.y = 0;
					Player.transform.LookAt(targetPos);
					Quaternion localRot = Player.transform.localRotation;
					localRot.x =0;
					Player.transform.localRotation = localRot;
					localRot = Player.transform.localRotation;
					localRot.z =0;
					Player.transform.localRotation = localRot;
					Camera.main.transform.LookAt(aimPos);
					break;
				}
			}
		}
	}
	
	//マップを表示する
	public virtual void createMapWindow(){
		int div = 30;
		
		// Sizes are scaled against a reference floor size of 16: floorSize 32 gives nowSize 2,
		// block spacing 15 and block scale 0.5.
		float nowSize = (float)floorSize / 16;
		
		div = (int)(div / nowSize);
		
		MazeGenerator scrp = GetComponent(typeof(MazeGenerator)) as MazeGenerator;
		WallSize = (int)scrp.wallSize;
		int[,] mazeData = scrp.getMazeData();
		
		int width = mazeData.GetLength(0);
		int height = mazeData.GetLength(1);
		
		MapBlocks = new GameObject[width,height];
		
		float size = 1.0f/nowSize;
		
		for(int i = 0; i < width; i++){
			for(int j = 0; j < height; j++){
				
				// Only cells with value 0 get a block; other entries of MapBlocks stay null.
				if(mazeData[i,j] == 0){
					GameObject block = Instantiate(MapBlock,Vector3.zero,Quaternion.identity) as GameObject;
					block.transform.parent = MapWindow.transform;
					block.transform.localPosition = new Vector3(i*div,j*div,0);
					block.transform.localScale = new Vector3(size,size,size);
					
					MapBlocks[i,j] = block;
				}
			}
		}

		// The player marker uses the same prefab, tinted yellow.
		MapPlayer = Instantiate(MapBlock,Vector3.zero,Quaternion.identity) as GameObject;
		MapPlayer.transform.parent = MapWindow.transform;
		(MapPlayer.GetComponent(typeof(UISprite)) as UISprite).color = MapColorYellow;
		MapPlayer.transform.localScale = new Vector3(size,size,size);
	}
	
	//マップの表示状態を更新する
	public virtual void UpdateMap(){
		
		//ボスバトルの場合は処理しない
		if(bossBattle)return;
		
		Vector2 point;
		
		// Converts world x and z to a cell. WallSize/2 is integer division: with WallSize 4 and x
		// 10, floor((10-2)/4)+1 = 3.
		point.x = Mathf.Floor((Player.transform.position.x - WallSize/2) / WallSize) + 1;
		point.y = Mathf.Floor((Player.transform.position.z - WallSize/2) / WallSize) + 1;
		
		// Positions past the grid's far edges leave the map unchanged.
		if(MapBlocks.GetLength(0) <= point.x)return;
		if(MapBlocks.GetLength(1) <= point.y)return;

		(MapBlocks[(int)point.x,(int)point.y].GetComponent(typeof(UISprite)) as UISprite).color = MapColorBlue;
		
		// The player's cell must hold a block, meaning a 0 cell in the maze data.
		MapPlayer.transform.position = MapBlocks[(int)point.x,(int)point.y].transform.position;
	}
	
	//蘇生を諦める場合、次の敵が居ない判定処理
	public virtual void GameOverClick(){
		StartCoroutine(GameOver());
	}
	
	//リザルト処理
	public virtual IEnumerator GameOver(){
		
		// Clearing isGameStart stops Update, so the death branch doesn't start this again.
		// timeScale goes back to 1 so the waits below advance.
		isGameStart = false;
		Time.timeScale = 1;

		DeadCamera.SetActiveRecursively(true);
		GameObject.Find("PlayerObject").SetActiveRecursively(false);
		TouchPadMask(false);
		
		audio.PlayOneShot(SE[6]);
		yield return new WaitForSeconds(1f);
		
		FailureWindow.SetActiveRecursively(true);
		audio.PlayOneShot(SE[10]);
		yield return new WaitForSeconds(1f);
		HomeButton.SetActiveRecursively(true);	
	}
	
	//カウントアップ処理
	public virtual void CountUp(UILabel label,int reward,float second,int speed){
		// The label must hold an integer. The reward is added in one step.
		int num = int.Parse(label.text);
		
		num += reward;
		
		label.text = num.ToString();
		audio.PlayOneShot(SE[9]);
	}
	
	//ホームへ戻る場合には必ずEnemyKillをプリファレンスに記録してから行うこと
	public virtual void Home(){
		FadeController.FadeScene("Select");
	}
	
	public virtual void Shop(){
		FadeController.FadeScene("Shop");
	}
	
	/// <summary>
	/// Fills the six rotation and offset entries that Start and WeaponChange apply to a newly
	/// spawned weapon; Start's pistol spawn reads entry 0.
	/// </summary>
	public virtual void Main(){
		//武器の回転量・位置座標		
		weaponsRotate[0] = new Vector3(270,0,0);
		weaponsRotate[1] = new Vector3(0,275,1);
		weaponsRotate[2] = new Vector3(0,275,0);
		weaponsRotate[3] = new Vector3(0,0,0);
		weaponsRotate[4] = new Vector3(60,180,135);
		weaponsRotate[5] = new Vector3(0,0,0);
		
		weaponsPosition[0] = new Vector3(0,0,0);
		weaponsPosition[1] = new Vector3(0,-2.2f,0);
		weaponsPosition[2] = new Vector3(0,-0.35f,0);
		weaponsPosition[3] = new Vector3(0,0,-0.25f);
		weaponsPosition[4] = new Vector3(-0.15f,-0.15f,0.15f);
		weaponsPosition[5] = new Vector3(0,0,0);
	}
}
