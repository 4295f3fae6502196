/*
 * Drives a melee boss that, outside the "Arrival" demo scene, applies gravity each frame, turns to
 * face the player and, when idle, randomly starts a punch chase, a straight roll or a short
 * escape. The action flag is the shared lock: Action returns while it is set, and each coroutine
 * sets it at its start and clears it at its end, so only one behaviour runs at a time. Damage
 * lowers HP, and Update checks for defeat on its next run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossBoy : MonoBehaviour {

	private Animator anim;
	private GameObject player;
	private MainController MainController;
	private Vector3 direction;
	private CharacterController character;

	private bool attacking;

	private Vector3 vel;

	public float speed;
	public int punchDamage;
	public int rollDamage;

	public int HP;

	public AudioClip[] SE;

	public GameObject DeadObject;
	private Vector3 rollingForward;
	
	private bool punching = false;
	private bool rolling = false;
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
		// Row 2 of the enemy parameters fills HP, both damages, speed and the two action
		// percentages, in that order.
		int[] param = (GameObject.Find("DataObject").GetComponent(typeof(EnemyData)) as EnemyData).getEnemyParam(2);
		HP		= param[0];
		punchDamage = param[1];
		rollDamage	= param[2];
		speed		= param[3];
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
				// Destroy only takes effect at the end of the frame, so the tag is cleared first;
				// otherwise FindGameObjectsWithTag would still count this boss and the last one
				// down could never start the clear.
				gameObject.tag = "Untagged";
				Destroy(gameObject);
				GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
				if(bosses.Length <= 0){
					MainController.isGameStart = false;
					FadeController.FadeScene("Clear");
				}
			}else{
				// Setting isGameStart false makes every later Update return early, so the fade is
				// requested only once.
				MainController.isGameStart = false;
				FadeController.FadeScene("Clear");
			}
		} else{
			//重力
			if (!character.isGrounded) {
				// Gravity accumulates in vel while airborne and is cleared on landing.
				vel.y += Physics.gravity.y * Time.deltaTime;
				character.Move(vel * Time.deltaTime);
			} else vel.y = 0;

			if (!escaping){
				Vector3 lookPos = player.transform.position;
				lookPos.y = 0.5f;
				transform.LookAt(lookPos);

				if (punching){
					//殴り攻撃中
					if(Vector3.Distance(player.transform.position, transform.position) > 2){
						anim.Play("Run");
						// While punching and farther than 2 units, the boss chases at speed / 2.5;
						// closer in, it stands and punches, which matches the 2-unit hit check in
						// Punch.
						character.Move(transform.forward * (speed / 2.5f) * Time.deltaTime);
					}else{
						anim.Play("Punch");
					}
				}
				else if (rolling){
					//回転攻撃中
					if(Vector3.Distance(player.transform.position, transform.position) > 1.5f){
						// The roll follows the heading saved when Rolling began, so the LookAt
						// above turns the body but not the path; it stops advancing within 1.5
						// units.
						character.Move(rollingForward * speed * Time.deltaTime);
					}
				}

				Action();
			}
		}
	}

	public void OnControllerColliderHit (ControllerColliderHit hit) {
		if(hit.collider.tag == "Wall"){
			// LookAt takes a world point, so this faces the point just behind the boss: it turns
			// around.
			transform.LookAt(transform.position - transform.forward);
		}
	}
	

	//逃げる
	public IEnumerator Escape() {
		action = true;
		escaping = true;
		float randRot = 12;
		Vector3 randDir = transform.forward;
		// Scales forward by a random factor in [-12, 12] and looks at that point ahead of or behind
		// the boss.
		randDir *= Random.Range(-randRot, randRot);
		transform.LookAt(transform.position + randDir);
		anim.Play("Escape");
		yield return new WaitForSeconds(2);
		escaping = false;
		action = false;
	}

	//殴り攻撃
	public IEnumerator Punch() {
		action = true;
		punching = true;
		// Ten ticks of 0.5 s give a five-second attack, and each tick deals punchDamage if the
		// player is within 2 units.
		for(var i = 0; i < 10; i++){
			yield return new WaitForSeconds(0.5f);
			if(Vector3.Distance(player.transform.position, transform.position) < 2){
				audio.PlayOneShot(SE[0]);
				MainController.PlayerDamage(punchDamage);
			}
		}
		
		punching = false;
		yield return new WaitForSeconds(1);
		action = false;
	}

	//回転攻撃
	public IEnumerator Rolling() {
		action = true;
		rollingForward = transform.forward;
		anim.Play("Crouch");
		yield return new WaitForSeconds(0.8f);
		rolling = true;
		anim.Play("RollingAttack");
		// Ten ticks of 0.1 s make the roll last one second after a 0.8 s crouch, so a player who
		// stays close can be hit up to ten times.
		for(var i = 0; i < 10; i++){
			yield return new WaitForSeconds(0.1f);
			if(Vector3.Distance(player.transform.position, transform.position) < 1.5f){
				audio.PlayOneShot(SE[0]);
				if(thisScene != "Arrival") MainController.PlayerDamage(rollDamage);
			}
		}

		rolling = false;
		yield return new WaitForSeconds(1);
		action = false;
	}

	public void Action(){
		if(action == true) return;
		attacking = true;

		// The scaled roll is compared with cumulative percentages: with actionPercent {30, 50}, a
		// roll of 20 punches, 60 rolls and 90 escapes.
		float rand = Random.value;
		rand = rand * 100;
		if(rand < actionPercent[0]) StartCoroutine(Punch());
		else if(rand < (actionPercent[0]+actionPercent[1])) StartCoroutine(Rolling());
		else StartCoroutine(Escape());
	}

	//ダメージ
	public void Damage(int damage) {
		HP -= damage;
	}

	//到着演出時の攻撃
	public void ArrivalAction(){
        // Called during the arrival sequence, where MainController is unset, so a hit there deals no damage.
        StartCoroutine(Rolling());
    }
}
