/*
 * Moves the player across a tile grid. It reads drags and direction buttons, walks the player one
 * tile per step, resolves whatever is on the tile reached, and plays the win and lose sequences.
 * Update reads input only while no other actor is busy; each accepted step adds a cell to listMove
 * (a drag back along the path removes one), starts the move() coroutine, and move() calls
 * CheckThisPos to attack, collect or trigger what is on the cell. When the path holds maxMove
 * steps the turn ends: the step deltas go to each support, type-16 bosses count toward their
 * blast, and isPlayerMoveComplete lets Update hand control to MyGameManager.PlayerMoveComplete.
 * Skills are armed by public calls and fire on the next mouse release, and PlayWinAI and
 * PlayLoseAI run the end-of-level sequences frame by frame until StopAI, StopAIWin and StopAILose
 * reset them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// CurrentX/CurrentY and OldCurrentX/OldCurrentY are cell indices into MyGameManager.grid. A cell's
/// world position is (cell + spacex, cell + space) * m_TiLe, and every placement and lerp in this
/// class uses that rule; HandleSkill applies it in reverse to turn a clicked object back into a
/// cell.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public GameObject btnSkip;
    public GameObject SoundManager;
    public GameObject fx_Fire;
    public GameObject fx_Enemy;
    public GameObject effectPrefab;
    public GameObject fx_Coin;
    public GameObject effectEnemyPrefab;
    public GameObject effect2EnemyPrefab;
    public GameObject m_CranePrefab;
    public GameObject m_PlayerContent;
    public GameObject m_PlayerShadow;
    public Text lblNumMove;
    /// <summary>
    /// Counts the steps taken on the current level. Each accepted step adds one, including a drag
    /// step back along the path, PlayerUndo takes one off, and the end of the win walk and
    /// StopAIWin set it back to 0. Update shows it over the current map's entry in listStarConfig.
    /// </summary>
    public int numMove = 0;
    /// <summary>
    /// Direction of the latest step, set by move() and moveAIState0: 1 right, 2 left, 3 up, 4 down.
    /// Rightward steps turn the transform -180 degrees about y, so the left-facing run and attack
    /// animations then face right.
    /// </summary>
    public int lastMove = 1;
    /// <summary>
    /// The player's cell in MyGameManager.grid. The press and drag handlers change it as soon as a
    /// step is accepted, before move() has animated there, so during a step it already names the
    /// destination cell.
    /// </summary>
    public int CurrentX;
    public int CurrentY;
    public GameObject m_ChuiCong;
    public GameObject m_KillBoss14;
    public GameObject m_KillBoss16;
    public GameObject m_SaveDog;
    public GameObject m_EggBoss;
    /// <summary>
    /// Cell the step being animated starts from. move() lerps from it and sets it to the reached
    /// cell only on arrival, and HandleInput copies CurrentX/CurrentY into it on every press.
    /// </summary>
    public int OldCurrentX;
    public int OldCurrentY;
    public GameObject Game;
    private Vector3 startTouch = new Vector3();
    private bool isTouching = false;
    private bool isTouchingButton = false;
    /// <summary>
    /// Cells of the current turn's path in step order, stored as (x, y, 0) grid coordinates; its
    /// last entry is where move() walks. It is cleared when a turn ends, at the end of the win walk
    /// and by StopAI.
    /// </summary>
    private List<Vector3> listMove = new List<Vector3>();
    /// <summary>
    /// Unit step vectors kept one to one with listMove, such as (1, 0, 0) for a step right. At the
    /// end of a turn they go to every support's EarnListMove. Subtracting the first vector from the
    /// first listMove entry gives the tile the turn started on.
    /// </summary>
    private List<Vector3> listMoveForSupport = new List<Vector3>();
    /// <summary>
    /// Steps the current drag has added to the path; a drag back along the path takes one off.
    /// HandleInput adds no step once it equals maxMove, and move() resets it to 0 when the turn
    /// ends.
    /// </summary>
    private int numEarnTouch = 0;
	public GameObject head;
	private bool isTouchingHead = false;
    /// <summary>
    /// True while move() is animating a step. Both input paths test it, so a second step cannot
    /// start in the middle of an animation.
    /// </summary>
    public bool isMoving = false;
    /// <summary>
    /// Index in listMove of the step being animated. After arrival move() raises it by one, so it
    /// then equals the number of steps taken, and reaching maxMove ends the turn. CheckThisPos
    /// reads it before that raise, so numMoving == maxMove - 1 there means the final step of the
    /// turn.
    /// </summary>
    private int numMoving = 0;
    /// <summary>
    /// Steps in one turn. In this class the turn-end code in move() sets it to 4 for the turns
    /// after a P1 pickup and back to 3 when those turns run out.
    /// </summary>
    public int maxMove;
    /// <summary>
    /// Shared clock for every movement coroutine here. Each coroutine resets it to 0 when it starts
    /// and reads it until it finishes, so only one coroutine can use it at a time. factor scales
    /// the rate and is set to 1 everywhere in this class.
    /// </summary>
    private float t;
    private float factor;
    /// <summary>
    /// Controls speed together with gridSize. A step's clock advances by Time.deltaTime * moveSpeed
    /// / gridSize each frame, so one step lasts gridSize / moveSpeed seconds; with gridSize 1 and
    /// moveSpeed 5 that is 0.2 s.
    /// </summary>
    public float moveSpeed;
    /// <summary>
    /// move() sets this true at the end of every turn, and it then blocks both input paths until it
    /// is cleared. StopAI clears it, and since the field is public, outside code can clear it too.
    /// </summary>
    public bool isWaitingEnemy = false;
    /// <summary>
    /// Set by CheckThisPos when the player picks up a P1 item. At the end of that turn move() turns
    /// it into a run of 4-step turns, tracked by isMovingWithP1 and numP1Move, that ends after
    /// maxNumP1Move turns. A second pickup during the run sets numP1Move back to 0 and so lengthens
    /// the run.
    /// </summary>
    private bool isHaveP1NextTurn = false;
    private bool isMovingWithP1 = false;
    private int numP1Move = 0;
    private int maxNumP1Move = 3;
    /// <summary>
    /// move() raises this when a turn ends without the player hiding in an E1. Update then waits
    /// until every support has finished moving and no throw or buddy wait is pending, calls
    /// MyGameManager.PlayerMoveComplete once, and lowers the flag.
    /// </summary>
    public bool isPlayerMoveComplete = false;
    /// <summary>
    /// Cell, in grid coordinates, that the latest step started from; PlayerUndo puts the player
    /// back there.
    /// </summary>
    private Vector3 playerSavePoint;
    /// <summary>
    /// True from the moment the last step of a turn lands on an E1 until the first step of a later
    /// turn, whose move() calls Broken on the E1 at saveHideHomeX/Y. While it is set, a type-16
    /// blast at the end of that turn does not kill the player.
    /// </summary>
    private bool isHaveE1NextTurn = false;
    /// <summary>
    /// Raised by FireBall or Freeze when the skill's cooldown is 0. While either is set Update
    /// accepts no step, and HandleSkill lowers both on the next mouse release whether or not
    /// anything was hit.
    /// </summary>
    private bool isTouchingFireBall = false;
    private bool isTouchingFreeze = false;
    public bool isWaitingQuest = false;
    /// <summary>
    /// These cooldowns count steps, not turns. Every accepted step lowers each by one, clamped at
    /// 0, and using a skill sets it to its max value below. With maxCountDownFireBall 6 and 3-step
    /// turns, a fireball is ready again two turns after use. A fireball or freeze that hits no
    /// collider sets no cooldown.
    /// </summary>
    private int countDownFreeze = 0;
    private int countDownFireBall = 0;
    private int countDownUndo = 0;
    private int maxCountDownFreeze = 3;
    private int maxCountDownFireBall = 6;
    private int maxCountDownUndo = 2;
    private int numRotate = 0;
    /// <summary>
    /// Wait flags that both input paths check. isNeedWaitThrow is raised when an E3 crane is
    /// launched; isNeedWaitBuddy is raised by the coin, boss, dog and egg-boss events in
    /// CheckThisPos. Within this class they are lowered only by the win and lose teardowns and the
    /// stop methods.
    /// </summary>
    public bool isNeedWaitThrow = false;
    public bool isNeedWaitBuddy = false;
    public bool isNeedWaitGen = false;
    /// <summary>
    /// While set, Update runs PlayWinAI each frame and nothing else. Outside code sets it; state 4
    /// of the win walk and StopAIWin clear it.
    /// </summary>
    public bool isNeedPlayWinAI = false;
    /// <summary>
    /// Marks that the fade-and-teardown phase of PlayWinAI or PlayLoseAI has already run, so that
    /// phase runs once per win or loss. State 4, StopAIWin and StopAILose reset it.
    /// </summary>
    private bool isRemoveAll = false;
    /// <summary>
    /// Current state of the win walk in PlayWinAI. The states run in the order 0 (walk to the
    /// centre column), 1 (walk up to the exit row), 5 (pause facing back), 2 (through the portal),
    /// 3 (camera and lamp pan) and 4 (cleanup). doingState is true while a state's coroutine runs,
    /// so PlayWinAI starts each coroutine only once.
    /// </summary>
    private int aiState = 0;
    /// <summary>
    /// Geometry of the finished map, captured when the win teardown runs. center is the middle
    /// column (OldMapSize / 2 with integer division, so 7 gives 3), top is OldMapSize, and
    /// oldSpace/oldSpacex are the offsets in force at that moment. States 0, 1 and 2 walk with
    /// these saved values rather than the manager's live ones.
    /// </summary>
    private int center;
    private int oldSpace;
    private int oldSpacex;
    private int top;
    private bool doingState = false;
    public float cameraX;
    public float cameraY;
    public float spaceYAddNow;
    /// <summary>
    /// Cell on the next map where state 2 of the win walk places the player. This class never
    /// assigns it; it is read from the public field.
    /// </summary>
    public int aiCurrentX;
    public int aiCurrentY;
    public GameObject m_Camera;
    public GameObject denpin;
    public GameObject denpinMap32;
    public GameObject denpin1;
    public GameObject m_White;
    /// <summary>
    /// World position of the white overlay at Start. StopAIWin puts the overlay back here, while a
    /// completed win walk shifts it up with the camera instead.
    /// </summary>
    public Vector3 m_WhiteStart;
    public GameObject m_Win;
    public GameObject m_Lose;
    public GameObject m_WinLayer;
    public GameObject m_LoseLayer;
    public GameObject guiController;
    public GameObject m_Star;
	/// <summary>
	/// Set from outside to start the walking phase of PlayWinAI after the teardown; cleared by
	/// state 4 and by StopAIWin.
	/// </summary>
	public bool isNeedNext = false;
    /// <summary>
    /// Gate for the car explosion in the win walk. needWaitCar and needWaitCar2 are raised when the
    /// player reaches the exit row; waitCar marks that CornerOld has exploded, and waitCar2 marks
    /// that the one-second timeWaitCar pause has passed. Until both are done the state machine does
    /// not advance.
    /// </summary>
    private bool waitCar = false;
    private bool waitCar2 = false;
    /// <summary>
    /// Seconds left before the win or lose teardown. From 0.2 s onward the white overlay fades in,
    /// and the value is reset to 1 once the teardown has run, ready for the next win or loss.
    /// </summary>
    private float timeWaitRemove = 1f;
    private float timeWaitCar = 1f;
    private bool needWaitCar = false;
    private bool needWaitCar2 = false;
    /// <summary>
    /// needOpaWhite is raised on every frame in the last 0.2 s and lowered after one 0.1 alpha
    /// step, so opaWhite climbs by 0.1 per frame until it is no longer below 1.
    /// </summary>
    private bool needOpaWhite = false;
    private float opaWhite = 0;
    /// <summary>
    /// carType of the corner car, read during the win teardown; the value 3 selects the
    /// chui_cong_tien portal animation in state 2.
    /// </summary>
    private int typeMovie;
    /// <summary>
    /// Set by dead() when a death effect has played. From then on Update runs only PlayLoseAI each
    /// frame, and after that teardown nothing at all, until StopAI lowers the flag.
    /// </summary>
    private bool isNeedPlayLoseAI = false;
    /// <summary>
    /// Update does nothing beyond setting the sorting order until this is true. In this class
    /// StopAI is where it is set.
    /// </summary>
    public bool gameStarted = false;
    /// <summary>
    /// Gate for repeating a held direction. Every step lowers it, and Update calls CheckTouching
    /// only when it is true. This class never raises it again, so a repeat happens only after
    /// outside code sets it.
    /// </summary>
    public bool goodForCheck = true;

    public Button up;
    public Button down;
    public Button left;
    public Button right;
    /// <summary>
    /// Direction of the last step, which CheckTouching repeats: 1 up, 2 down, 3 left, 4 right.
    /// </summary>
    private int typeTouching = 0;

    /// <summary>
    /// State for HandleTouchFast, a one-shot swipe reader. touchFastType becomes 1 right, 2 left, 3
    /// up or 4 down (a different numbering from typeTouching), and isTouchedFast then stops further
    /// reading until StopAI clears it.
    /// </summary>
    private Vector3 touchFastStart;
    private bool isTouchingFast = false;
    private int touchFastType;

    private bool isTouchedFast = false;

    /// <summary>
    /// Number of turns between blasts of each type-16 boss. move() counts turns per boss in
    /// countMoveEnemy16 and fires the blast when the count equals this value.
    /// </summary>
    public int maxEnemy16AOE;

    /// <summary>
    /// Cell of the E1 the player hid in. The next step's move() finds that E1 by these coordinates
    /// and calls Broken on it.
    /// </summary>
    private int saveHideHomeX;
    private int saveHideHomeY;
    /// <summary>
    /// Set by PlayerDead; from then on Update accepts no input. The Press methods do not read this
    /// flag.
    /// </summary>
    public bool isDead = false;

    /// <summary>
    /// Makes the player's starting cell the start of the first step and records the overlay's home
    /// position for StopAIWin. CurrentX/CurrentY must already hold the start cell when Start runs.
    /// </summary>
    private void Start()
    {
        OldCurrentX = CurrentX;
        OldCurrentY = CurrentY;
        m_WhiteStart = m_White.transform.position;
    }

    public int GetNumMove()
    {
        return numMove;
    }

    /// <summary>
    /// Restores the grid through MyGameManager.LoadGrid; every accepted step calls SaveGrid before
    /// it animates. Undo works only when countDownUndo is 0 and then blocks itself for
    /// maxCountDownUndo (2) steps. The player's own position is restored separately by PlayerUndo.
    /// </summary>
    public void Undo()
    {
        if (countDownUndo == 0)
        {
            Game.GetComponent<MyGameManager>().LoadGrid();
            countDownUndo = maxCountDownUndo;
        }
    }

    /// <summary>
    /// Only arms the skill; HandleSkill fires it on the next mouse release. While countDownFreeze
    /// is above 0 this call does nothing.
    /// </summary>
    public void Freeze()
    {
        Debug.Log("On Freeze");
        if (countDownFreeze == 0)
        {
            isTouchingFreeze = true;
        }
    }

    /// <summary>
    /// Arms the fireball for HandleSkill when its cooldown is 0; at any other time the call is
    /// ignored.
    /// </summary>
    public void FireBall()
    {
        Debug.Log("On FireBall");
        if (countDownFireBall == 0)
        {
            isTouchingFireBall = true;
        }
    }

    /// <summary>
    /// Fires an armed skill at the 2D collider under the cursor when the mouse button is released.
    /// A raycast with a zero direction tests only its start point, so it works as a point pick. The
    /// hit object's world position is turned into a cell, and the enemy there is found by its
    /// currentGridPosition. Enemies of types 131 and 14 are immune to both skills.
    /// </summary>
    public void HandleSkill()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPos = new Vector2(wp.x, wp.y);
            RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
            if (hit.collider != null)
            {
                if (isTouchingFireBall)
                {
                    countDownFireBall = maxCountDownFireBall;
                    Debug.Log("FireBall " + hit.collider.transform.position.x + "-" + hit.collider.transform.position.y);
                    // The world position in tiles, less the map's offset, is the grid cell.
                    int cellX = (int)(hit.collider.transform.position.x / Game.GetComponent<MyGameManager>().m_TiLe) - Game.GetComponent<MyGameManager>().spacex;
                    // Same as x, using the vertical offset space. For example, m_TiLe 2 and spacex
                    // 1 turn a collider at x 6 into cell 6 / 2 - 1 = 2. The int cast truncates
                    // toward zero.
                    int cellY = (int)(hit.collider.transform.position.y / Game.GetComponent<MyGameManager>().m_TiLe) - Game.GetComponent<MyGameManager>().space;
                    if (Game.GetComponent<MyGameManager>().grid[cellX, cellY].IsEnemy)
                    {
                        Debug.Log("FireBall Enemy");
                        GameObject target = null;
                        // The loop does not stop at the first match, so if two enemies share the
                        // cell, the last one in listEnemy is taken.
                        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
                        {
                            if (e.GetComponent<EnemyAStar>().currentGridPosition.x == cellX && e.GetComponent<EnemyAStar>().currentGridPosition.y == cellY)
                            {
                                target = e;
                            }
                        }
                        if (target != null)
                        {
                            if (target.GetComponent<EnemyAStar>().enemyType != 131 && target.GetComponent<EnemyAStar>().enemyType != 14)
                            {
                                // A type-22 enemy standing on the player's own cell takes the
                                // player down with it through PlayerBoom; the enemy is still
                                // removed below like any other.
                                if (target.GetComponent<EnemyAStar>().enemyType == 22)
                                {
                                    Debug.Log("Enemy 22 no");
                                    if (target.GetComponent<EnemyAStar>().currentGridPosition.x == CurrentX && target.GetComponent<EnemyAStar>().currentGridPosition.y == CurrentY)
                                    {
                                        PlayerBoom();
                                    }
                                }
                                // The enemy is removed from listEnemy before Destroy, so later
                                // scans of the list do not see it, and the two remove calls clear
                                // both of its marks from the grid at that cell.
                                Game.GetComponent<MyGameManager>().listEnemy.Remove(target);
                                Destroy(target);
                                Game.GetComponent<MyGameManager>().removeWall(cellX, cellY);
                                Game.GetComponent<MyGameManager>().removeWallEnemy(cellX, cellY);
                            }
                        }
                    }
                }
                // Freeze is resolved on its own after the fireball block. It sets the enemy's
                // freezing flag and leaves the enemy in place.
                if (isTouchingFreeze)
                {
                    countDownFreeze = maxCountDownFreeze;
                    Debug.Log("Freeze " + hit.collider.transform.position.x + "-" + hit.collider.transform.position.y);
                    int cellX = (int)(hit.collider.transform.position.x / Game.GetComponent<MyGameManager>().m_TiLe) - Game.GetComponent<MyGameManager>().spacex;
                    int cellY = (int)(hit.collider.transform.position.y / Game.GetComponent<MyGameManager>().m_TiLe) - Game.GetComponent<MyGameManager>().space;
                    if (Game.GetComponent<MyGameManager>().grid[cellX, cellY].IsEnemy)
                    {
                        Debug.Log("FireBall Enemy");
                        GameObject target = null;
                        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
                        {
                            if (e.GetComponent<EnemyAStar>().currentGridPosition.x == cellX && e.GetComponent<EnemyAStar>().currentGridPosition.y == cellY)
                            {
                                target = e;
                            }
                        }
                        if (target != null)
                        {
                            if (target.GetComponent<EnemyAStar>().enemyType != 131 && target.GetComponent<EnemyAStar>().enemyType != 14)
                            {
                                target.GetComponent<EnemyAStar>().freezing = true;
                            }
                        }
                    }
                }
            }
            // Both skills are disarmed on every release, hit or miss, so a click that misses every
            // collider uses up the arming without starting a cooldown.
            isTouchingFreeze = false;
            isTouchingFireBall = false;
        }
    }

    /// <summary>
    /// State 0 of the win walk. The player turns toward the finished map's centre column and slides
    /// along the current row from OldCurrentX to center. The lerp fraction is t / |dis|, so a
    /// 3-tile walk takes three single-step times of gridSize / moveSpeed seconds each.
    /// </summary>
    public IEnumerator moveAIState0()
    {
        t = 0;
        factor = 1;
        if (center > OldCurrentX)
        {
            m_PlayerContent.GetComponent<Animator>().SetTrigger("run_left");
            Vector3 rotation = new Vector3(0, -180, 0);
            transform.rotation = Quaternion.Euler(rotation);
            lastMove = 1;
        }
        if (center < OldCurrentX)
        {
            m_PlayerContent.GetComponent<Animator>().SetTrigger("run_left");
            Vector3 rotation = new Vector3(0, 0, 0);
            transform.rotation = Quaternion.Euler(rotation);
            lastMove = 2;
        }
        // When the player is already on the centre column, dis is 0: the wait below lasts one
        // frame, the loop never runs because t < 0 is false, and the state passes on to 1.
        float dis = center - OldCurrentX;
        if (dis == 0)
        {
            doingState = false;
            aiState = 1;
            yield return 0;
        }
        while (t < 1f * Mathf.Abs(dis))
        {
            t += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
            transform.position = Vector2.Lerp(new Vector3((OldCurrentX + oldSpacex), (OldCurrentY + oldSpace), 0) * Game.GetComponent<MyGameManager>().m_TiLe, new Vector3((center + oldSpacex), (OldCurrentY + oldSpace)) * Game.GetComponent<MyGameManager>().m_TiLe, t / Mathf.Abs(dis));
            yield return null;
        }
        doingState = false;
        aiState = 1;
        yield return 0;
    }

    /// <summary>
    /// State 1 of the win walk. The player walks up the centre column to row top - 1, just below
    /// the exit at row top. It then raises both car waits, so PlayWinAI plays the car explosion and
    /// a one-second pause before state 5 begins.
    /// </summary>
    public IEnumerator moveAIState1()
    {
        t = 0;
        factor = 1;
        m_PlayerContent.GetComponent<Animator>().SetTrigger("run_back");
        float dis =  (top - 1) - OldCurrentY;
        while (t < 1f * Mathf.Abs(dis))
        {
            t += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
            transform.position = Vector2.Lerp(new Vector3((center + oldSpacex), (OldCurrentY + oldSpace)) * Game.GetComponent<MyGameManager>().m_TiLe, new Vector3((center + oldSpacex), (top + oldSpace - 1)) * Game.GetComponent<MyGameManager>().m_TiLe, t / Mathf.Abs(dis));
            yield return null;
        }
        m_PlayerContent.GetComponent<Animator>().SetTrigger("stay_back");
        doingState = false;
        needWaitCar = true;
        needWaitCar2 = true;
        aiState = 5;
        yield return 0;
    }

    /// <summary>
    /// State 5 of the win walk. The player stays in place, playing the back-facing run animation
    /// for one step's time (gridSize / moveSpeed seconds), then idles facing back and hands over to
    /// state 2.
    /// </summary>
    public IEnumerator moveAIHung()
    {
        t = 0;
        factor = 1;
        m_PlayerContent.GetComponent<Animator>().SetTrigger("run_back");
        while (t < 1f)
        {
            t += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;
            yield return null;
        }
        m_PlayerContent.GetComponent<Animator>().SetTrigger("stay_back");
        doingState = false;
        aiState = 2;
        yield return 0;
    }

    /// <summary>
    /// A plain delay. Used with yield return StartCoroutine, it makes the calling coroutine wait
    /// the given seconds.
    /// </summary>
    private IEnumerator MyDelayMethod(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Waiting part of state 2: gives the portal animation started in PlayWinAI 2.5 s before the
    /// pan in state 3.
    /// </summary>
    public IEnumerator moveAIState2()
    {
        yield return StartCoroutine(MyDelayMethod(2.5f));
        doingState = false;
        aiState = 3;
        yield return 0;
    }

    /// <summary>
    /// State 3 of the win walk. The camera pans up by spaceYAddNow tiles while the lamp slides from
    /// its position to the player. The pan takes gridSize seconds, because t advances by 1 /
    /// gridSize per second. For winType 5 the map-32 lamp moves instead, to the fixed cell (3, 3)
    /// of the current map.
    /// </summary>
    public IEnumerator moveAIState3()
    {
        t = 0;
        factor = 1;
        Vector3 start = m_Camera.transform.position;
        Vector3 end = m_Camera.transform.position;
        end.y += spaceYAddNow * Game.GetComponent<MyGameManager>().m_TiLe;
        Vector2 startDenpin = denpin.transform.position;
        Vector2 endDenpin = transform.position;
        if (Game.GetComponent<MyGameManager>().winType == 5)
        {
            // Cell (3, 3) placed in world space with the current map's offsets.
            endDenpin = new Vector3((3 * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), (3 * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe));
        }
        while (t < 1)
        {
            t += Time.deltaTime * (1f / Game.GetComponent<MyGameManager>().gridSize) * factor;
            m_Camera.transform.position = Vector3.Lerp(start, end, t);
            if (Game.GetComponent<MyGameManager>().winType == 5)
            {
                denpinMap32.transform.position = Vector3.Lerp(startDenpin, endDenpin, t);
            }
            else
            {
                denpin.transform.position = Vector3.Lerp(startDenpin, endDenpin, t);
            }
            yield return null;
        }
        doingState = false;
        aiState = 4;
        yield return 0;
    }

    /// <summary>
    /// Moves all three lamp objects onto the player, whichever of them is active.
    /// </summary>
    public void DenpinVe()
    {
        denpin.transform.position = transform.position;
        denpin1.transform.position = transform.position;
        denpinMap32.transform.position = transform.position;
    }

    /// <summary>
    /// Makes the object named Denpin1 the active lamp and Denpin3 the hidden spare. Both current
    /// lamps are activated first because GameObject.Find returns only active objects, so an
    /// inactive lamp could not be found by name.
    /// </summary>
    public void SwapDenpin()
    {
        denpin.SetActive(true);
        denpin1.SetActive(true);
        denpin = GameObject.Find("Denpin1");
        denpin1 = GameObject.Find("Denpin3");
        denpin.SetActive(true);
        denpin1.SetActive(false);
    }

    /// <summary>
    /// Mirror of SwapDenpin: Denpin3 becomes the active lamp and Denpin1 the spare. The win and
    /// lose teardowns and StopAI use this version.
    /// </summary>
    public void SwapDenpin2()
    {
        denpin.SetActive(true);
        denpin1.SetActive(true);
        denpin = GameObject.Find("Denpin3");
        denpin1 = GameObject.Find("Denpin1");
        denpin.SetActive(true);
        denpin1.SetActive(false);
    }

    public void HideDenpin()
    {
        denpin.SetActive(false);
    }

    /// <summary>
    /// Shows the main lamp and hides the map-32 lamp that winType 5 uses.
    /// </summary>
    public void ShowDenpin()
    {
        denpin.SetActive(true);
        denpinMap32.SetActive(false);
    }
    
    /// <summary>
    /// Runs each frame while isNeedPlayWinAI is set, in two phases. The first runs once per win: it
    /// fades in the white overlay over the last 0.2 s of timeWaitRemove, shows the result UI,
    /// passes the corner portals on by renaming them, and releases the finished map through
    /// ReleaseAllObject. The second starts once isNeedNext is raised: it plays the car explosion
    /// and steps the aiState machine that walks the player out and onto the next map.
    /// </summary>
    private void PlayWinAI()
    {
        if (!isRemoveAll)
        {
            timeWaitRemove -= Time.deltaTime;
            if (timeWaitRemove <= 0.2f)
            {
                m_White.SetActive(true);
                needOpaWhite = true;
            }

            if (needOpaWhite)
            {
                if (opaWhite < 1)
                {
                    opaWhite += 0.1f;
                    m_White.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opaWhite);
                    needOpaWhite = false;
                }
            }
            if (timeWaitRemove <= 0)
            {
                SwapDenpin2();
                ShowDenpin();
                isPlayerMoveComplete = false;
                isNeedWaitBuddy = false;
                m_Win.SetActive(true);
                guiController.GetComponent<GUIController>().showResult();
                m_WinLayer.SetActive(true);
                SoundManager.GetComponent<SoundManager>().PlaySFXWin();
                center = Game.GetComponent<MyGameManager>().OldMapSize / 2;
                top = Game.GetComponent<MyGameManager>().OldMapSize;
                oldSpace = Game.GetComponent<MyGameManager>().space;
                oldSpacex = Game.GetComponent<MyGameManager>().spacex;

                // CornerCurrent is renamed to CornerOld before CornerNext becomes CornerCurrent,
                // so the two Find calls cannot return the same object. The walk later finds the
                // finished map's car under the name CornerOld.
                GameObject old = GameObject.Find("CornerCurrent");
                old.name = "CornerOld";
                typeMovie = old.GetComponent<CarController>().carType;
                old.GetComponent<CarController>().HideText();


                GameObject newportal = GameObject.Find("CornerNext");
                newportal.name = "CornerCurrent";

                // Called only after the corner cars and the finished map's geometry have been
                // read.
                Game.GetComponent<MyGameManager>().ReleaseAllObject();

                isRemoveAll = true;
                // Reset to 1 s so the next win or loss fades in from the start again.
                timeWaitRemove = 1;
                m_Star.GetComponent<ResultStar>().DoAction();
                m_White.SetActive(false);
            }
        }

        if (isNeedNext)
        {
            // Runs once, in the first frame after state 1 raises needWaitCar. The old corner car
            // explodes and is renamed CornerDestroy, so a later Find for CornerOld cannot pick it
            // again. The return ends the frame without advancing the state machine.
            if (!waitCar && needWaitCar)
            {
                waitCar = true;
                GameObject carc = GameObject.Find("CornerOld");
                carc.GetComponent<CarController>().DoAction();
                SoundManager.GetComponent<SoundManager>().PlaySFXCarExplosion();
                carc.name = "CornerDestroy";
                return;
            }
            // Holds the walk for about 1 s after the explosion by counting timeWaitCar down with
            // frame time; doingState is then cleared so state 5 can start.
            if (!waitCar2 && needWaitCar2)
            {
                timeWaitCar -= Time.deltaTime;
                if (timeWaitCar <= 0)
                {
                    waitCar2 = true;
                    doingState = false;
                }
                return;
            }
			btnSkip.SetActive(true);
			// Each state's coroutine raises doingState as it starts and lowers it as it ends, so a
			// state starts only once. State 4, and the first part of state 2, do their work here
			// in place instead.
			if (!doingState)
            {
                switch (aiState)
                {
                    case 0:
                        StartCoroutine(moveAIState0());
                        doingState = true;
                        break;
                    case 1:
                        StartCoroutine(moveAIState1());
                        doingState = true;
                        break;
                    case 2: //portal hung
                        // State 2 first places the player on the finished map's exit cell (center,
                        // top) using the saved offsets, and puts the portal animation half a tile
                        // above it.
                        transform.position = new Vector3(center + oldSpacex, top + oldSpace) * Game.GetComponent<MyGameManager>().m_TiLe;
                        m_PlayerContent.GetComponent<Animator>().SetTrigger("stay_font");
                        Vector3 temp = transform.position;
                        temp.y += 0.5f * Game.GetComponent<MyGameManager>().m_TiLe;
                        m_ChuiCong.transform.position = temp;
                        if (typeMovie == 3)
                        {
                            m_ChuiCong.GetComponent<Animator>().SetTrigger("chui_cong_tien");
                        }
                        else
                        {
                            m_ChuiCong.GetComponent<Animator>().SetTrigger("chui_cong");
                        }

                        doingState = true;
                        // The exit position is kept before the teleport. The lamp stays at the old
                        // map's exit while the player appears at aiCurrentX/aiCurrentY, placed
                        // with the manager's current offsets.
                        Vector3 exitPosition = transform.position;

                        transform.position = new Vector3((aiCurrentX * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), (aiCurrentY * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe), 0);
                        CurrentX = aiCurrentX;
                        CurrentY = aiCurrentY;
                        denpin.transform.position = exitPosition;


                        if (Game.GetComponent<MyGameManager>().winType == 5)
                        {
                            HideDenpin();
                            denpinMap32.SetActive(true);
                            denpinMap32.transform.position = exitPosition;
                        }
                        // On map 49 the player stays hidden after the portal; map 49 also gets the
                        // end-game panel in state 4.
                        int curmap = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
                        if (curmap == 49) {
                            HidePlayer();
                        }
                        StartCoroutine(moveAIState2());
                        break;
                    case 3: //portal goto  box
                        StartCoroutine(moveAIState3());
                        doingState = true;
                        break;
                    case 4:
						btnSkip.SetActive(false);
						// State 4 ends the win. The new cell becomes the start of the next step,
						// the overlay moves up by the same spaceYAddNow tiles as the camera, and
						// every turn, counter and wait flag is reset for the new level.
						OldCurrentX = aiCurrentX;
                        OldCurrentY = aiCurrentY;

                        isNeedNext = false;
                        m_Win.SetActive(false);
						m_White.transform.position = new Vector3(m_White.transform.position.x, m_White.transform.position.y + spaceYAddNow * Game.GetComponent<MyGameManager>().m_TiLe, 0);
						doingState = false;
                        isRemoveAll = false;
                        numMove = 0;
                        // A turn, or a held drag, cut short by the win does not go on into the
                        // next level.
                        listMove.Clear();
                        listMoveForSupport.Clear();
                        numEarnTouch = 0;
                        isTouching = false;
                        isTouchingButton = false;
                        aiState = 0;

                        // The manager's coin count and winning flag are reset and the next quest
                        // is shown before control returns to the player.
                        Game.GetComponent<MyGameManager>().numCoin = 0;
                        Game.GetComponent<MyGameManager>().isWinning = false;
                        Game.GetComponent<MyGameManager>().ShowQuest();

                        isNeedPlayWinAI = false;
                        waitCar = false;
                        waitCar2 = false;
                        timeWaitCar = 1f;
                        needWaitCar = false;
                        needWaitCar2 = false;
                        opaWhite = 0;

                        // Map 49 opens the end-game panel instead of the in-game layer.
                        int tempC = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
                        if (tempC == 49)
                        {
                            guiController.GetComponent<GUIController>().OnShowEndgamePanel();
                        }
                        else
                        {
                            guiController.GetComponent<GUIController>().ShowInGameLayer();
                        }
                        break;
                    case 5: //back
                        StartCoroutine(moveAIHung());
                        doingState = true;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Loss counterpart of the first phase of PlayWinAI: the same white fade over the last 0.2 s,
    /// then the lose banner, sound, result and ad. isRemoveAll then stops it from repeating, but
    /// Update still returns right after this call each frame, so play stays halted until StopAI.
    /// </summary>
    private void PlayLoseAI()
    {
        if (!isRemoveAll)
        {
            timeWaitRemove -= Time.deltaTime;
            if (timeWaitRemove <= 0.2f)
            {
                m_White.SetActive(true);
                needOpaWhite = true;
            }

            if (needOpaWhite)
            {
                if (opaWhite < 1)
                {
                    opaWhite += 0.1f;
                    m_White.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opaWhite);
                    needOpaWhite = false;
                }
            }
            if (timeWaitRemove <= 0)
            {
                SwapDenpin2();
                ShowDenpin();
                isPlayerMoveComplete = false;
                isNeedWaitBuddy = false;
                m_Lose.SetActive(true);
                SoundManager.GetComponent<SoundManager>().PlaySFXLose();
                m_LoseLayer.SetActive(true);
                guiController.GetComponent<GUIController>().showResult();
                guiController.GetComponent<GUIController>().ShowAds();
                isRemoveAll = true;
                timeWaitRemove = 1;
                m_White.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the player's body and shadow sprites together; HidePlayer does the reverse, and map 49
    /// uses it after the portal.
    /// </summary>
    public void ShowPlayer()
    {
        m_PlayerContent.GetComponent<SpriteRenderer>().enabled = true;
        m_PlayerShadow.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void HidePlayer()
    {
        m_PlayerContent.GetComponent<SpriteRenderer>().enabled = false;
        m_PlayerShadow.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Cancels the current turn, drag and swipe, clears the enemy, throw and buddy waits, ends any
    /// win or loss sequence and marks the game as started. The player keeps its cell. StopAIWin and
    /// StopAILose then reset the sequence state and UI, and the main lamp is restored.
    /// </summary>
    public void StopAI()
    {
        isHaveE1NextTurn = false;
        listMove.Clear();
        listMoveForSupport.Clear();
        numEarnTouch = 0;
        isTouching = false;
        isTouchingButton = false;
        typeTouching = 0;
        t = 0;
        factor = 1;

        isTouchingFast = false;
        touchFastType = 0;

        isTouchedFast = false;

        isNeedPlayWinAI = false;
        isNeedPlayLoseAI = false;

        gameStarted = true;

        isMoving = false;
        isWaitingEnemy = false;

        isNeedWaitThrow = false;
        isNeedWaitBuddy = false;

        StopAIWin();
        StopAILose();

        ShowDenpin();
        SwapDenpin2();
    }

    /// <summary>
    /// Resets the win sequence without running its last state. Unlike state 4, it puts the white
    /// overlay back at its Start position instead of shifting it with the camera, and it leaves the
    /// player's cell, path and touch state to StopAI.
    /// </summary>
    public void StopAIWin()
    {
        isNeedNext = false;
        m_Win.SetActive(false);
        m_White.transform.position = m_WhiteStart;
        doingState = false;
        isRemoveAll = false;
        numMove = 0;
        aiState = 0;

        Game.GetComponent<MyGameManager>().numCoin = 0;
        Game.GetComponent<MyGameManager>().isWinning = false;
        Game.GetComponent<MyGameManager>().ShowQuest();

        isNeedPlayWinAI = false;
        waitCar = false;
        waitCar2 = false;
        timeWaitCar = 1f;
        needWaitCar = false;
        needWaitCar2 = false;
        opaWhite = 0;
    }

    /// <summary>
    /// Undoes the visible effects of a death and of PlayLoseAI: shows the player again, clears the
    /// fade and teardown flags, hides the overlay and lose banner, and returns to the in-game
    /// layer. It does not clear isNeedPlayLoseAI; StopAI does that.
    /// </summary>
    public void StopAILose()
    {
        m_PlayerContent.GetComponent<SpriteRenderer>().enabled = true;
        m_PlayerShadow.GetComponent<SpriteRenderer>().enabled = true;
        isPlayerMoveComplete = false;
        isNeedWaitBuddy = false;
        needOpaWhite = false;
        isRemoveAll = false;
        timeWaitRemove = 1f;
        m_White.SetActive(false);
        m_Lose.SetActive(false);
        guiController.GetComponent<GUIController>().ShowInGameLayer();
    }

    /// <summary>
    /// Each frame: sets the draw order, then runs a pending win or loss sequence on its own if
    /// there is one. Otherwise it fires skills, takes one input path, reports a finished turn and
    /// refreshes the move label.
    /// </summary>
    private void Update()
    {
        // Cells further right or up draw further back. With CurrentX 1 and CurrentY 2 the order is
        // -1000 - 3 * 4 + 2 = -1010, and at (0, 0) it is -1002. This runs before the gameStarted
        // check, so it applies even before play begins.
        m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (CurrentX + 2) * (CurrentY + 2) + 2;

        if (!gameStarted)
            return;

        if (isNeedPlayWinAI)
        {
            PlayWinAI();
            return;
        }

        if (isNeedPlayLoseAI)
        {
            PlayLoseAI();
            return;
        }

        HandleTouchHead();
        HandleSkill();

        // Input also waits while any support is still moving or any enemy asks the player to wait
        // through playerNeedWait.
        bool supportNeedWait = false;

        foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
        {
            if (!s.GetComponent<SupportController>().SupportMoveComplete)
            {
                supportNeedWait = true;
            }
        }

        bool enemy14Wait = false;

        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
        {
            if (e.GetComponent<EnemyAStar>().playerNeedWait == true)
            {
                enemy14Wait = true;
            }
        }

        // These are the same gates as in the Press methods, plus isDead. While a step is held and
        // goodForCheck is true, the last direction is repeated through CheckTouching instead of
        // reading the drag.
        if (!isWaitingQuest && !isMoving && !isWaitingEnemy && !supportNeedWait && !enemy14Wait && !isNeedWaitThrow && !isTouchingFireBall && !isTouchingFreeze && !isNeedWaitBuddy && !isNeedWaitGen && !isDead)
        {
            if (isTouchingButton && goodForCheck)
            {
                CheckTouching();
            }
            else
            {
                HandleInput();
            }
        }

        // Releasing the mouse stops any held-direction repeat.
        if (Input.GetMouseButtonUp(0))
        {
            isTouchingButton = false;
        }
        bool supportStillMoving = false;
        // A finished turn is reported only when all supports are done and no throw or buddy wait
        // is pending; until then the flag stays up and is checked again on the next frame.
        if (isPlayerMoveComplete)
        {

            foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
            {
                if (!s.GetComponent<SupportController>().SupportMoveComplete)
                {
                    supportStillMoving = true;
                }
            }
            if (!supportStillMoving)
            {
                if (!isNeedWaitThrow)
                {
                    if (!isNeedWaitBuddy)
                    {
                        Game.GetComponent<MyGameManager>().PlayerMoveComplete();
                        isPlayerMoveComplete = false;
                    }
                }
            }
        }

        // Maps are numbered from 1 and listStarConfig from 0, so map 3 reads entry 2; the label
        // then reads something like 5/12.
        int current = PlayerPrefs.GetInt("KEY_CUR_MAP");
        int numMap = Game.GetComponent<MyGameManager>().listStarConfig[current - 1];
        lblNumMove.text = numMove.ToString() + "/" + numMap;
    }

    /// <summary>
    /// Repeats the last step's direction through the matching Press method, which applies its own
    /// gates and wall checks; a typeTouching of 0 does nothing.
    /// </summary>
    private void CheckTouching()
    {
        if (typeTouching == 1) //up
        {
            PressUp();
        } else if (typeTouching == 2)//down
        {
            PressDown();
        } else if (typeTouching == 3)//left
        {
            PressLeft();
        } else if (typeTouching == 4)//right
        {
            PressRight();
        }
    }

	private void HandleTouchHead()
	{
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Returns to the start of the latest step, placed on the map as every step places the player.
    /// numMove never goes below 0.
    /// </summary>
    public void PlayerUndo()
    {
        if (numMove > 0)
        {
            Vector3 temp = new Vector3((playerSavePoint.x + Game.GetComponent<MyGameManager>().spacex) * Game.GetComponent<MyGameManager>().m_TiLe, (playerSavePoint.y + Game.GetComponent<MyGameManager>().space) * Game.GetComponent<MyGameManager>().m_TiLe, playerSavePoint.z);
            transform.position = temp;
            CurrentX = (int)playerSavePoint.x;
            CurrentY = (int)playerSavePoint.y;

            // OldCurrentX/Y are moved as well, so the next step animates from the restored cell.
            // Only the latest step's start is saved, so a second call returns to the same cell
            // while numMove still drops by one.
            OldCurrentX = CurrentX;
            OldCurrentY = CurrentY;
            numMove--;
        }
    }

    /// <summary>
    /// Reads one swipe. A press records the start point, and the release classifies the swipe by
    /// the first test it passes, horizontal before vertical, with a 75-pixel threshold. A swipe of
    /// (+100, +200) therefore counts as type 1, right, although it is mostly vertical. A release
    /// within 75 pixels on both axes only ends the swipe.
    /// </summary>
    private void HandleTouchFast()
    {
        if (isTouchedFast)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;            
            touchFastStart = mousePos;

            isTouchingFast = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 mousePos = Input.mousePosition;
            if (isTouchingFast)
            {
                if (mousePos.x > touchFastStart.x + 75f)
                {
                    touchFastType = 1;
                    isTouchedFast = true;
                }
                else if (mousePos.x < touchFastStart.x - 75f)
                {
                    touchFastType = 2;
                    isTouchedFast = true;
                }
                else if(mousePos.y > touchFastStart.y + 75f)
                {
                    touchFastType = 3;
                    isTouchedFast = true;
                }
                else if (mousePos.y < touchFastStart.y - 75f)
                {
                    touchFastType = 4;
                    isTouchedFast = true;
                }

                isTouchingFast = false;
            }
        }
    }

    /// <summary>
    /// Takes one upward step if no actor is busy, a row above exists and that cell is open. A cell
    /// is open if it is not a wall, or if it is a wall holding something the player can attack or
    /// use (enemy, E3, E4, E1, C1, C0, W2 tower, K2); a Block2 cell is never open. Unlike a drag, a
    /// press does not check whether the cell is already on the path, so a press never removes a
    /// step.
    /// </summary>
    public void PressUp()
    {
        // chan up
        bool supportNeedWait = false;

        foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
        {
            if (!s.GetComponent<SupportController>().SupportMoveComplete)
            {
                supportNeedWait = true;
            }
        }

        bool enemy14Wait = false;

        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
        {
            if (e.GetComponent<EnemyAStar>().playerNeedWait == true)
            {
                enemy14Wait = true;
            }
        }

        if (!isWaitingQuest && !isMoving && !isWaitingEnemy && !supportNeedWait && !enemy14Wait && !isNeedWaitThrow && !isTouchingFireBall && !isTouchingFreeze && !isNeedWaitBuddy && !isNeedWaitGen)
        {
            if (CurrentY < Game.GetComponent<MyGameManager>().gridHeight - 1)
            {
                if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsWall
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsEnemy
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE3
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE4
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsK2)
                {
                    if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsBlock2)
                    {
                        // The destination cell and its delta join the path before CurrentY
                        // changes, and move() then walks to that last entry.
                        listMove.Add(new Vector3(CurrentX, CurrentY + 1, 0));
                        listMoveForSupport.Add(new Vector3(0, 1, 0));
                        CurrentY += 1;

                        // SaveGrid runs before move() starts, so the saved grid comes before
                        // anything CheckThisPos changes during this step.
                        Game.GetComponent<MyGameManager>().SaveGrid();
                        isTouching = false;
                        m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
                        StartCoroutine(move());
                        isMoving = true;
                        isPlayerMoveComplete = false;
                        // OldCurrentX/Y still hold the start cell here, because move() updates
                        // them only on arrival, so this records where PlayerUndo returns to.
                        playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
                        numMove += 1;

                        // Every accepted step lowers all three skill cooldowns, clamped at 0.
                        countDownFreeze -= 1;
                        countDownFireBall -= 1;
                        countDownUndo -= 1;

                        if (countDownFreeze < 0)
                            countDownFreeze = 0;
                        if (countDownFireBall < 0)
                            countDownFireBall = 0;
                        if (countDownUndo < 0)
                            countDownUndo = 0;

                        // Marks the direction as held, so Update can repeat it through
                        // CheckTouching once goodForCheck is true again.
                        isTouchingButton = true;
                        typeTouching = 1;
                        goodForCheck = false;
                    }
                }                
            }
        }
    }

    /// <summary>
    /// Same as PressUp for the row below, guarded by CurrentY &gt; 0.
    /// </summary>
    public void PressDown()
    {
        bool supportNeedWait = false;

        foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
        {
            if (!s.GetComponent<SupportController>().SupportMoveComplete)
            {
                supportNeedWait = true;
            }
        }

        bool enemy14Wait = false;

        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
        {
            if (e.GetComponent<EnemyAStar>().playerNeedWait == true)
            {
                enemy14Wait = true;
            }
        }

        if (!isWaitingQuest && !isMoving && !isWaitingEnemy && !supportNeedWait && !enemy14Wait && !isNeedWaitThrow && !isTouchingFireBall && !isTouchingFreeze && !isNeedWaitBuddy && !isNeedWaitGen)
        {
            if (CurrentY > 0)
            {
                if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsWall
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsEnemy
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE3
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE4
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsK2)
                {
                    if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsBlock2)
                    {
                        listMove.Add(new Vector3(CurrentX, CurrentY - 1, 0));
                        listMoveForSupport.Add(new Vector3(0, -1, 0));
                        CurrentY -= 1;

                        Game.GetComponent<MyGameManager>().SaveGrid();
                        isTouching = false;
                        m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
                        StartCoroutine(move());
                        isMoving = true;
                        isPlayerMoveComplete = false;
                        playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
                        numMove += 1;

                        countDownFreeze -= 1;
                        countDownFireBall -= 1;
                        countDownUndo -= 1;

                        if (countDownFreeze < 0)
                            countDownFreeze = 0;
                        if (countDownFireBall < 0)
                            countDownFireBall = 0;
                        if (countDownUndo < 0)
                            countDownUndo = 0;

                        isTouchingButton = true;
                        typeTouching = 2;
                        goodForCheck = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as PressUp for the column to the left, guarded by CurrentX &gt; 0.
    /// </summary>
    public void PressLeft()
    {
        bool supportNeedWait = false;

        foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
        {
            if (!s.GetComponent<SupportController>().SupportMoveComplete)
            {
                supportNeedWait = true;
            }
        }

        bool enemy14Wait = false;

        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
        {
            if (e.GetComponent<EnemyAStar>().playerNeedWait == true)
            {
                enemy14Wait = true;
            }
        }

        if (!isWaitingQuest && !isMoving && !isWaitingEnemy && !supportNeedWait && !enemy14Wait && !isNeedWaitThrow && !isTouchingFireBall && !isTouchingFreeze && !isNeedWaitBuddy && !isNeedWaitGen)
        {
            if (CurrentX > 0)
            {
                if (!Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsWall
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsEnemy
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE3
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE4
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsK2)
                {
                    if (!Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsBlock2)
                    {
                        listMove.Add(new Vector3(CurrentX - 1, CurrentY, 0));
                        listMoveForSupport.Add(new Vector3(-1, 0, 0));
                        CurrentX -= 1;

                        Game.GetComponent<MyGameManager>().SaveGrid();
                        isTouching = false;
                        m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
                        StartCoroutine(move());
                        isMoving = true;
                        isPlayerMoveComplete = false;
                        playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
                        numMove += 1;

                        countDownFreeze -= 1;
                        countDownFireBall -= 1;
                        countDownUndo -= 1;

                        if (countDownFreeze < 0)
                            countDownFreeze = 0;
                        if (countDownFireBall < 0)
                            countDownFireBall = 0;
                        if (countDownUndo < 0)
                            countDownUndo = 0;

                        isTouchingButton = true;
                        typeTouching = 3;
                        goodForCheck = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as PressUp for the column to the right, guarded by CurrentX &lt; gridWidth - 1.
    /// </summary>
    public void PressRight()
    {
        bool supportNeedWait = false;

        foreach (GameObject s in Game.GetComponent<MyGameManager>().listSupport)
        {
            if (!s.GetComponent<SupportController>().SupportMoveComplete)
            {
                supportNeedWait = true;
            }
        }

        bool enemy14Wait = false;

        foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
        {
            if (e.GetComponent<EnemyAStar>().playerNeedWait == true)
            {
                enemy14Wait = true;
            }
        }

        if (!isWaitingQuest && !isMoving && !isWaitingEnemy && !supportNeedWait && !enemy14Wait && !isNeedWaitThrow && !isTouchingFireBall && !isTouchingFreeze && !isNeedWaitBuddy && !isNeedWaitGen)
        {
            if (CurrentX < Game.GetComponent<MyGameManager>().gridWidth - 1)
            {
                if (!Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsWall
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsEnemy
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE3
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE4
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsK2)
                {
                    if (!Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsBlock2)
                    {
                        listMove.Add(new Vector3(CurrentX + 1, CurrentY, 0));
                        listMoveForSupport.Add(new Vector3(1, 0, 0));
                        CurrentX += 1;

                        Game.GetComponent<MyGameManager>().SaveGrid();
                        isTouching = false;
                        m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
                        StartCoroutine(move());
                        isMoving = true;
                        isPlayerMoveComplete = false;
                        playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
                        numMove += 1;

                        countDownFreeze -= 1;
                        countDownFireBall -= 1;
                        countDownUndo -= 1;

                        if (countDownFreeze < 0)
                            countDownFreeze = 0;
                        if (countDownFireBall < 0)
                            countDownFireBall = 0;
                        if (countDownUndo < 0)
                            countDownUndo = 0;

                        isTouchingButton = true;
                        typeTouching = 4;
                        goodForCheck = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns a drag into steps. Whenever the pointer is more than 75 pixels from startTouch along
    /// an axis, one step is taken that way and startTouch moves to the pointer, so one long drag
    /// can walk several tiles. Directions are tried in the order right, left, up, down, and
    /// hasMoved allows at most one step per frame among the first three. Dragging onto a cell
    /// already on the path, or back onto the turn's start tile, removes the last step instead of
    /// adding one.
    /// </summary>
    private void HandleInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;            
            startTouch = mousePos;
            isTouching = true;
			// Each press marks the current cell as the start of the next step.
			OldCurrentX = CurrentX;
			OldCurrentY = CurrentY;

        }
        // A step is added only while numEarnTouch is below maxMove, so this bound holds for the
        // whole drag.
        if (isTouching && numEarnTouch < maxMove + 1)
        {
            Vector3 mousePos = Input.mousePosition;
            bool hasMoved = false;

			if (mousePos.x > startTouch.x + 75f && CurrentX < Game.GetComponent<MyGameManager>().gridWidth - 1)
			{
				if (!Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsWall
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsEnemy 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE3
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE4
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsK2)
				{
					if (!Game.GetComponent<MyGameManager>().grid[CurrentX + 1, CurrentY].IsBlock2)
					{
						bool isRemove = false;

						Vector3 temp = new Vector3(CurrentX + 1, CurrentY, 0);

						// The target is next to the end of the path, so a match is normally the
						// previous cell; removing the last entry makes that cell the new end of
						// the path.
						foreach (Vector3 v in listMove)
						{
							if (v == temp)
							{
								isRemove = true;
							}
						}

						// After one step the path holds only that step, so the start tile is not
						// in it and is recovered by subtraction. Example: a turn that starts at
						// (3, 2) and first steps left stores (2, 2) with delta (-1, 0); dragging
						// right then targets (3, 2) = (2, 2) - (-1, 0), and that step is removed.
						if (numEarnTouch == 1 && temp == listMove[0] - listMoveForSupport[0])
						{
							isRemove = true;
						}

						if (!isRemove)
						{
							if (numEarnTouch != maxMove)
							{
								numEarnTouch += 1;
								startTouch = mousePos;
								listMove.Add(new Vector3(CurrentX + 1, CurrentY, 0));
								listMoveForSupport.Add(new Vector3(1, 0, 0));
								CurrentX += 1;
							}
						}
						else
						{
							// The removal still counts as a step for numMove and the cooldowns
							// below.
							startTouch = mousePos;
							numEarnTouch -= 1;
							listMove.RemoveAt(listMove.Count - 1);
							listMoveForSupport.RemoveAt(listMoveForSupport.Count - 1);
							CurrentX += 1;
						}

						// From here on, a drag step does the same work as a button step: grid
						// saved, animation started, undo point recorded, counters ticked.
						Game.GetComponent<MyGameManager>().SaveGrid();
						m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
						StartCoroutine(move());
						isMoving = true;
						isPlayerMoveComplete = false;
						playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
						numMove += 1;

						countDownFreeze -= 1;
						countDownFireBall -= 1;
						countDownUndo -= 1;

						if (countDownFreeze < 0)
							countDownFreeze = 0;
						if (countDownFireBall < 0)
							countDownFireBall = 0;
						if (countDownUndo < 0)
							countDownUndo = 0;

                        // Recording the direction and raising isTouchingButton lets Update repeat
                        // this step while goodForCheck allows, instead of reading more of the
                        // drag.
                        typeTouching = 4;
                        goodForCheck = false;
                        isTouchingButton = true;
                        hasMoved = true;
                    }
				}
			}
			// Left is tried only if no step was taken to the right this frame.
			if (!hasMoved && mousePos.x < startTouch.x - 75f && CurrentX > 0)
			{
				if (!Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsWall 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsEnemy 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE3
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE4
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsK2)
				{
					if (!Game.GetComponent<MyGameManager>().grid[CurrentX - 1, CurrentY].IsBlock2)
					{
						bool isRemove = false;

						Vector3 temp = new Vector3(CurrentX - 1, CurrentY, 0);

						foreach (Vector3 v in listMove)
						{
							if (v == temp)
							{
								isRemove = true;
							}
						}

						if (numEarnTouch == 1 && temp == listMove[0] - listMoveForSupport[0])
						{
							isRemove = true;
						}

						if (!isRemove)
						{
							if (numEarnTouch != maxMove)
							{
								numEarnTouch += 1;
								startTouch = mousePos;
								listMove.Add(new Vector3(CurrentX - 1, CurrentY, 0));
								listMoveForSupport.Add(new Vector3(-1, 0, 0));
								CurrentX -= 1;
							}
						}
						else
						{
							startTouch = mousePos;
							numEarnTouch -= 1;
							listMove.RemoveAt(listMove.Count - 1);
							listMoveForSupport.RemoveAt(listMoveForSupport.Count - 1);
							CurrentX -= 1;
						}
						
						Game.GetComponent<MyGameManager>().SaveGrid();
						m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
						StartCoroutine(move());
						isMoving = true;
						isPlayerMoveComplete = false;
						playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
						numMove += 1;

						countDownFreeze -= 1;
						countDownFireBall -= 1;
						countDownUndo -= 1;

						if (countDownFreeze < 0)
							countDownFreeze = 0;
						if (countDownFireBall < 0)
							countDownFireBall = 0;
						if (countDownUndo < 0)
							countDownUndo = 0;

                        typeTouching = 3;
                        goodForCheck = false;
                        isTouchingButton = true;
                        hasMoved = true;
                    }
				}
			}
			// Up is tried only if neither horizontal branch took a step this frame.
			if (!hasMoved && mousePos.y > startTouch.y + 75f && CurrentY < Game.GetComponent<MyGameManager>().gridHeight - 1)
			{
				if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsWall 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsEnemy 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE3
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE4
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsK2)
				{
					if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY + 1].IsBlock2)
					{
						bool isRemove = false;

						Vector3 temp = new Vector3(CurrentX, CurrentY + 1, 0);

						foreach (Vector3 v in listMove)
						{
							if (v == temp)
							{
								isRemove = true;
							}
						}

						if (numEarnTouch == 1 && temp == listMove[0] - listMoveForSupport[0])
						{
							isRemove = true;
						}

						if (!isRemove)
						{
							if (numEarnTouch != maxMove)
							{
								numEarnTouch += 1;
								startTouch = mousePos;
								listMove.Add(new Vector3(CurrentX, CurrentY + 1, 0));
								listMoveForSupport.Add(new Vector3(0, 1, 0));
								CurrentY += 1;
							}
						}
						else
						{
							startTouch = mousePos;
							numEarnTouch -= 1;
							listMove.RemoveAt(listMove.Count - 1);
							listMoveForSupport.RemoveAt(listMoveForSupport.Count - 1);
							CurrentY += 1;
						}
						
						Game.GetComponent<MyGameManager>().SaveGrid();
						m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
						StartCoroutine(move());
						isMoving = true;
						isPlayerMoveComplete = false;
						playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
						numMove += 1;

						countDownFreeze -= 1;
						countDownFireBall -= 1;
						countDownUndo -= 1;

						if (countDownFreeze < 0)
							countDownFreeze = 0;
						if (countDownFireBall < 0)
							countDownFireBall = 0;
						if (countDownUndo < 0)
							countDownUndo = 0;

                        typeTouching = 1;
                        goodForCheck = false;
                        isTouchingButton = true;
                        hasMoved = true;
                    }
				}
			}
			// Down is tried last, and nothing after it reads hasMoved.
			if (!hasMoved && mousePos.y < startTouch.y - 75f && CurrentY > 0)
			{
				if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsWall 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsEnemy 
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE3
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE4
				                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsE1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsC1
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsC0
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].ISW2Tower
                                        || Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsK2)
				{
					if (!Game.GetComponent<MyGameManager>().grid[CurrentX, CurrentY - 1].IsBlock2)
					{
						bool isRemove = false;

						Vector3 temp = new Vector3(CurrentX, CurrentY - 1, 0);

						foreach (Vector3 v in listMove)
						{
							if (v == temp)
							{
								isRemove = true;
							}
						}

						if (numEarnTouch == 1 && temp == listMove[0] - listMoveForSupport[0])
						{
							isRemove = true;
						}

						if (!isRemove)
						{
							if (numEarnTouch != maxMove)
							{
								numEarnTouch += 1;
								startTouch = mousePos;
								listMove.Add(new Vector3(CurrentX, CurrentY - 1, 0));
								listMoveForSupport.Add(new Vector3(0, -1, 0));
								CurrentY -= 1;
							}
						}
						else
						{
							startTouch = mousePos;
							numEarnTouch -= 1;
							listMove.RemoveAt(listMove.Count - 1);
							listMoveForSupport.RemoveAt(listMoveForSupport.Count - 1);
							CurrentY -= 1;
						}
						
						Game.GetComponent<MyGameManager>().SaveGrid();
						m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = 2000;
						StartCoroutine(move());
						isMoving = true;
						isPlayerMoveComplete = false;
						playerSavePoint = new Vector3(OldCurrentX, OldCurrentY, 0);
						numMove += 1;

						countDownFreeze -= 1;
						countDownFireBall -= 1;
						countDownUndo -= 1;

						if (countDownFreeze < 0)
							countDownFreeze = 0;
						if (countDownFireBall < 0)
							countDownFireBall = 0;
						if (countDownUndo < 0)
							countDownUndo = 0;

                        typeTouching = 2;
                        goodForCheck = false;
                        isTouchingButton = true;
                    }
				}
			}
        }

        // Release ends the drag; the next press starts a new one from the current cell.
        if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            isTouchingButton = false;
        }
    }

    /// <summary>
    /// Animates one step to the last cell of listMove and resolves what is there. Attackable
    /// contents (enemy, C1, C0, W2 tower, E4, C15) get an attack animation and are resolved through
    /// CheckThisPos before the lunge, or after it for bosses of types 14 and 16. P1, E1, E3, coins,
    /// K1 and K2 are resolved on arrival. The turn-end work runs only when the path has reached
    /// maxMove steps.
    /// </summary>
    public IEnumerator move()
    {
        // Each step walks to the path's last entry. A step back onto the turn's start tile has
        // emptied the path, so that step walks back to the start.
        bool isBackToStart = listMove.Count <= 0;
        if (isBackToStart){
            listMove.Add(new Vector3(CurrentX, CurrentY, 0));
        }
        numMoving = listMove.Count - 1;

        // Check E1 close remove
        if (isHaveE1NextTurn)
        {
            // A hide from the previous turn ends on this turn's first step: the E1 at the saved
            // cell is found by its coordinates and broken.
            GameObject hidehomeremove = null;
            foreach (GameObject hidehome in Game.GetComponent<MyGameManager>().listHomeHide)
            {
                if (hidehome.GetComponent<E1Controller>().CurrentX == saveHideHomeX && hidehome.GetComponent<E1Controller>().CurrentY == saveHideHomeY)
                {
                    hidehomeremove = hidehome;
                }
            }
            if (hidehomeremove != null)
            {
                hidehomeremove.GetComponent<E1Controller>().Broken();
            }
            isHaveE1NextTurn = false;
        }

        t = 0;
        factor = 1;

        // If an earlier step is on the path, the facing compares x with that step; on the first
        // step it compares x with OldCurrentX. An equal x leaves the rotation unchanged.
        if (numMoving > 0)
        {
            if ((int)listMove[numMoving].x > (int)listMove[numMoving - 1].x)
            {
                Vector3 rotation = new Vector3(0, 0, 0);
                numRotate = 0;
                transform.rotation = Quaternion.Euler(rotation);
            }
            else if ((int)listMove[numMoving].x < (int)listMove[numMoving - 1].x)
            {
                Vector3 rotation = new Vector3(0, -180, 0);
                numRotate = 1;
                transform.rotation = Quaternion.Euler(rotation);
            }
        }
        else
        {
            if ((int)listMove[numMoving].x > OldCurrentX)
            {
                Vector3 rotation = new Vector3(0, 0, 0);
                numRotate = 0;
                transform.rotation = Quaternion.Euler(rotation);
            }
            else if ((int)listMove[numMoving].x < OldCurrentX)
            {
                Vector3 rotation = new Vector3(0, -180, 0);
                numRotate = 1;
                transform.rotation = Quaternion.Euler(rotation);
            }
        }

        bool isEnemy = false;
        bool isC1 = false;
        bool isC0 = false;
        bool isW2Tower = false;
        bool isE4 = false;
        bool isC15 = false;

		// The content flags are read once, before anything is resolved, so the choice between
		// attacking and walking rests on the cell as it was at the start of the step.
		if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsEnemy)
        {
            isEnemy = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsC1)
        {
            isC1 = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].ISW2Tower)
        {
            isW2Tower = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsC0)
        {
            isC0 = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsE4)
        {
            isE4 = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsC15)
        {
            isC15 = true;
        }

        if (isEnemy || isC1 || isC0 || isW2Tower || isE4 || isC15)
        {
            if (listMove[numMoving].x > OldCurrentX)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("attack_left");
                Vector3 rotation = new Vector3(0, -180, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 1;
            }
            if (listMove[numMoving].y > OldCurrentY)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("attack_back");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 3;
            }
            if(listMove[numMoving].y < OldCurrentY)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("attack_font");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 4;
            }
            if(listMove[numMoving].x < OldCurrentX)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("attack_left");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 2;
            }
            SoundManager.GetComponent<SoundManager>().PlaySFXPlayerAttack();

            // Ordinary targets are resolved as the lunge starts, while the transform is still on
            // the start tile; CheckThisPos compares that position with the enemy's to choose
            // EnemyDead2 (hit from above) or EnemyDead. Bosses of types 14 and 16 are resolved
            // only after the lunge arrives.
            bool resolveAfterLunge = false;

            if (isEnemy)
            {
                GameObject gRemove = null;
                foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
                {
                    if (e.GetComponent<EnemyAStar>().currentGridPosition.x == (int)listMove[numMoving].x)
                    {
                        if (e.GetComponent<EnemyAStar>().currentGridPosition.y == (int)listMove[numMoving].y)
                        {
                            gRemove = e;
                        }
                    }
                }
                if (gRemove != null)
                {
                    if (gRemove.GetComponent<EnemyAStar>().enemyType == 14 || gRemove.GetComponent<EnemyAStar>().enemyType == 16)
                    {
                        resolveAfterLunge = true;
                    }
                }
            }

            if (!resolveAfterLunge)
            {
                CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
            }

            while (t < 1)
            {
                // Both ends of the lerp are the step's two cells in world space. Vector2.Lerp
                // drops z, so the player always sits at z 0 during a step.
                t += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;

                transform.position = Vector2.Lerp(new Vector3((OldCurrentX * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), (OldCurrentY * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe), 0)
                                                , new Vector3(((listMove[numMoving].x * Game.GetComponent<MyGameManager>().m_TiLe) + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), ((listMove[numMoving].y * Game.GetComponent<MyGameManager>().m_TiLe) + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe))
                                                , t);
                yield return null;
            }

            if (resolveAfterLunge)
            {
                CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
            }
        }
        else
        {
            if (listMove[numMoving].x > OldCurrentX)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("run_left");
                Vector3 rotation = new Vector3(0, -180, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 1;
            }
            if (listMove[numMoving].y > OldCurrentY)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("run_back");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 3;
            }
            if (listMove[numMoving].y < OldCurrentY)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("run_font");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 4;
            }
            if (listMove[numMoving].x < OldCurrentX)
            {
                m_PlayerContent.GetComponent<Animator>().SetTrigger("run_left");
                Vector3 rotation = new Vector3(0, 0, 0);
                transform.rotation = Quaternion.Euler(rotation);
                lastMove = 2;
            }
            // Walking steps use the same lerp and timing as attacks, and play the move sound
            // instead of the attack sound.
            SoundManager.GetComponent<SoundManager>().PlaySFXMove();
            while (t < 1)
            {
                t += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize) * factor;

                transform.position = Vector2.Lerp(new Vector3((OldCurrentX * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), (OldCurrentY * Game.GetComponent<MyGameManager>().m_TiLe + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe), 0)
                                                , new Vector3(((listMove[numMoving].x * Game.GetComponent<MyGameManager>().m_TiLe) + Game.GetComponent<MyGameManager>().spacex * Game.GetComponent<MyGameManager>().m_TiLe), ((listMove[numMoving].y * Game.GetComponent<MyGameManager>().m_TiLe) + Game.GetComponent<MyGameManager>().space * Game.GetComponent<MyGameManager>().m_TiLe))
                                                , t);
                yield return null;
            }
        }

        // Cells the player walks onto, rather than attacks, are resolved on arrival. Each of these
        // calls CheckThisPos, which checks every flag of the cell itself, not only the flag tested
        // here.
        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsP1)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsE1)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsE3)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsCoin)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsK1)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        if (Game.GetComponent<MyGameManager>().grid[(int)listMove[numMoving].x, (int)listMove[numMoving].y].IsK2)
        {
            CheckThisPos((int)listMove[numMoving].x, (int)listMove[numMoving].y);
        }

        // The step's start moves to the reached cell only now, so CheckThisPos and the lerp above
        // both used the old start.
        OldCurrentX = (int)listMove[numMoving].x;
        OldCurrentY = (int)listMove[numMoving].y;

        numMoving += 1;
        // A turn ends when the path holds maxMove steps. Until then input is taken again, and each
        // further step starts a fresh move().
        if (numMoving == maxMove)
        {
            // Supports get the whole turn's deltas at once, and the list is then emptied for the
            // next turn.
            foreach (GameObject support in Game.GetComponent<MyGameManager>().listSupport)
            {
                support.GetComponent<SupportController>().EarnListMove(listMoveForSupport);
            }
            listMoveForSupport.Clear();

            bool needWaitE16 = false;
            bool playerNeedDeadE16 = false;
            GameObject e16 = null;

            // Each living type-16 boss counts finished turns; when its count equals maxEnemy16AOE
            // it resets to 0 and blasts. With maxEnemy16AOE 3, the blast comes at the end of every
            // third turn. A player who ended this turn in an E1 is spared; otherwise the blast is
            // marked as this turn's and the player dies.
            foreach (GameObject enemy in Game.GetComponent<MyGameManager>().listEnemy)
            {
                if (enemy.GetComponent<EnemyAStar>().enemyType == 16 && enemy.GetComponent<EnemyAStar>().isEnemy16Dead == false)
                {
                    enemy.GetComponent<EnemyAStar>().countMoveEnemy16 += 1;
                    if (enemy.GetComponent<EnemyAStar>().countMoveEnemy16 == maxEnemy16AOE)
                    {
                        enemy.GetComponent<EnemyAStar>().countMoveEnemy16 = 0;
                        if (isHaveE1NextTurn)
                        {
                            enemy.GetComponent<EnemyAStar>().Enemy16Boom();
                            needWaitE16 = true;
                        }
                        else
                        {
                            enemy.GetComponent<EnemyAStar>().enemy16BoomThisTurn = true;
                            enemy.GetComponent<EnemyAStar>().Enemy16Boom();

                            playerNeedDeadE16 = true;
                            needWaitE16 = true;
                        }
                        e16 = enemy;                                             
                    }                                                            
                }
            }

            // The turn end pauses for 8 * gridSize / moveSpeed seconds, the time of eight steps,
            // while the blast plays. e16 holds the last boss that blasted, and that boss goes back
            // to sleep unless it sees the player.
            if (needWaitE16)
            {
                float elapsed = 0;
                SoundManager.GetComponent<SoundManager>().PlaySFXGaiBoss();
                Game.GetComponent<MyGameManager>().SawAction();
                needWaitE16 = false;
                if (playerNeedDeadE16)
                {
                    m_PlayerContent.GetComponent<SpriteRenderer>().enabled = false;
                    m_PlayerShadow.GetComponent<SpriteRenderer>().enabled = false;
                    Instantiate(effectEnemyPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
                    StartCoroutine(dead());
                    playerNeedDeadE16 = false;
                }
                while (elapsed < 8)
                {
                    elapsed += Time.deltaTime * (1f * moveSpeed / Game.GetComponent<MyGameManager>().gridSize);
                    yield return null;
                }
                if (e16 != null)
                {
                    if (e16.GetComponent<EnemyAStar>().isSeePlayer == false)
                    {
                        e16.GetComponent<EnemyAStar>().Enemy16Sleep();
                    }
                }
            }

            // A hidden player leaves isPlayerMoveComplete down, so Update does not call
            // PlayerMoveComplete for this turn.
            if (isHaveE1NextTurn)
            {
                isWaitingEnemy = false;
            }
            else
            {
                isPlayerMoveComplete = true;
            }

            // The P1 count runs before a new pickup is applied, so the turn that picked P1 up is
            // not counted. A pickup in turn N gives 4-step turns N+1 to N+3, and after turn N+3
            // maxMove is 3 again.
            if (isMovingWithP1)
            {
                numP1Move += 1;
                if (numP1Move == maxNumP1Move)
                {
                    maxMove = 3;
                    isMovingWithP1 = false;
                    numP1Move = 0;
                }
            }

            if (isHaveP1NextTurn)
            {
                maxMove = 4;
                numP1Move = 0;
                isHaveP1NextTurn = false;
                isMovingWithP1 = true;
            }
            
            // Input now waits on isWaitingEnemy, and the path, drag count and step index are
            // cleared for the next turn.
            isWaitingEnemy = true;
            isTouching = false;
            numEarnTouch = 0;
            listMove.Clear();
            isMoving = false;
            numMoving = 0;
            isWaitingEnemy = true;
        }
        else
        {
            // The next step comes from the next drag or button press.
            isMoving = false;
            if (isBackToStart)
                listMove.Clear();
        }
        yield return 0;
    }

    /// <summary>
    /// Death caused by a blast, such as a type-22 enemy on the player's cell; it follows the same
    /// path as any other death.
    /// </summary>
    public void PlayerBoom()
    {
        PlayerDead();
    }

    /// <summary>
    /// Marks the player dead, which stops Update from taking input, hides the sprites behind an
    /// effect, and starts dead(), which later hands over to PlayLoseAI.
    /// </summary>
    public void PlayerDead()
    {
        SoundManager.GetComponent<SoundManager>().PlaySFXZombieBit();
        isDead = true;
        m_PlayerContent.GetComponent<SpriteRenderer>().enabled = false;
        m_PlayerShadow.GetComponent<SpriteRenderer>().enabled = false;
        Instantiate(effectPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
        StartCoroutine(dead());
    }

    /// <summary>
    /// Waits until elapsed reaches 0.75 at a rate of 2 / gridSize per second, that is 0.375 *
    /// gridSize seconds (0.375 s with gridSize 1). It then sets isNeedPlayLoseAI so Update switches
    /// to the lose sequence.
    /// </summary>
    public IEnumerator dead()
    {
        float elapsed = 0;
        while (elapsed < 0.75f)
        {
            elapsed += Time.deltaTime * (2f / Game.GetComponent<MyGameManager>().gridSize);
            yield return null;
        }
        isNeedPlayLoseAI = true;
        yield return 0;
    }

    /// <summary>
    /// Resolves everything on cell (x, y) in a fixed order: C15, coin, K1, K2, enemy, W2 tower, C1,
    /// C0, P1, then E1, E4 and E3, the last three only on the final step of a turn. Each content is
    /// matched to its object by its stored cell, except P1 items, which are matched by world
    /// position. Where two objects match, the last one in its list is taken.
    /// </summary>
    private void CheckThisPos(int x, int y)
    {
        if (Game.GetComponent<MyGameManager>().grid[x, y].IsC15)
        {
            GameObject c15 = null;
            foreach (GameObject e in Game.GetComponent<MyGameManager>().listC15)
            {
                if (e.GetComponent<C15Controller>().CurrentX == x && e.GetComponent<C15Controller>().CurrentY == y)
                {
                    c15 = e;
                }
            }
            if (c15 != null)
            {
                // The last C15 standing is not destroyed here. It is handed to the egg-boss
                // sequence, which raises isNeedWaitBuddy and so holds input until that wait is
                // lowered.
                if (Game.GetComponent<MyGameManager>().listC15.Count == 1)
                {
                    m_EggBoss.transform.position = c15.transform.position;
                    m_EggBoss.SetActive(true);
                    m_EggBoss.GetComponent<Animator>().SetTrigger("eggboss");                    
                    m_EggBoss.GetComponent<EggBoss>().Action(c15);
                    isNeedWaitBuddy = true;

                    //text
                    guiController.GetComponent<GUIController>().textInGame.SetActive(true);
                    guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().m_TextID = "ID_EFFECT_DEFEAT_BOSS";
                    guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().ChangeText();
                    guiController.GetComponent<GUIController>().textInGame.transform.position = m_EggBoss.transform.position;
                }
                else
                {
                    // Any other C15 is destroyed at once; it leaves listC15 and its cell flag is
                    // cleared, so the list's count falls toward the egg-boss case.
                    Instantiate(effectEnemyPrefab, new Vector3(c15.transform.position.x, c15.transform.position.y + 0.25f, 0), Quaternion.identity);
                    Instantiate(effect2EnemyPrefab, new Vector3(c15.transform.position.x, c15.transform.position.y + 0.25f, 0), Quaternion.identity);
                    Game.GetComponent<MyGameManager>().listC15.Remove(c15);
                    Destroy(c15);
                    Game.GetComponent<MyGameManager>().grid[x, y].IsC15 = false;
                }
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsCoin)
        {
            GameObject coin = null;
            foreach (GameObject c in Game.GetComponent<MyGameManager>().listCoin)
            {
                if (c.GetComponent<CoinController>().CurrentX == x && c.GetComponent<CoinController>().CurrentY == y)
                {
                    coin = c;
                }
            }
            if (coin != null)
            {
                Instantiate(fx_Coin, new Vector3(coin.transform.position.x, coin.transform.position.y + 0.25f, 0), Quaternion.identity);
                Game.GetComponent<MyGameManager>().listCoin.Remove(coin);
                Game.GetComponent<MyGameManager>().EatCoin();
                Destroy(coin);
            }
            Game.GetComponent<MyGameManager>().grid[x, y].IsCoin = false;
            // Taking the last coin raises isNeedWaitBuddy, which holds both input and the turn
            // report in Update.
            if(Game.GetComponent<MyGameManager>().listCoin.Count == 0)
            {
                isNeedWaitBuddy = true;
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsK1)
        {
            GameObject k1 = null;
            foreach (GameObject m in Game.GetComponent<MyGameManager>().listK1)
            {
                if (m.GetComponent<K1Controller>().CurrentX == x && m.GetComponent<K1Controller>().CurrentY == y)
                {
                    k1 = m;
                }
            }
            if (k1 != null)
            {
                Instantiate(fx_Coin, new Vector3(k1.transform.position.x, k1.transform.position.y + 0.25f, 0), Quaternion.identity);
                Game.GetComponent<MyGameManager>().listK1.Remove(k1);
                Destroy(k1);
            }
            Game.GetComponent<MyGameManager>().grid[x, y].IsK1 = false;

            // K1 unlocks K2. The K2 object is found by the name k2, and setting its isEatK1 lets
            // the next visit to K2 trigger the dog rescue.
            GameObject k2 = GameObject.Find("k2");
            k2.GetComponent<K2Controller>().isEatK1 = true;
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsK2)
        {
            GameObject k2 = null;
            foreach (GameObject m in Game.GetComponent<MyGameManager>().listK2)
            {
                if (m.GetComponent<K2Controller>().CurrentX == x && m.GetComponent<K2Controller>().CurrentY == y)
                {
                    k2 = m;
                }
            }
            if (k2 != null)
            {
                // Reaching K2 before taking K1 does nothing, and the K2 flag stays on the cell.
                if (k2.GetComponent<K2Controller>().isEatK1)
                {
                    isNeedWaitBuddy = true;
                    m_SaveDog.transform.position = transform.position;
                    m_SaveDog.SetActive(true);
                    m_SaveDog.GetComponent<Animator>().SetTrigger("save_dog");
                    k2.GetComponent<K2Controller>().Eat();
                    
                    //text
                    guiController.GetComponent<GUIController>().textInGame.SetActive(true);
                    guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().m_TextID = "ID_EFFECT_SAVE_DOG";
                    guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().ChangeText();
                    guiController.GetComponent<GUIController>().textInGame.transform.position = m_SaveDog.transform.position;
                }
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsEnemy)
        {
            GameObject target = null;
            foreach (GameObject e in Game.GetComponent<MyGameManager>().listEnemy)
            {
                if (e.GetComponent<EnemyAStar>().currentGridPosition.x == x && e.GetComponent<EnemyAStar>().currentGridPosition.y == y)
                {
                    target = e;
                }
            }
            if (target != null)
            {
                // Type 131 cannot be attacked here; it is removed through its C1 pillar instead.
                if (target.GetComponent<EnemyAStar>().enemyType != 131)
                {
                    // The player dies when a type-22 enemy's cell equals CurrentX/CurrentY. Since
                    // CurrentX/CurrentY already name the step's target, attacking one by moving
                    // onto it kills the player, and the enemy is still killed in the last branch
                    // below.
                    if (target.GetComponent<EnemyAStar>().enemyType == 22)
                    {
                        if (target.GetComponent<EnemyAStar>().currentGridPosition.x == CurrentX && target.GetComponent<EnemyAStar>().currentGridPosition.y == CurrentY)
                        {
                            PlayerBoom();
                        }
                    }
                    // A type-14 boss dies only once listCotBoss is empty; while any C0 boss pillar
                    // is left, Enemy14Dead is called instead. The kill sequence holds input
                    // through isNeedWaitBuddy.
                    if (target.GetComponent<EnemyAStar>().enemyType == 14)
                    {
                        if(Game.GetComponent<MyGameManager>().listCotBoss.Count == 0)
                        {
                            Game.GetComponent<MyGameManager>().removeWallEnemy(x, y);
                            target.GetComponent<EnemyAStar>().stopenemy14 = true;
                            isNeedWaitBuddy = true;
                            m_KillBoss14.transform.position = target.transform.position;
                            m_KillBoss14.SetActive(true);
                            m_KillBoss14.GetComponent<Animator>().SetTrigger("killBoss");
                            m_KillBoss14.GetComponent<KillBoss14>().Action(target);
                            guiController.GetComponent<GUIController>().textInGame.SetActive(true);
                            guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().m_TextID = "ID_EFFECT_DEFEAT_BOSS";
                            guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().ChangeText();
                            guiController.GetComponent<GUIController>().textInGame.transform.position = m_KillBoss14.transform.position;
                        }
                        else
                        {
                            target.GetComponent<EnemyAStar>().Enemy14Dead();
                        }
                    }
                    else if (target.GetComponent<EnemyAStar>().enemyType == 16)
                    {
                        // Flagging the type-16 boss as dead keeps it out of the blast count at the
                        // end of each turn in move().
                        target.GetComponent<EnemyAStar>().isEnemy16Dead = true;
                        isNeedWaitBuddy = true;
                        m_KillBoss16.transform.position = target.transform.position;
                        m_KillBoss16.SetActive(true);
                        m_KillBoss16.GetComponent<Animator>().SetTrigger("killBoss");
                        m_KillBoss16.GetComponent<KillBoss16>().Action(target);
                        guiController.GetComponent<GUIController>().textInGame.SetActive(true);
                        guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().m_TextID = "ID_EFFECT_DEFEAT_BOSS";
                        guiController.GetComponent<GUIController>().textInGameContent.GetComponent<LocalizeText>().ChangeText();
                        guiController.GetComponent<GUIController>().textInGame.transform.position = m_KillBoss16.transform.position;
                    }
                    else
                    {
                        Game.GetComponent<MyGameManager>().removeWallEnemy(x, y);
                        // For these enemies CheckThisPos runs before the lunge, so
                        // transform.position is still on the start tile: a player above the enemy
                        // triggers EnemyDead2, any other approach EnemyDead.
                        if (transform.position.y > target.transform.position.y)
                        {
                            target.GetComponent<EnemyAStar>().EnemyDead2();
                        }
                        else
                        {
                            target.GetComponent<EnemyAStar>().EnemyDead();
                        }
                    }
                }
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].ISW2Tower)
        {
            Debug.Log("Thịt W2 Tower");
            GameObject w2t = null;
            foreach (GameObject v in Game.GetComponent<MyGameManager>().listW2Tower)
            {
                if (v.GetComponent<TowerW2Controller>().CurrentX == x && v.GetComponent<TowerW2Controller>().CurrentY == y)
                {
                    w2t = v;
                }
            }
            if (w2t != null)
            {
                // A W2 tower falls in one hit: it is removed from its list, destroyed, and loses
                // both its wall and its tower flag.
                Instantiate(effectPrefab, new Vector3(w2t.transform.position.x, w2t.transform.position.y + 0.75f, 0), Quaternion.identity);
                Game.GetComponent<MyGameManager>().listW2Tower.Remove(w2t);
                Destroy(w2t);
                Game.GetComponent<MyGameManager>().removeWall(x, y);
                Game.GetComponent<MyGameManager>().grid[x, y].ISW2Tower = false;
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsC1)
        {
            Debug.Log("Thịt Cot");
            GameObject cx = null;

            foreach (GameObject c in Game.GetComponent<MyGameManager>().listCot)
            {
                if (c.GetComponent<CXController>().CurrentX == x && c.GetComponent<CXController>().CurrentY == y)
                {
                    cx = c;
                }
            }

            if (cx != null)
            {
                Instantiate(effectPrefab, new Vector3(cx.transform.position.x, cx.transform.position.y + 0.75f, 0), Quaternion.identity);

                int id = cx.GetComponent<CXController>().id;
                // Only pillars with id 1 break. Breaking one also removes the object named
                // Enemy131 and its grid marks; other ids only play the effect. The effect can be
                // placed after Destroy because Unity destroys objects at the end of the frame, so
                // enemy131's transform can still be read.
                switch (id)
                {
                    case 0:
                        break;
                    case 1:
                        Game.GetComponent<MyGameManager>().listCot.Remove(cx);
                        Destroy(cx);
                        Game.GetComponent<MyGameManager>().removeWall(x, y);
                        Game.GetComponent<MyGameManager>().grid[x, y].IsC1 = false;
                        GameObject enemy131 = GameObject.Find("Enemy131");
                        int enemy131X = enemy131.GetComponent<EnemyAStar>().currentGridPosition.x;
                        int enemy131Y = enemy131.GetComponent<EnemyAStar>().currentGridPosition.y;
                        Game.GetComponent<MyGameManager>().listEnemy.Remove(enemy131);
                        Destroy(enemy131);
                        Game.GetComponent<MyGameManager>().removeWall(enemy131X, enemy131Y);
                        Game.GetComponent<MyGameManager>().removeWallEnemy(enemy131X, enemy131Y);
                        Instantiate(effectPrefab, new Vector3(enemy131.transform.position.x, enemy131.transform.position.y + 0.75f, 0), Quaternion.identity);
                        break;
                    default:
                        break;
                }
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsC0)
        {
            Debug.Log("Thịt Cot Boss");
            GameObject cxB = null;

            foreach (GameObject c in Game.GetComponent<MyGameManager>().listCotBoss)
            {
                if (c.GetComponent<CXController>().CurrentX == x && c.GetComponent<CXController>().CurrentY == y)
                {
                    cxB = c;
                }
            }

            if (cxB != null)
            {
                Instantiate(effectEnemyPrefab, new Vector3(cxB.transform.position.x, cxB.transform.position.y + 0.25f, 0), Quaternion.identity);
                Instantiate(effect2EnemyPrefab, new Vector3(cxB.transform.position.x, cxB.transform.position.y + 0.25f, 0), Quaternion.identity);

                int id = cxB.GetComponent<CXController>().id;
                // Only boss pillars with id 0 break. Each removal shrinks listCotBoss, and an
                // empty list lets a type-14 boss be killed.
                switch (id)
                {
                    case 0:
                        Game.GetComponent<MyGameManager>().listCotBoss.Remove(cxB);
                        Destroy(cxB);
                        Game.GetComponent<MyGameManager>().removeWall(x, y);
                        Game.GetComponent<MyGameManager>().grid[x, y].IsC0 = false;
                        break;
                    case 1:
                        break;
                    default:
                        break;
                }
            }
        }

        if (Game.GetComponent<MyGameManager>().grid[x, y].IsP1)
        {
            Debug.Log("Đớp Ngựa");
            // The pickup takes effect at the end of this turn in move(), not on the current turn's
            // step count.
            isHaveP1NextTurn = true;
            GameObject p = null;
            foreach (GameObject o in Game.GetComponent<MyGameManager>().listItem)
            {
                // Items are matched by the world position LoadMap gave them on this map.
                if (o.transform.position.x == (x + Game.GetComponent<MyGameManager>().spacex) * Game.GetComponent<MyGameManager>().m_TiLe)
                {
                    if (o.transform.position.y == (y + Game.GetComponent<MyGameManager>().space) * Game.GetComponent<MyGameManager>().m_TiLe)
                    {
                        p = o;
                    }
                }
            }
            if (p != null)
            {
                Game.GetComponent<MyGameManager>().listItem.Remove(p);
                Destroy(p);
            }
            Game.GetComponent<MyGameManager>().grid[x, y].IsP1 = false;
        }

        // numMoving still indexes the current step here, so maxMove - 1 means this is the turn's
        // last step; passing over an E1 in the middle of a turn does nothing.
        if (Game.GetComponent<MyGameManager>().grid[x, y].IsE1 && (numMoving == maxMove - 1))
        {
            m_PlayerContent.GetComponent<Animator>().SetTrigger("hide");
            m_PlayerContent.GetComponent<SpriteRenderer>().sortingOrder = -1000 - ((CurrentY + 1) * (CurrentX + 1)) + 1;
            GameObject e = null;
            foreach (GameObject o in Game.GetComponent<MyGameManager>().listHomeHide)
            {
                if (o.GetComponent<E1Controller>().CurrentX == x)
                {
                    if (o.GetComponent<E1Controller>().CurrentY == y)
                    {
                        e = o;
                    }
                }
            }
            if (e != null)
            {
                e.GetComponent<E1Controller>().AddNum();
            }
            isHaveE1NextTurn = true;

            saveHideHomeX = x;
            saveHideHomeY = y;
        }

        // As with E1, only the final step of a turn counts. E4 is resolved before the lunge, so
        // the player is still on the start tile: a player above the door triggers Up, any other
        // approach Down.
        if (Game.GetComponent<MyGameManager>().grid[x, y].IsE4 && (numMoving == maxMove - 1))
        {
            SoundManager.GetComponent<SoundManager>().PlaySFXBreakBox();
            GameObject door = null;
            foreach (GameObject o in Game.GetComponent<MyGameManager>().listEntity)
            {
                if (o.GetComponent<DoorController>().CurrentX == x)
                {
                    if (o.GetComponent<DoorController>().CurrentY == y)
                    {
                        door = o;
                    }
                }
            }

            if (door != null)
            {
                if (transform.position.y > door.transform.position.y)
                {
                    door.GetComponent<DoorController>().Up();
                }
                else
                {
                    door.GetComponent<DoorController>().Down();
                }
                door.GetComponent<DoorController>().AddNum();
            }
        }

        // The crane takes an enemy next to the cannon or, if there is none, the player.
        // Vector3.Distance truncated to int is 0 for the cannon's own cell and 1 for the four
        // neighbours and the four diagonals (about 1.41), so all eight surrounding cells qualify.
        // Types 131 and 14 are never taken.
        if (Game.GetComponent<MyGameManager>().grid[x, y].IsE3 && (numMoving == maxMove - 1))
        {
            SoundManager.GetComponent<SoundManager>().PlaySFXCrane();
            Debug.Log("Đớp Cannon");
            List<GameObject> listInRange = new List<GameObject>();
            List<Dictionary<string, int>> ED3 = new List<Dictionary<string, int>>();

            bool needFixThisTurn = false;
            foreach (GameObject enemy in Game.GetComponent<MyGameManager>().listEnemy)
            {
                if (enemy.GetComponent<EnemyAStar>().enemyType != 131 && enemy.GetComponent<EnemyAStar>().enemyType != 14)
                {
                    Vector3 en = new Vector3(enemy.GetComponent<EnemyAStar>().currentGridPosition.x, enemy.GetComponent<EnemyAStar>().currentGridPosition.y, 0);
                    Vector3 b = new Vector3(x, y, 0);
                    int tempDistance = (int)Vector3.Distance(b, en);
                    if (tempDistance <= 1)
                    {
                        if (enemy.GetComponent<EnemyAStar>().currentGridPosition.y - y == 0)
                        {
                            needFixThisTurn = true;
                        }
                        if (enemy.GetComponent<EnemyAStar>().currentGridPosition.x - x == 0)
                        {
                            needFixThisTurn = true;
                        }
                        listInRange.Add(enemy);
                    }
                }
            }

            // When any candidate shares a row or column with the cannon, the diagonal candidates
            // are dropped, so straight neighbours are taken before diagonal ones.
            if (needFixThisTurn)
            {
                List<GameObject> removeThis = new List<GameObject>();
                foreach (GameObject candidate in listInRange)
                {
                    if (candidate.GetComponent<EnemyAStar>().currentGridPosition.y - y == 0)
                    {

                    }
                    else if (candidate.GetComponent<EnemyAStar>().currentGridPosition.x - x == 0)
                    {

                    }
                    else
                    {
                        removeThis.Add(candidate);
                    }
                }
                foreach (GameObject candidate in removeThis)
                {
                    listInRange.Remove(candidate);
                }
                removeThis.Clear();
            }

            for (int i = 0; i < listInRange.Count; i++)
            {
                GameObject en = listInRange[i];
                Vector3 a = new Vector3(en.GetComponent<EnemyAStar>().currentGridPosition.x, en.GetComponent<EnemyAStar>().currentGridPosition.y, 0);
                Vector3 b = new Vector3(x, y, 0);
                int tempDistance = (int)Vector3.Distance(b, a);

                // ED3 holds one single-entry dictionary per candidate, keyed by the candidate's
                // index in listInRange as text, with its truncated distance as the value.
                Dictionary<string, int> EN3 = new Dictionary<string, int>();
                string ii = i.ToString();

                EN3.Add(ii, tempDistance);

                ED3.Add(EN3);
            }

            if (ED3.Count > 0)
            {
                // The nested loop swaps two entries when the distance looked up for the earlier
                // one is larger; the entry left first names the enemy that is taken.
                for (int i = 0; i < ED3.Count - 1; i++)
                {
                    for (int j = i + 1; j < ED3.Count; j++)
                    {
                        Dictionary<string, int> temp;
                        Dictionary<string, int> t1 = ED3[i];
                        Dictionary<string, int> t2 = ED3[j];
                        string i1 = i.ToString();
                        string i2 = j.ToString();
                        int distanceI;
                        int distanceJ;
                        t1.TryGetValue(i1, out distanceI);
                        t2.TryGetValue(i2, out distanceJ);

                        if (distanceI > distanceJ)
                        {
                            temp = ED3[i];
                            ED3[i] = ED3[j];
                            ED3[j] = temp;
                        }
                    }
                }

                // ED3[0] names the enemy the crane takes, by its index into listInRange.
                foreach (string key in ED3[0].Keys)
                {
                    int index = System.Convert.ToInt32(key);
                    GameObject f = listInRange[index];

                    int FX = f.GetComponent<EnemyAStar>().currentGridPosition.x;
                    int FY = f.GetComponent<EnemyAStar>().currentGridPosition.y;
                    Game.GetComponent<MyGameManager>().removeWallEnemy(FX, FY);

                    isNeedWaitThrow = true;
                    // Enemies in the left half, FX <= gridWidth / 2 with integer division, get a
                    // mirrored crane that starts 4 tiles left of the origin and aims 1.5 tiles to
                    // their left. The others get a crane from x = 13 tiles that aims 1.5 tiles to
                    // their right. With gridWidth 7, FX 3 still counts as left.
                    if (FX <= Game.GetComponent<MyGameManager>().gridWidth / 2)
                    {
                        //cranepre
                        GameObject crane = (GameObject)Instantiate(m_CranePrefab, new Vector3(-4 * Game.GetComponent<MyGameManager>().m_TiLe, f.transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), Quaternion.identity);
                        Vector3 rotation = new Vector3(0, -180, 0);
                        crane.transform.rotation = Quaternion.Euler(rotation);
                        crane.GetComponent<CraneController>().type = 0;
                        crane.GetComponent<CraneController>().DoIt(new Vector3(f.transform.position.x - 1.5f * Game.GetComponent<MyGameManager>().m_TiLe, f.transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), f);
                    }
                    else
                    {
                        //crane
                        GameObject crane = (GameObject)Instantiate(m_CranePrefab, new Vector3(10 * Game.GetComponent<MyGameManager>().m_TiLe + 3 * Game.GetComponent<MyGameManager>().m_TiLe, f.transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), Quaternion.identity);
                        crane.GetComponent<CraneController>().type = 1;
                        crane.GetComponent<CraneController>().DoIt(new Vector3(f.transform.position.x + 1.5f * Game.GetComponent<MyGameManager>().m_TiLe, f.transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), f);
                    }
                }
            }
            else
            {
                // With no enemy near the cannon, the crane lifts the player instead, choosing its
                // side the same way from CurrentX.
                isNeedWaitThrow = true;
                if (CurrentX <= Game.GetComponent<MyGameManager>().gridWidth / 2)
                {
                    GameObject crane = (GameObject)Instantiate(m_CranePrefab, new Vector3(-4 * Game.GetComponent<MyGameManager>().m_TiLe, transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), Quaternion.identity);
                    Vector3 rotation = new Vector3(0, -180, 0);
                    crane.transform.rotation = Quaternion.Euler(rotation);
                    crane.GetComponent<CraneController>().type = 0;
                    crane.GetComponent<CraneController>().DoItWithPlayer(new Vector3(transform.position.x - 1.5f * Game.GetComponent<MyGameManager>().m_TiLe, transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), gameObject);
                }
                else
                {
                    GameObject crane = (GameObject)Instantiate(m_CranePrefab, new Vector3(10 * Game.GetComponent<MyGameManager>().m_TiLe + 3 * Game.GetComponent<MyGameManager>().m_TiLe, transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), Quaternion.identity);
                    crane.GetComponent<CraneController>().type = 1;
                    crane.GetComponent<CraneController>().DoItWithPlayer(new Vector3(transform.position.x + 1.5f * Game.GetComponent<MyGameManager>().m_TiLe, transform.position.y + 4 * Game.GetComponent<MyGameManager>().m_TiLe, 0), gameObject);
                }
            }

            // Destroy Cannon
            GameObject c = null;
            foreach (GameObject o in Game.GetComponent<MyGameManager>().listCannon)
            {
                if (o.GetComponent<E3Controller>().CurrentX == x)
                {
                    if (o.GetComponent<E3Controller>().CurrentY == y)
                    {
                        c = o;
                    }
                }
            }
            if (c != null)
            {
                Animator a = c.GetComponent<Animator>();
                a.SetTrigger("down");
                Debug.Log("DestroyCannon");
                // The cannon is not destroyed. It plays its down animation and moves to the end of
                // listCannon, while its cell loses its wall and E3 marks below, so it cannot be
                // triggered again.
                Game.GetComponent<MyGameManager>().listCannon.Remove(c);
                Game.GetComponent<MyGameManager>().listCannon.Add(c);
            }
            Game.GetComponent<MyGameManager>().removeWall(x, y);
            Game.GetComponent<MyGameManager>().grid[x, y].IsE3 = false;
        }
    }
}
