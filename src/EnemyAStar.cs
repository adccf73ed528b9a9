using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An enemy on the board. It keeps numMoveToPlayer, its shortest path length to the player,
/// current, so that MyGameManager can order the enemy turn. On its turn (isNeedMove) it walks up
/// to MyGameManager.distance cells of that path, through cells that are neither wall, block2 nor
/// another enemy, then hands the turn on with EnemyMoveComplete. Reaching the player's cell kills
/// the player. The grid's enemy flags (IsEnemy, enemyType, enemyIndex) go with it.
/// </summary>
public class EnemyAStar : MonoBehaviour
{
    public int StartX;
    public int StartY;
    public int enemyType;
    public int m_Index;
    public Vector2Int currentGridPosition;
    /// <summary>
    /// An enemy whose path to the player is longer sleeps until the player comes this near; once
    /// it has seen the player (isSeePlayer) it keeps walking. noNeedeedSleep never sleeps.
    /// </summary>
    public int rangeFind;
    public bool noNeedeedSleep;
    public bool isNeedMove;
    public bool playerNeedWait;
    public int numMoveToPlayer;
    public bool freezing;
    public bool stunBoss1;
    public int stunBoss1Wait;
    public int maxStunBoss1;
    public bool stopenemy14;
    public bool isSeePlayer;
    public bool isEnemy16Dead;
    public int countMoveEnemy16;
    public bool enemy16BoomThisTurn;
    public float moveSpeed;
    public GameObject Game;
    public GameObject Player;

    private bool isWalking;
    private bool isDying;
    private int countMove15;
    private bool genFirst = true;
    // The four neighbours of a cell: right, left, up, down.
    private static readonly int[] stepX = { 1, -1, 0, 0 };
    private static readonly int[] stepY = { 0, 0, 1, -1 };

    void Start()
    {
        Game = GameObject.Find("MyGameManager");
        Player = GameObject.Find("Player");
        currentGridPosition = new Vector2Int(StartX, StartY);
        transform.position = CellPosition(currentGridPosition);
        Game.GetComponent<MyGameManager>().addWallEnemyIndex(StartX, StartY, m_Index);
    }

    void Update()
    {
        // One taken off the board (it waits for Destroy at the frame's end) no longer acts.
        if (isWalking || !Game.GetComponent<MyGameManager>().listEnemy.Contains(gameObject))
            return;
        if (!isDying)
        {
            List<Vector2Int> path = FindPath();
            numMoveToPlayer = path == null ? int.MaxValue : path.Count;
        }
        if (isNeedMove)
        {
            StartCoroutine(Walk());
        }
    }

    Vector3 CellPosition(Vector2Int cell)
    {
        MyGameManager game = Game.GetComponent<MyGameManager>();
        return new Vector3((cell.x + game.spacex) * game.m_TiLe, (cell.y + game.space) * game.m_TiLe, 0);
    }

    /// <summary>
    /// Breadth-first search from this enemy's cell to the player's: the cells to walk, the
    /// player's last; an empty list when the enemy stands on the player's cell, null when no path
    /// leads there (a player in an e1 house stands on a wall).
    /// </summary>
    List<Vector2Int> FindPath()
    {
        MyGameManager game = Game.GetComponent<MyGameManager>();
        PlayerController player = Player.GetComponent<PlayerController>();
        Vector2Int goal = new Vector2Int(player.CurrentX, player.CurrentY);
        Dictionary<Vector2Int, Vector2Int> cameFrom = new Dictionary<Vector2Int, Vector2Int>();
        Queue<Vector2Int> open = new Queue<Vector2Int>();
        cameFrom[currentGridPosition] = currentGridPosition;
        open.Enqueue(currentGridPosition);
        while (open.Count > 0)
        {
            Vector2Int cell = open.Dequeue();
            if (cell.x == goal.x && cell.y == goal.y)
            {
                List<Vector2Int> path = new List<Vector2Int>();
                for (Vector2Int c = cell; !c.Equals(currentGridPosition); c = cameFrom[c])
                    path.Insert(0, c);
                return path;
            }
            for (int i = 0; i < 4; i++)
            {
                Vector2Int next = new Vector2Int(cell.x + stepX[i], cell.y + stepY[i]);
                if (next.x < 0 || next.y < 0 || next.x >= game.gridWidth || next.y >= game.gridHeight || cameFrom.ContainsKey(next))
                    continue;
                if (game.grid[next.x, next.y].IsWalkable())
                {
                    cameFrom[next] = cell;
                    open.Enqueue(next);
                }
            }
        }
        return null;
    }

