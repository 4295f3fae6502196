/*
 * Builds a grid maze in Unity and spawns wall, goal, enemy and drop-item objects on it. The layout
 * is an int grid where 1 is wall and 0 is path, carved by a randomized depth-first walk with
 * backtracking. Path cells are then split into dead ends and other cells, and that split decides
 * placement: the goal and drop items go in dead ends, enemies on other path cells.
 * generateNormalFloor runs GenerateMaze first because GenerateGoal and GenerateEnemy read the
 * lists it fills. The boss floor instead places only an 8 by 8 ring of walls and leaves the grid
 * untouched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.AI;
public class MazeGenerator : MonoBehaviour
{
    public GameObject Player;
    public GameObject wall;
    public GameObject goal;
    public GameObject enemy;
    public int width;
    public int height;
    public int enemyCount;
    /// <summary>
    /// Indexed [x, z]; after carving, 1 marks a wall cell and 0 an open path cell.
    /// </summary>
    public int[,] Maze;
    public bool isBossBattle ;

    public GameObject DropItem;

    // Vector3 declared to store valid path positions on the maze
    public List<Vector3> pathMazes = new List<Vector3>();
    /// <summary>
    /// Path cells with exactly three wall neighbours, which are dead ends. Like pathMazes, the grid
    /// z is stored in the y component as (x, z, 0).
    /// </summary>
    public List<Vector3> threePathMazes = new List<Vector3>();


    /// <summary>
    /// Backtracking stack for CreateMaze; the carve runs until it is empty.
    /// </summary>
    private Stack<Vector2> _tiletoTry = new Stack<Vector2>();
    /// <summary>
    /// The four orthogonal unit steps, shared by neighbour search and wall counting.
    /// </summary>
    private List<Vector2> offsets = new List<Vector2>{ new Vector2(0, 1), new Vector2(0, -1), new Vector2(1, 0), new Vector2(-1, 0) };

    private System.Random rnd = new System.Random();

    private int _width;
    private int _height;
    private Vector2 _currentTile;
    public Vector2 CurrentTile
        {
            get
            {
                return _currentTile;
            }

            // Rejects tiles on the outer ring and tiles where both coordinates are even. Even-even
            // cells stay as pillars, so corridors keep walls between them.
            private set
            {
                if (value.x  < 1 || value.x >= width - 1 || value.y < 1 || value.y >= height- 1)
                {
                    throw new ArgumentException("CurrentTile must be within the one tile border all around the maze");
                }
                else if ((value.x % 2 == 1 || value.y % 2 == 1))
                {
                    _currentTile = value;
                }
                else
                {
                    throw new ArgumentException("The current square must not be both on an even X-axis and an even Y-axis, to ensure we can get walls around all tunnels");
                }
            }
        }

    public float wallSize;

    // make public static instance to allow it can be called from other script.
    private static MazeGenerator instance;
    public static MazeGenerator Instance { get { return instance; } }

    /// <summary>
    /// Each Awake overwrites the static reference, so the most recently awakened generator becomes
    /// Instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }


    /// <summary>
    /// Draws only a border ring of walls and does not build or update the Maze grid.
    /// </summary>
    public void generateBossFloor(){

        isBossBattle = true;
        width = 8;
        height = 8;

        // Shifts the ring by a quarter of its size. With scale 1 and width 8 the offset is 2, so
        // walls run from x = -2 to x = 5.
        float wallX = (wall.transform.localScale.x)* width / 4 ;
        float wallZ = (wall.transform.localScale.z)* height / 4 ;

        for (int i = 0; i < width; i++)
        {
            for (var j = 0; j < height; j++)
            {
                if( (i == 0 || i == width - 1 || j == 0 || j == height - 1) ){
                    //Spawn it on the scene
                    Instantiate(
                        wall
                    , new Vector3(
                        (i * wall.transform.localScale.x) - wallX,
                0,
                (j * wall.transform.localScale.z) - wallZ),
                Quaternion.identity);


                }
                }
            }
    }

    /// <summary>
    /// Grid, then goal, then enemies: the later steps pick cells from lists filled during
    /// GenerateMaze.
    /// </summary>
    public void generateNormalFloor(){

        GenerateMaze();

        GenerateGoal();
        GenerateEnemy();
    }

    /// <summary>
    /// Call before generateNormalFloor, since GenerateMaze reads width and height when it allocates
    /// the grid.
    /// </summary>
    public void setFloorSize(int size)
    {
        width = size;
        height = size;
    }
    public void setEnemyCount(int count)
    {
        enemyCount = count;
    }

    /// <summary>
    /// Returns the grid array itself, so callers see and share the same cells.
    /// </summary>
    public int[,] getMazeData(){
        return Maze;
    }

    void GenerateMaze()
    {
        //Build a maze full of walls

        Maze = new int[width, height];

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                Maze[i, j] = 1;
            }
        }

        // (1,1) is the first interior tile the setter accepts. Pushing it gives CreateMaze a
        // non-empty stack to start from.
        CurrentTile = Vector2.one;

        _tiletoTry.Push(CurrentTile);

        Maze = CreateMaze();

        // World position is grid index times wall scale. With scale 2, cell (3,4) lands at x 6, z
        // 8.
        wallSize = (wall.transform.localScale.x);
        // Sample maze generation using nested for loop
        for (int x = 0; x <= Maze.GetUpperBound(0); x++)
        {
            for (int z = 0; z <= Maze.GetUpperBound(1); z++)
            {
                if (Maze[x, z] == 1)
                {
                    //Spawn it on the scene
                    Instantiate(
                        wall
                    , new Vector3(
                                (x * wall.transform.localScale.x),
                0,
                (z * wall.transform.localScale.z)),
                Quaternion.identity);

                }

                else if (Maze[x, z] == 0)
                {
                    // Sorts each open cell by its in-bounds wall neighbours; three walls means a
                    // dead end.
                    if (HasThreeWallsIntact(new Vector2(x, z)))
                    {
                        threePathMazes.Add(new Vector3(x, z, 0));
                    }
                    else
                        pathMazes.Add(new Vector3(x, z, 0));
                }
            }
        }
    }

    void GenerateGoal()
    {
        int randomPos;
        // The upper bound is exclusive, so only the second half is chosen. With 10 dead ends the
        // index is 5 to 9. Cells are listed in x-major order, so this half holds the larger x
        // values.
        randomPos = UnityEngine.Random.Range(threePathMazes.Count/2, threePathMazes.Count);
        int randomX = (int)threePathMazes[randomPos].x;
        int randomZ = (int)threePathMazes[randomPos].y;

        Instantiate(goal,
            new Vector3(
                randomX * goal.transform.localScale.x,
                0,
                randomZ * goal.transform.localScale.z),
            Quaternion.identity);

        //remove that threePathMaze 
        threePathMazes.RemoveAt(randomPos);
        
    }

    /// <summary>
    /// Returns early once every dead end is used. Each item removes its cell, so no two items share
    /// one.
    /// </summary>
    public void GenerateDropItem()
    {
        //Get a random position from threePathMaze
        if (threePathMazes.Count == 0)
            return ;
        int randomPos;
        randomPos = UnityEngine.Random.Range(0, threePathMazes.Count);
        int randomX = (int)threePathMazes[randomPos].x;
        int randomZ = (int)threePathMazes[randomPos].y;

        Instantiate(DropItem,
            new Vector3(
                randomX * DropItem.transform.localScale.x,
                0,
                randomZ * DropItem.transform.localScale.z),
            Quaternion.identity);

        //remove that threePathMaze 
        threePathMazes.RemoveAt(randomPos);
    }

    public void GenerateEnemy()
    {
        int retry = 0;
        GameObject[] enemyList = GameObject.FindGameObjectsWithTag("Enemy");
        // Spawns only enough to top up existing "Enemy"-tagged objects to enemyCount; if there are
        // already enough, the loop does not run.
        int enemyGenCount = enemyCount - enemyList.Length;
        for (int i = 0; i < enemyGenCount; i++)
        {

            //Get Random from pathMaze
            int randomPos = UnityEngine.Random.Range(0, pathMazes.Count);

            //Make sure the enemy not too close with player 
            Vector3 playerPos = Player.transform.position;
            playerPos.y = 0;
            
            Vector3 temp = pathMazes[randomPos];
            
            
            temp.x = temp.x * wall.transform.localScale.x;
            // Reads the stored y, which holds the grid z, before temp.y is zeroed on the next
            // line.
            temp.z = temp.y * wall.transform.localScale.z;
            temp.y = 0;
            
            float dist = Vector3.Distance(temp,playerPos);

            // Candidates within 20 units of the player on the ground plane are rejected.
            if (dist<20f){
                Debug.Log("Re genereate:" + temp + ":" +playerPos + "; Distance:"+ dist);

                // Decrementing i makes the continue repeat the same enemy slot instead of skipping
                // it.
                i--;
                // The retry count is shared by all enemies in this call. The 32nd rejection stops
                // spawning altogether, leaving the remaining slots empty.
                if(retry>30){
                    break;
                }else{
                retry+=1;

                }
                    
                continue;
            }
            //Define the rotation
            Quaternion rotation = Quaternion.identity;
            
            //Instantiate (Spawn) the gen Enemys

            Instantiate(enemy,
                new Vector3(
                    temp.x,
                    0,
                    temp.z),
                rotation);

        }
    }

    // Carves the maze iteratively, backtracking through the tile stack
    public int[,] CreateMaze()
    {



        while (_tiletoTry.Count > 0)
        {
            // Opens the current tile. A tile reached again by backtracking is simply set to 0
            // again.
            Maze[(int)CurrentTile.x, (int)CurrentTile.y] = 0;

            var nextTiles = GetValidNeighbors(CurrentTile);

            if (nextTiles.Count > 0)
            {
                // Remembers the branch point so the walk can return to it after a dead end.
                _tiletoTry.Push(CurrentTile);

                CurrentTile = nextTiles[rnd.Next(nextTiles.Count)];
            }
            else
            {
                // With no carvable neighbour, the walk steps back to the last branch point. The
                // loop ends when every stacked tile has been revisited.
                CurrentTile = _tiletoTry.Pop();
            }
        }

        return Maze;
    }

    /// <summary>
    /// Steps one tile, not two. A candidate must avoid even-even pillars, still be wall, and have
    /// only one open neighbour, which keeps corridors one tile wide.
    /// </summary>
    private List<Vector2> GetValidNeighbors(Vector2 centerTile)
        {
            List<Vector2> validNeighbors = new List<Vector2>();

            foreach (Vector2 dir in offsets)
            {
                Vector2 nextTile = new Vector2(centerTile.x + dir.x,
                    centerTile.y + dir.y);

                    if (nextTile.x % 2 == 1 || nextTile.y % 2 == 1)
                    {
                        if (Maze[(int)nextTile.x, (int)nextTile.y] == 1)
                        {

                            // An outer-ring tile has only three in-bounds neighbours, and one of
                            // them is the open current tile. It therefore counts at most two
                            // walls, is never chosen, and the border stays solid.
                            if (HasThreeWallsIntact(nextTile))
                            {
                                validNeighbors.Add(nextTile);
                            }
                        }
                    }

            }

            return validNeighbors;
        }

        private bool HasThreeWallsIntact(Vector2 tileToCheck)
        {
            int intactWallCounter = 0;

            foreach (Vector2 dir in offsets)
            {
                Vector2 neighbourToCheck = new Vector2(tileToCheck.x + dir.x,
                    tileToCheck.y + dir.y);

                // Out-of-grid neighbours are not counted as walls, and IsInside keeps the array
                // index in range.
                if (IsInside(neighbourToCheck) && Maze[(int)neighbourToCheck.x, (int)neighbourToCheck.y] == 1)
                {

                    intactWallCounter++;
                }
            }

            // Exactly three, so a tile with four wall neighbours does not count either.
            return intactWallCounter == 3;

        }

        private bool IsInside(Vector2 p)
        {
            return p.x >= 0 && p.y >= 0 && p.x < width && p.y < height;
        }
    }
