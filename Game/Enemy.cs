/*
 * Runs one maze enemy each frame. In order, Update handles death, knockback stagger and gravity,
 * then a sight test, then either chasing and attacking the player or stepping cell by cell through
 * the maze toward them. Start must run first: outside the tutorial it reads the maze grid from
 * MazeGenerator, it sizes positionCost, and it loads stats from EnemyData. Once the player is in
 * reach, Attack runs as a per-frame state machine and resetTracking clears the tracking state.
 * While the player is unseen, TrackingPlayer picks a neighbouring cell by cost and tweens there
 * with iTween. positionCost is shared by TrackingPlayer and resetTracking as a penalty map against
 * revisiting cells.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Enemy : MonoBehaviour
{
    private Animator anim;
    private GameObject player;
    private MainController MainController;

    private Vector3 direction = Vector3.zero;
    private float nextUpdate;
    private bool playerSearch;
    private CharacterController controller;
    private RaycastHit hit;
    private float nextAttackTime;
    /// <summary>
    /// Upper bound in seconds for the random interval before MoveDirection picks a new heading.
    /// </summary>
    private float howLong = 10;
    private float howFast = 0.5f;
    /// <summary>
    /// Sight distance for noticing the player, separate from the 2.0 and 2.3 melee distances used
    /// below.
    /// </summary>
    private float attackRange = 100;
    /// <summary>
    /// Angle limit measured from transform.forward, so 90 covers the whole front half.
    /// </summary>
    private float angle = 90;
    private float attackSpeed = 1;
    private int HP = 30;
    private int Power = 10;
    
    private float moveSpeed = 5;

    public AudioClip[] VoiceSE;
    public AudioClip[] attackSE;
    public GameObject DeadObject;

    private Vector3 vel = Vector3.zero;

    //MazeParam
    private int[,] mazeData;
    private int mazeX;
    private int mazeZ;
    private float wallSize;
    private int wallLayer;
    /// <summary>
    /// Cell indices recomputed each Update: x comes from world x, and y comes from world z.
    /// </summary>
    public Vector2 thisMazePos;

    //TrackingState
    private Vector3 moveTrackingPosition = Vector3.zero;
    /// <summary>
    /// Cell the enemy stood on when the last tracking step began; Vector2.zero marks that no step
    /// is in progress.
    /// </summary>
    private Vector2 lastMovePosition = Vector2.zero;
    /// <summary>
    /// Per-cell penalties that TrackingPlayer adds to and resetTracking zeroes.
    /// </summary>
    private int[,] positionCost;
    private bool isTracking = true;
    private int runState;
    private int idleState;
    private int zombieIdleState;


    private bool isAttacking = false;

    /// <summary>
    /// Remaining knockback seconds, set by GuitarHit.
    /// </summary>
    private float stagger_time = 0;


    public void Start()
    {
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        player = GameObject.FindWithTag("Player");
        GameObject controller_object = GameObject.FindGameObjectWithTag("GameController");
        MainController = controller_object.GetComponent<MainController>();
        anim = (Animator)GetComponent(typeof(Animator));

        if (!MainController.isTutorial)
        {
            MazeGenerator mainMazeGenerator = (MazeGenerator)controller_object.GetComponent(typeof(MazeGenerator));
            mazeData = mainMazeGenerator.getMazeData();
            mazeX = mazeData.GetLength(0);
            mazeZ = mazeData.GetLength(1);
            wallSize = mainMazeGenerator.wallSize;
            wallLayer = mainMazeGenerator.wall.layer;
        }

        // In the tutorial mazeX and mazeZ stay 0, so this grid is empty.
        positionCost = new int[mazeX, mazeZ];

        for (int i = 0; i < mazeX; i++)
            for (int j = 0; j < mazeZ; j++)
                positionCost[i, j] = 0;

        if (isTracking)
            anim.Play("Run");

        // Entries 0, 1 and 3 of parameter set 0 replace the HP, Power and moveSpeed defaults.
        int[] enemy_param = ((EnemyData)GameObject.Find("DataObject").GetComponent(typeof(EnemyData))).getEnemyParam(0);
        this.HP = enemy_param[0];
        this.Power = enemy_param[1];
        this.moveSpeed = enemy_param[3];

        runState = Animator.StringToHash("Base.Run");
        idleState = Animator.StringToHash("Base.Idle");
        zombieIdleState = Animator.StringToHash("Base.ZombieIdle");

        // One hit kills in the tutorial.
        if (MainController.isTutorial)
            HP = 1;
    }

    public void Update()
    {
        // Checked before isGameStart, so a dead enemy is removed and counted even before the game
        // starts.
        if (HP <= 0) {
            Instantiate( DeadObject, transform.position, transform.rotation );
            MainController.EnemyKill += 1;
            GameObject.Destroy(gameObject);
            return;
        }

        // ゲームが開始してなかったり、GameObjectが壊れていたら（制御ができない状態）ならReturn
        if (!MainController.isGameStart)
            return;

        if(0 < stagger_time)
        {
            // Backward speed is stagger_time × 10, so a 0.5 s stagger starts at 5 units/s and
            // falls linearly to 0, with no other behaviour running meanwhile.
            controller.Move(-transform.forward * stagger_time * 10 * Time.deltaTime);
            stagger_time -= Time.deltaTime;

            return;
        }


        //今歩いているマス
        thisMazePos.x = Mathf.Floor((this.transform.position.x - wallSize / 2) / wallSize) + 1;
        thisMazePos.y = Mathf.Floor((this.transform.position.z - wallSize / 2) / wallSize) + 1;

        // Plays only on frames divisible by 600, and then only with a 1-in-10 chance.
        if(UnityEngine.Random.Range(0,10)==0 && Time.frameCount%600==0)
            this.audio.PlayOneShot(VoiceSE[1]);

        // Gravity accumulates only while airborne above y = 0 and is reset otherwise.
        if (!controller.isGrounded && transform.position.y > 0)
        {
            vel.y += Physics.gravity.y * Time.deltaTime;
            controller.Move(vel * Time.deltaTime);
        }
        else vel.y = 0;

        // Sight requires the player within range and within 90 degrees of facing, then a line at
        // 1 unit above both feet that no maze wall blocks.
        if (Vector3.Distance(transform.position, player.transform.position) < attackRange &&
            Vector3.Angle(player.transform.position - transform.position, transform.forward) <= angle)
        {
            //プレイヤー発見
            if (!Physics.Linecast(
                this.transform.position + new Vector3(0, 1, 0),
                player.transform.position + new Vector3(0, 1, 0),
                out hit, 1 << wallLayer))
                {
                // The shout and the iTween.Stop happen only on the change from unseen to seen,
                // which cancels any tracking tween in progress.
                if (!playerSearch)
                {
                    this.audio.PlayOneShot(VoiceSE[0]);
                    iTween.Stop(this.gameObject);
                }

                // Out of range or angle leaves playerSearch unchanged, so a chase continues until
                // a wall blocks the line.
                playerSearch = true;
            }
            else playerSearch = false;
        }

        Vector3 playerDir = player.transform.position;


        //プレイヤーが見えたら
        if (playerSearch)
        {
            AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);

            //攻撃中じゃなければ走るアニメーションに変更
            if (Vector3.Distance(transform.position, player.transform.position) > 2.0f && !isAttacking) 
            {
                playerDir.y = 0;
                controller.transform.LookAt(playerDir);
                controller.Move(transform.forward * moveSpeed * Time.deltaTime);

                if (state.nameHash== zombieIdleState)
                    anim.Play("Run"); 
                else if (state.nameHash == idleState) 
                    anim.Play("Run");
                    
                // Keeps the attack countdown full while chasing.
                nextAttackTime = attackSpeed;

            }
            else
            {
                if (state.nameHash == runState)
                    anim.SetTrigger("Idle");
                
                // Started once per frame while close, so each Attack call advances its countdown
                // by one frame.
                StartCoroutine(Attack());
                // Contact clears tracking, so a later loss of sight restarts cell tracking from
                // scratch.
                resetTracking();
            }
        }
        //プレイヤーを見失ったら
        else
        {

            if (isTracking){
                controller.transform.LookAt(playerDir);
                TrackingPlayer();
            }else {
                // Integer Range excludes the upper bound, giving 0, 1 or 2.
                MoveDirection(UnityEngine.Random.Range(0, 3));
                anim.Play("Idle");
            }
        }
    }

    //ダメージを受けた
    public void Damage(int damage)
    {
        this.HP -= damage;
        // In the tutorial, any hit advances the tutorial's ShotButton step.
        if (MainController.isTutorial){
            TutorialController tutorialController = (TutorialController)GameObject.Find("GameController").GetComponent(typeof(TutorialController));
            StartCoroutine(tutorialController.Finish("ShotButton"));
        }
    }

    //プレーヤーが見えていて、目的地もマップないの場合はその方向に攻撃かつあるく
    public IEnumerator Attack()
    {
        // The first call arms isAttacking with a 0.1 s delay. Later calls count nextAttackTime
        // down while it is positive. At zero, a random attack plays, the timer resets to
        // attackSpeed, and after 0.5 s the player is damaged if within 2.3; otherwise isAttacking
        // is cleared and the chase resumes.
        Vector3 playerDir = player.transform.position;
        playerDir.y = 0;
        controller.transform.LookAt(playerDir);

        if (nextAttackTime > 0 && isAttacking)
        {
            nextAttackTime -= Time.deltaTime;
            yield break;
        }

        if (!isAttacking)
        { 
            nextAttackTime = 0.1f;
            isAttacking = true;
            yield break;
        }

        int rand = UnityEngine.Random.Range(0, 3);
        string playAnim = null;

        switch (rand)
        {
            case 0: playAnim = "Attack0"; 
                break;
            case 1: playAnim = "Attack1"; 
                break;
            default: playAnim = "Attack2"; 
                break;
        }

        anim.Play(playAnim);
        nextAttackTime = attackSpeed;
        yield return new WaitForSeconds(0.5f);
        
        //距離が近かったらダメージを与える
        float distance = Vector3.Distance(transform.position, player.transform.position);

        if (distance < 2.3f){
            MainController.PlayerDamage(Power);
            this.audio.PlayOneShot(attackSE[1]);
        }else
            isAttacking = false;

    }

    //指定された方向に歩く
    //0:正面、1:左折、2:右折
    public void MoveDirection(int dirWay)
    {
        // Picks a new world-axis heading only after a random wait of up to howLong seconds.
        if (Time.time > nextUpdate)
        {
            if (dirWay == 0)
                direction = Vector3.forward;

            if (dirWay == 1)
                direction = Vector3.left;

            if (dirWay == 2)
                direction = Vector3.right;

            direction *= howFast;
            nextUpdate = Time.time + UnityEngine.Random.value * howLong;
        }

        // Only rotates, turning 2% of the way toward the heading each frame; it never moves the
        // enemy.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
            Quaternion.LookRotation(this.transform.position + direction - this.transform.position), 0.02f);
        
    }

    public void TrackingPlayer()
    {
        float moveDistance = Vector3.Distance(moveTrackingPosition, this.transform.position);

        // While a step is in progress, waits until the enemy is within 0.3 of the target cell.
        if (moveDistance > 0.3f && lastMovePosition != Vector2.zero)
            return;

        Vector2 playerMazePosition = new Vector2();
        playerMazePosition.x = Mathf.Floor((this.player.transform.position.x - wallSize / 2) / wallSize) + 1;
        playerMazePosition.y = Mathf.Floor((this.player.transform.position.z - wallSize / 2) / wallSize) + 1;

        int[] costs = new int[4];

        //右、下、左、上
        float[][] nextPosition = new float[][] {
            new float[] { thisMazePos.x		, thisMazePos.y + 1 },
            new float[] { thisMazePos.x + 1 , thisMazePos.y },
            new float[] { thisMazePos.x		, thisMazePos.y - 1 },
            new float[] { thisMazePos.x - 1	, thisMazePos.y } };

        int[] length = new int[4];


        int length_min = 999;
        for (int j = 0; j < 4; j++)
        {
            int point_x = (int)nextPosition[j][0];
            int point_y = (int)nextPosition[j][1];
            // A maze value of 1 counts as a wall and is priced 999.
            costs[j] = (mazeData[point_x, point_y] == 1) ? 999 : 0;

            // Manhattan distance in cells from that neighbour to the player's cell.
            length[j] = ((int)(Mathf.Abs(point_x - playerMazePosition.x) +
                               Mathf.Abs(point_y - playerMazePosition.y)));

            if (length_min > length[j])
                length_min = length[j];
        }

        int count = 0;
        int t = 0;
        for (int j = 0; j < length.Length; j++)
        {
            // Neighbours farther than the closest one get +1.
            if (length[j] > length_min)
                costs[j]++;
            else if (length_min == length[j])
            {
                t = j;
                count += 1;
            }
        }

        //4マス先（２マスを壁またぎで移動した時）が同位置だったら
        if (count == 1)
        {
            int opposite_x = t + 2 <= 3 ? t + 2 : t - 2;
            costs[opposite_x] += 1;
        }

        for (int j = 0; j < nextPosition.Length; j++)
        {
            int point_x = (int)nextPosition[j][0];
            int point_y = (int)nextPosition[j][1];
            // Adds the penalties accumulated from earlier steps.
            costs[j] += this.positionCost[point_x, point_y];
        }


        int min_x = 0;
        int min_value = 999;
        // Strict comparison keeps the lowest index on ties, and if every cost is 999 or more,
        // index 0 is kept. For example, lengths {3,1,3,5} give costs {1,0,1,2} before penalties,
        // so index 1 wins.
        for (int j = 0; j < costs.Length; j++)
        {
            if (min_value > costs[j])
            {
                min_x = j;
                min_value = costs[j];
            }
        }


        int mp_x = (int)nextPosition[min_x][0];
        int mp_y = (int)nextPosition[min_x][1];

        // Cell n has its centre at n × wallSize.
        moveTrackingPosition = new Vector3(mp_x * wallSize, 0, mp_y * wallSize);


        // Stepping back onto the cell just left costs an extra 5.
        if (lastMovePosition.x == mp_x && lastMovePosition.y == mp_y)
            positionCost[mp_x, mp_y] += 5;

        // Recorded before the tween so the next call can detect backtracking.
        lastMovePosition.x = thisMazePos.x;
        lastMovePosition.y = thisMazePos.y;

        iTween.MoveTo(this.gameObject, iTween.Hash(
            "x", moveTrackingPosition.x,
            "y", this.transform.position.y,
            "z", moveTrackingPosition.z,
            "speed", moveSpeed,
            "easetype", iTween.EaseType.linear
        ));

        // Every chosen cell costs 3 more on later choices.
        positionCost[mp_x, mp_y] += 3;
    }

    public void resetTracking()
    {
        // Already cleared, so the grid wipe is skipped.
        if (lastMovePosition == Vector2.zero)
            return;

        lastMovePosition = Vector2.zero;
        moveTrackingPosition = Vector3.zero;
        
        for (int x = 0; x < positionCost.GetLength(0); x++)
            for (int y = 0; y < positionCost.GetLength(1); y++)
                positionCost[x, y]=0;
    }

    public void GuitarHit(){
        // Cancels any attack and starts a 0.5 s knockback.
        anim.Play("Hit");
        isAttacking = false;
        stagger_time = 0.5f;
    }
}