    IEnumerator Walk()
    {
        isWalking = true;
        MyGameManager game = Game.GetComponent<MyGameManager>();
        PlayerController player = Player.GetComponent<PlayerController>();
        List<Vector2Int> path = FindPath();
        bool stopped = isDying || stopenemy14 || isEnemy16Dead || enemy16BoomThisTurn;
        enemy16BoomThisTurn = false;
        if (path != null && path.Count <= rangeFind)
        {
            isSeePlayer = true;
        }
        if (enemyType == 15 && !stopped)
        {
            GenNeighbour(game, player);
        }
        if (path != null && !stopped && (isSeePlayer || noNeedeedSleep))
        {
            GetComponent<Animator>().SetTrigger("run");
            for (int i = 0; i < MyGameManager.distance && i < path.Count; i++)
            {
                yield return StartCoroutine(Step(game, path[i]));
            }
            if (path.Count <= MyGameManager.distance && !player.isDead)
            {
                GetComponent<Animator>().SetTrigger("attack");
                game.PlayerDead();
            }
        }
        isWalking = false;
        isNeedMove = false;
        playerNeedWait = false;
        game.EnemyMoveComplete(m_Index);
    }

    IEnumerator Step(MyGameManager game, Vector2Int to)
    {
        Vector2Int from = currentGridPosition;
        // Enemies that LoadMap placed as walls (tokens 123, 127, 21 and 22) take their wall along.
        bool isWall = game.grid[from.x, from.y].IsWall;
        game.removeWallEnemy(from.x, from.y);
        game.removeWallEnemyType(from.x, from.y);
        game.addWallEnemy(to.x, to.y);
        game.addWallEnemyType(to.x, to.y, enemyType);
        game.addWallEnemyIndex(to.x, to.y, m_Index);
        if (isWall)
        {
            game.removeWall(from.x, from.y);
            game.addWall(to.x, to.y);
        }
        currentGridPosition = to;
        Vector3 start = CellPosition(from);
        Vector3 end = CellPosition(to);
        transform.rotation = Quaternion.Euler(new Vector3(0, to.x > from.x ? -180 : 0, 0));
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * moveSpeed / game.gridSize;
            transform.position = Vector3.Lerp(start, end, t);
            yield return null;
        }
    }

    /// <summary>
    /// Type 15: every maxCountMove15 of its turns, a new enemy of type 11 or 12, in turn, comes
    /// onto the first free cell beside it.
    /// </summary>
    void GenNeighbour(MyGameManager game, PlayerController player)
    {
        countMove15++;
        if (countMove15 < game.maxCountMove15)
            return;
        countMove15 = 0;
        for (int i = 0; i < 4; i++)
        {
            int x = currentGridPosition.x + stepX[i];
            int y = currentGridPosition.y + stepY[i];
            if (x < 0 || y < 0 || x >= game.gridWidth || y >= game.gridHeight || !game.grid[x, y].IsWalkable()
                || (x == player.CurrentX && y == player.CurrentY))
                continue;
            if (genFirst)
                game.GenEnemy1(x, y);
            else
                game.GenEnemy2(x, y);
            genFirst = !genFirst;
            return;
        }
    }

    /// <summary>
    /// Killed from the front.
    /// </summary>
    public void EnemyDead()
    {
        Dead("dead");
    }

    /// <summary>
    /// Killed from behind (the attacker came from above).
    /// </summary>
    public void EnemyDead2()
    {
        Dead("dead2");
    }

    void Dead(string animation)
    {
        isDying = true;
        GetComponent<Animator>().SetTrigger(animation);
        StartCoroutine(LeaveBoard());
    }

    /// <summary>
    /// After the death plays, the enemy leaves listEnemy and the board; when a caller took it out
    /// of the list first, the manager no longer finds it, so it destroys itself too.
    /// </summary>
    IEnumerator LeaveBoard()
    {
        yield return new WaitForSeconds(0.5f);
        Game.GetComponent<MyGameManager>().EnemyDead(currentGridPosition.x, currentGridPosition.y);
        Destroy(gameObject);
    }

    /// <summary>
    /// Boss 14 hit while c0 pillars stand: stunned for maxStunBoss1 of its turns.
    /// </summary>
    public void Enemy14Dead()
    {
        stunBoss1 = true;
        stunBoss1Wait = maxStunBoss1;
        GetComponent<Animator>().SetTrigger("stun");
    }

    public void Enemy16Boom()
    {
        GetComponent<Animator>().SetTrigger("boom");
    }

    public void Enemy16Sleep()
    {
        GetComponent<Animator>().SetTrigger("sleep");
    }
}
