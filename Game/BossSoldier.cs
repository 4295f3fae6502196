/*
 * Drives a machine-gun boss that, outside the "Arrival" demo scene, applies gravity, faces the
 * player unless firing and, when idle, randomly starts either a machine-gun burst or a short
 * escape. The action flag is the lock: Action returns while it is set, and each coroutine sets it
 * at its start and clears it at its end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossSoldier : MonoBehaviour {

	private Animator anim;
	private GameObject player;
	private MainController MainController;
	private Vector3 direction;
	private CharacterController character;

	private bool attacking;

	private Vector3 vel;

	public int machineGunDamage;

	public int HP;

	public AudioClip[] SE;

	public GameObject DeadObject;
	private Vector3 rollingForward;
	
	private bool punching = false;
	private bool machineGun = false;
	private bool escaping = false;
	private bool action = false;

	private string thisScene; //現在のシーン

	private int stageID;
	private int[] actionPercent = new int[2];

	public void Start () {
		thisScene = Application.loadedLevelName;
		
		character = GetComponent(typeof(CharacterController)) as CharacterController;
		player = GameObject.FindWithTag("Player");

		//ゲーム中
		if(thisScene != "Arrival") MainController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MainController>();
		
		anim = GetComponent(typeof(Animator)) as Animator;
		
		Vector3 lookPos = player.transform.position;
		lookPos.y = 0.5f;
		transform.LookAt(lookPos);

		//パラメータ取得
		stageID = PlayerPrefs.GetInt("Stage");
		// Row 3 of the enemy parameters supplies HP, machineGunDamage and the action percentages.
		int[] param = (GameObject.Find("DataObject").GetComponent(typeof(EnemyData)) as EnemyData).getEnemyParam(3);
		HP		= param[0];
		machineGunDamage = param[1];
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
				// Clearing the tag before the deferred Destroy keeps this boss out of the count
				// that decides the clear.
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
				// Facing stays frozen while machineGun is set, so the whole burst fires along the
				// heading held when MachineGun started.
				if (!machineGun){
					Vector3 lookPos = player.transform.position;
					lookPos.y = 0.5f;
					transform.LookAt(lookPos);
				}

				Action();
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
		action = true;
		escaping = true;
		float randRot = 12;
		Vector3 randDir = transform.forward;
		randDir *= Random.Range(-randRot, randRot);
		transform.LookAt(transform.position + randDir);
		anim.Play("Escape");
		yield return new WaitForSeconds(1.5f);
		escaping = false;
		action = false;
	}

	//機銃攻撃
	public IEnumerator MachineGun() {
		action = true;
		machineGun = true;
		anim.Play("MachineGun");
		yield return new WaitForSeconds(1.5f);
		audio.PlayOneShot(SE[0]);

		//銃撃エフェクト
		GunParticles GunParticles = GameObject.Find("gun_shot_enemy").GetComponent(typeof(GunParticles)) as GunParticles;
		GunParticles.ChangeState(true);

		RaycastHit hit = new RaycastHit();
		Vector3 myPos = new Vector3();
		// Twenty rays 0.05 s apart make a one-second burst; each ray whose first hit is tagged
		// Player deals machineGunDamage, so a damage of 2 with every ray hitting totals 40.
		for(var i = 0; i < 20; i++){
			yield return new WaitForSeconds(0.05f);
			myPos = transform.position;
			myPos.y = 0.5f;
			if(Physics.Raycast(myPos, transform.forward, out hit, 50)){
				if(hit.collider.tag == "Player"){
					//デモシーンではダメージなし
					if(thisScene != "Arrival") MainController.PlayerDamage(machineGunDamage);
				}
			}
		}

		GunParticles.ChangeState(false);

		// The boss stays still for two more seconds before action is cleared.
		yield return new WaitForSeconds(2);
		machineGun = false;
		action = false;
	}

	public void Action(){
		if(action == true) return;
		attacking = true;

		float rand = Random.value;
		rand = rand * 100;
		// Only actionPercent[0] is compared: a roll below it fires, and any other roll escapes.
		if(rand < actionPercent[0]) StartCoroutine(MachineGun());
		else StartCoroutine(Escape());
	}

	//ダメージ
	public void Damage(int damage) {
		HP -= damage;
	}

	//到着演出時の攻撃
	public void ArrivalAction(){
        StartCoroutine(MachineGun());
    }
}
