/*
 * Drives a ranged boss that, outside the "Arrival" demo scene, applies gravity, turns toward the
 * player and, when idle, randomly starts either a laser-sighted gunshot or a short escape. The
 * attacking flag is the lock: Attack sets it and then returns while it stays set, and each
 * coroutine clears it at its end. ArrivalAction lets the demo scene fire a shot that deals no
 * damage because MainController is not looked up there.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossPolice : MonoBehaviour {
	
	public float speed;
	public int punchDamage;
	public int gunshotDamage;
	public GameObject gunSite;
	private LaserSite LaserSite;

	private Animator anim;
	private GameObject player;
	private MainController MainController;
	private Vector3 direction = Vector3.zero;
	private CharacterController character;

	private bool attacking;

	private int HP = 100;
	private int Power = 10;

	public AudioClip[] SE;

	public GameObject DeadObject;
	private Vector3 vel;
	
	private bool moving = false;
	private Vector3 playerPos;
	private bool shooting = false;
	private bool escaping = false;
	
	private string thisScene; //現在のシーン
	
	private int stageID;
	private int[] actionPercent = new int[2];
	private int runState = Animator.StringToHash("Base Layer.Run");
	
	public void Start () {
		thisScene = Application.loadedLevelName;
		
		character = GetComponent(typeof(CharacterController)) as CharacterController;
		player = GameObject.FindWithTag("Player");
		
		//ゲーム中
		if(thisScene != "Arrival") MainController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MainController>();
		
		anim = GetComponent(typeof(Animator)) as Animator;
		
		playerPos = player.transform.position;
		transform.LookAt(playerPos);
		
		//パラメータ取得
		stageID = PlayerPrefs.GetInt("Stage");
		// Row 1 of the enemy parameters supplies HP, gunshotDamage and the action percentages;
		// speed and punchDamage keep their Inspector values.
		int[] param = (GameObject.Find("DataObject").GetComponent(typeof(EnemyData)) as EnemyData).getEnemyParam(1);
		HP		= param[0];
		gunshotDamage = param[1];
		actionPercent[0] = param[4];
		actionPercent[1] = param[5];
		//最終ボス
		if(stageID == 4){
			HP = 350;
		}
	}

	public void Update () {
		if(thisScene == "Arrival") return;//デモシーン
		if(!MainController.isGameStart) return;

		if(HP <= 0){
			//最終ボス
			if(stageID == 4){
				gameObject.tag = "Untagged";
				Destroy(gameObject);
				GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
				if(bosses.Length <= 0){
					MainController.isGameStart = false;
					FadeController.FadeScene("Clear");
				}
			}else{
				MainController.isGameStart = false;
				FadeController.FadeScene("Clear");
			}
		} else{
			//重力
			if (!character.isGrounded) {
				vel.y += Physics.gravity.y * Time.deltaTime;
				character.Move(vel * Time.deltaTime);
			} else vel.y = 0;
			
			if (!escaping){
				//向きの制御
				playerPos = player.transform.position;
				playerPos.y = 0;

				if(!shooting){
					// Each frame, the body turns half the remaining angle toward the player, or
					// only a tenth while shooting, so the aim lags behind a moving player during
					// the 1.2 s wind-up.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerPos - transform.position), 0.5f);
				}else{
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerPos - transform.position), 0.1f);
					// The gun sight turns from the body's rotation toward the line from the sight
					// to the player.
					gunSite.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerPos - gunSite.transform.position), 0.1f);
				}
				//移動と行動選択
				if (moving && Vector3.Distance(playerPos, transform.position) > 2){
					character.Move(transform.forward * speed);
					anim.SetBool("Run", true);
					anim.Play("Run");
				} else if (moving) anim.SetBool("Run", false);

				Attack();
			}
		}
	}
	
	public void OnControllerColliderHit (ControllerColliderHit hit) {
		if(hit.collider.tag == "Wall"){
			transform.LookAt(transform.position - transform.forward);
		}
	}
	

	//逃げる
	public IEnumerator Escape() {
		// Escape does not set attacking; Attack has already set it, and the flag is cleared after
		// the two-second turn.
		escaping = true;
		float randRot = 12;
		Vector3 randDir = transform.forward;
		randDir *= Random.Range(-randRot, randRot);
		transform.LookAt(transform.position + randDir);
		anim.Play("Escape");
		yield return new WaitForSeconds(2);
		escaping = false;
		attacking = false;
	}

	//殴り攻撃
	public IEnumerator Punch() {
		moving = true;
		yield return new WaitForSeconds(3);
		moving = false;
		anim.Play("ZombiePunch");
		yield return new WaitForSeconds(1);
		
		//攻撃中に移動したかもしれないからダメージ範囲内かを再チェック
		Vector3 befPlayerPos = player.transform.position;
		befPlayerPos.y = 0;
		Vector3 myPos = transform.position;
		myPos.y = 0;
		if(Vector3.Distance(befPlayerPos, myPos) < 3){
			audio.PlayOneShot(SE[0]);
			MainController.PlayerDamage(punchDamage);
		}

		attacking = false;
	}
	
	//銃撃
	public IEnumerator GunShot() {
		shooting = true;
		// LaserSwitch is sent once before the shot and again after it.
		gunSite.SendMessage("LaserSwitch");
		anim.Play("GunShot");
		yield return new WaitForSeconds(1.2f);
		audio.PlayOneShot(SE[1]);
		
		RaycastHit hit = new RaycastHit();
		Vector3 myPos = transform.position;
		myPos.y = 0.5f;
		// The ray starts at height 0.5 and runs 50 units along the current facing; only the first
		// collider hit counts, so anything between the boss and the player takes the shot instead.
		if(Physics.Raycast(myPos, transform.forward, out hit, 50)){
			if(hit.collider.tag == "Player"){
				Debug.Log("GunShot HIT"+hit.collider.name);
				//デモシーンではダメージなし
				if(thisScene != "Arrival") MainController.PlayerDamage(gunshotDamage);
			}
		}
		
		gunSite.SendMessage("LaserSwitch");
		
		// A two-second pause follows the shot before attacking is cleared and a new choice can be
		// made.
		yield return new WaitForSeconds(2);
		shooting = false;
		attacking = false;
	}
	
	public void Attack(){
		if(attacking == true) return;
		attacking = true;
		
		float rand = Random.value;
		rand = rand * 100;
		Debug.Log(rand);
		// Only actionPercent[0] is read: with a value of 40, a roll below 40 shoots and any other
		// roll escapes.
		if(rand < actionPercent[0]) StartCoroutine(GunShot());
		else StartCoroutine(Escape());
	}

	//ダメージ
	public void Damage(int damage) {
		HP -= damage;
		Debug.Log("EnemyHP:"+HP);
	}
	
	//到着演出時の攻撃
	public void ArrivalAction(){
		StartCoroutine(GunShot());
	}
}
