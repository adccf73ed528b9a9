/*
 * Runs one grid puzzle board. It turns map text assets into a MyPathNode grid and spawned objects,
 * takes turns between the player and the enemies, and checks each frame whether the map's goal is
 * met. StartGame (also reached through Restart) and ReleaseAllObject both end in LoadMap. LoadMap
 * reads space-separated tokens row by row, marks cells through the add/remove helpers, fills the
 * tracked lists, takes winType from the start token and snapshots the board with SaveGrid.
 * PlayerMoveComplete ranks the enemies and starts the first one. EnemyMoveComplete then passes the
 * turn up the m_Index chain until index 9 sets the player's goodForCheck. The map number lives in
 * PlayerPrefs under KEY_CUR_MAP, which Update advances on a win, and LoadGrid undoes by rebuilding
 * the board from the last snapshot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// MonoBehaviour that holds the board state the player, enemy and object controllers read and write
/// through its public fields and methods. Objects spawned by LoadMap, LoadGrid and
/// GenEnemy1/GenEnemy2 are kept in tracked lists so this class can destroy them again.
/// </summary>
public class MyGameManager : MonoBehaviour
{
    /// <summary>
    /// Object carrying the GUIController; Start uses it for the retry and progression screens, and
    /// LoadMap uses it for the car image on map 49.
    /// </summary>
    public GameObject guiController;
    /// <summary>
    /// Camera object; its CameraController.startPos is where the camera goes on a first load, on
    /// Restart and on GoHome2.
    /// </summary>
    public GameObject m_Camera;
    /// <summary>
    /// Parent of every CornerNext object LoadMap creates, so those corners follow its transform.
    /// </summary>
    public GameObject m_BGGO;
    /// <summary>
    /// Board cells indexed [x, y]: x counts tokens from the left, y counts rows from the bottom,
    /// because LoadMap reads the first text line as row gridHeight - 1. StartGame, ReleaseAllObject
    /// and LoadGrid each replace the whole array rather than resize it.
    /// </summary>
    public MyPathNode[,] grid;
    /// <summary>
    /// Snapshot written by SaveGrid and read by LoadGrid; it holds separate MyPathNode objects, so
    /// later edits to grid do not reach it.
    /// </summary>
    public MyPathNode[,] gridSave;
    /// <summary>
    /// Recomputed on each load from the last text line only, as its token count minus one; a line
    /// such as "0 b1 0 " splits into four pieces and gives a width of 3.
    /// </summary>
    public int gridWidth;
    /// <summary>
    /// Number of '\n'-separated lines in the map text; 5 and 7 are the only heights the offset,
    /// corner and shift code reacts to.
    /// </summary>
    public int gridHeight;
    public float gridSize;
    public static int distance = 2;
    public static string distanceType;
    /// <summary>
    /// Every object spawned for the board is kept in one of these lists so the release methods and
    /// LoadGrid can destroy it, and several win checks in Update count them. listEnemy holds every
    /// EnemyAStar copy, both from map tokens and from GenEnemy1/GenEnemy2.
    /// </summary>
    public List<GameObject> listEnemy = new List<GameObject>();
    /// <summary>
    /// PlayerMoveComplete sets Enemy14Astar.isNeedMove on each entry, but nothing in this class
    /// adds to it; token 14 goes to listEnemy.
    /// </summary>
    public List<GameObject> listBoss = new List<GameObject>();
    /// <summary>
    /// Which token fills which list: listItem p1, listEntity e41 to e44, listHomeHide e1,
    /// listCannon e3, listSupport e2, listBlock2 b2, listBlock b1 and LoadGrid's rebuilt plain
    /// walls, listCot c1, listCotBoss c0, listW2Tower 23, listW2Boss 24, listCoin t0, listK1 k1,
    /// listK2 k2, listC15 c151 and c152.
    /// </summary>
    public List<GameObject> listItem = new List<GameObject>();
    public List<GameObject> listEntity = new List<GameObject>();
    public List<GameObject> listHomeHide = new List<GameObject>();
    public List<GameObject> listCannon = new List<GameObject>();
    public List<GameObject> listSupport = new List<GameObject>();
    public List<GameObject> listBlock2 = new List<GameObject>();
    public List<GameObject> listBlock = new List<GameObject>();
    public List<GameObject> listCot = new List<GameObject>();
    public List<GameObject> listCotBoss = new List<GameObject>();
    public List<GameObject> listW2Tower = new List<GameObject>();
    public List<GameObject> listW2Boss = new List<GameObject>();
    public List<GameObject> listCoin = new List<GameObject>();
    public List<GameObject> listK1 = new List<GameObject>();
    public List<GameObject> listK2 = new List<GameObject>();
    /// <summary>
    /// Nothing in this class adds to it; both release methods empty it, and LoadGrid leaves it
    /// alone.
    /// </summary>
    public List<GameObject> listCannonRemve = new List<GameObject>();
    /// <summary>
    /// Start-hero markers, one per start token read. Only ReleaseAllObjectNotLoadNew destroys them,
    /// so markers from earlier maps outlive ReleaseAllObject and LoadGrid.
    /// </summary>
    public List<GameObject> listNapCong = new List<GameObject>();
    /// <summary>
    /// CornerNext preview corners from LoadMap. Like listNapCong, only ReleaseAllObjectNotLoadNew
    /// destroys them, so a run of maps loaded through ReleaseAllObject leaves one per load behind.
    /// </summary>
    public List<GameObject> listCorner = new List<GameObject>();
    public List<GameObject> listC15 = new List<GameObject>();


	/// <summary>
	/// Prefabs placed at a tile's world position by LoadMap and LoadGrid: m_BlockPrefab for b1,
	/// m_Block2Prefab for b2, m_P1Prefab for p1, m_E1Prefab for e1, m_E2Prefab for e2, m_E3Prefab
	/// for e3, m_E4Prefab for e41 to e44, m_CXPrefab for c0 and c1, m_K1Prefab for k1, m_K2Prefab
	/// for k2, m_T0Prefab for t0, m_StartHeroPrefab for start tokens, m_C15Prefab for c151 and
	/// m_C152Prefab for c152.
	/// </summary>
	public GameObject m_BlockPrefab;
	public GameObject m_Block2Prefab;
	public GameObject m_Enemy1Prefab;
	public GameObject m_TilePrefab;
	/// <summary>
	/// Player object; nearly every method here reads or writes its PlayerController, so it must
	/// carry that component.
	/// </summary>
	public GameObject Player;
	public GameObject m_P1Prefab;
	public GameObject m_E1Prefab;
	public GameObject m_E2Prefab;
	public GameObject m_E3Prefab;
	public GameObject m_E4Prefab;
    public GameObject m_CXPrefab;
    public GameObject m_K1Prefab;
    public GameObject m_K2Prefab;
    public GameObject m_T0Prefab;
    public GameObject m_StartHeroPrefab;
    public GameObject m_C15Prefab;
    public GameObject m_C152Prefab;

    /// <summary>
    /// Templates copied with Instantiate and then SetActive(true), so the originals can sit
    /// inactive in the scene. enemy serves tokens 111 to 119, enemy2 121 to 129, enemy3 131, enemy4
    /// 14, enemy5 15 and 21, enemy6 16 and 22, enemy7 23 and enemy8 24.
    /// </summary>
    public GameObject enemy;
    public GameObject enemy2;
    public GameObject enemy3;
    public GameObject enemy4;
    public GameObject enemy5;
    public GameObject enemy6;
    public GameObject enemy7;
    public GameObject enemy8;

    public GameObject m_Bg7;
    public GameObject m_Bg5;
    /// <summary>
    /// Scene corner objects for 7-row and 5-row maps. A first load turns on the one matching the
    /// map height and renames it CornerCurrent. The reset methods rename both back and call ShowCar
    /// on each.
    /// </summary>
    public GameObject m_Corner7;
    public GameObject m_Corner5;
    public GameObject m_Bg7Prefab;
    public GameObject m_Bg5Prefab;
    public GameObject m_Corner7Prefab;
    public GameObject m_Corner5Prefab;

    /// <summary>
    /// Spawned by SawAction on every open cell.
    /// </summary>
    public GameObject m_SawPrefab;

    /// <summary>
    /// Carries BeatThemAll, which shows the goal text for winType on first loads and on ShowQuest;
    /// the reset methods switch it off and on again.
    /// </summary>
    public GameObject m_BeatThemAll;
    public GameObject m_Win;
    public GameObject m_Lose;
    public GameObject m_White;

    /// <summary>
    /// Set by token 14 and required by the winType 4 check, which clears it on a win; no other code
    /// in this class clears it, so it can carry over to a later map.
    /// </summary>
    public bool fightingBoss1 = false;
    public bool fightingBoss2 = false;

    /// <summary>
    /// Set by whichever win check passes first, and never set back to false in this class. While it
    /// is true, Update returns before any check, so KEY_CUR_MAP goes up only once per win.
    /// </summary>
    public bool isWinning;
    /// <summary>
    /// Counted up by EatCoin; nothing in this class reads or resets it.
    /// </summary>
    public int numCoin;

    /// <summary>
    /// Goal of the loaded map, taken from its start token. s and s1 give 1 (no enemies and no W2
    /// towers), s2 gives 2 (a k2 with both eaten flags), s3 gives 3 (no coins), s4 gives 4 (c0
    /// objects and enemies gone) and s5 gives 5 (no C15 objects). s6 gives 6 (no enemy of type 16).
    /// A map without a start token keeps the previous value.
    /// </summary>
    public int winType;

    /// <summary>
    /// One integer per line of the StarConfig text asset, in file order; there is room for at most
    /// 200 lines.
    /// </summary>
    public int[] listStarConfig = new int[200];

    /// <summary>
    /// Height of the map loaded last. LoadMap sets it at its end, and ReleaseAllObject reads it to
    /// choose how far the next map is shifted up.
    /// </summary>
    public int OldMapSize;





    // Use this for initialization
    void Start()
    {

        // Retry request from an earlier session: the flag is cleared first so it fires once, then
        // the saved map starts. This runs before the StarConfig table below is filled.
        int re = PlayerPrefs.GetInt("key_retry",0);
        if(re == 1)
        {
            // KEY_CUR_MAP falls back to map 1 when it was never saved.
            int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            PlayerPrefs.SetInt("key_retry", 0);
            guiController.GetComponent<GUIController>().LoadRetry();
            StartGame(kickMapCurrent);
        }

        // Progression request, likewise consumed once; no map is started for it here.
        int pro = PlayerPrefs.GetInt("key_progression", 0);
        if(pro == 1)
        {
            PlayerPrefs.SetInt("key_progression", 0);
            guiController.GetComponent<GUIController>().LoadProgression();
        }

        //load sart config
        string fileName = "StarConfig";
        // StarConfig must exist in Resources; if Resources.Load returns null, reading text on the
        // next line throws.
        TextAsset bindata = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
        string data = bindata.text;
        // Each line must parse with Convert.ToInt32, which accepts surrounding whitespace such as
        // a trailing carriage return. An empty line throws a FormatException, and more than 200
        // lines overrun listStarConfig.
        string[] listStr = data.Split('\n');
        int forCount = 0;
        foreach(string i in listStr)
        {
            listStarConfig[forCount] = Convert.ToInt32(i);
            forCount++;
        }
    }

    /// <summary>
    /// Tile offsets added to every board position: world x = (x + spacex) * m_TiLe and world y = (y
    /// + space) * m_TiLe. space grows as ReleaseAllObject stacks later maps above earlier ones, and
    /// the reset methods set both back to 0.
    /// </summary>
    public int space = 0;
    public int spacex = 0;

    /// <summary>
    /// Starts a map by id. The text asset named by the id sizes a blank grid, the offsets are
    /// chosen, the id is saved as KEY_CUR_MAP, and LoadMap fills the board. The asset is read
    /// twice, here and again inside LoadMap.
    /// </summary>
    public void StartGame(int id)
    {

        string v = id.ToString();

        // The asset name is the decimal id, so map 12 loads Resources/12; a missing asset leaves
        // bindata null and the next line throws.
        TextAsset bindata = (TextAsset)Resources.Load(v, typeof(TextAsset));
        string data = bindata.text;
        string[] listStr = data.Split('\n');

        ////chieu rong
        gridHeight = listStr.Length;
        // Each pass overwrites gridWidth, so only the last line decides the width.
        foreach (string i in listStr)
        {
            string[] words = i.Split(' ');
            gridWidth = words.Length - 1;
        }
        grid = new MyPathNode[gridWidth, gridHeight];

        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                // Every cell starts open; LoadMap marks walls and objects afterwards.
                grid[x, y] = new MyPathNode()
                {
                    IsWall = false,
                    X = x,
  					Y = y
                };
            }
        }

        createGrid();

        // A 5-row map is shifted one tile right and one tile up; any other height gets no shift.
        // With m_TiLe 2, cell (0,0) of a 5-row map lands at world (2,2).
        if (gridHeight == 5)
        {
            spacex = 1;
            space = 1;
        }
        else
        {
            spacex = 0;
            space = 0;
        }

        // Saved before LoadMap runs, because LoadMap reads KEY_CUR_MAP + 1 to preview the next
        // map.
        PlayerPrefs.SetInt("KEY_CUR_MAP",id);

        LoadMap(v);

        // Only records that the tutorial was seen; nothing in this class reads the key.
        int tuto = PlayerPrefs.GetInt("key_tutorial",0);
        if(tuto == 0)
        {
            PlayerPrefs.SetInt("key_tutorial",1);
        }
    }
    #region Restart



    /// <summary>
    /// Clears the whole board, including start markers and preview corners, and loads map id as a
    /// first load. With firstTimeLoad false, LoadMap places the player and camera, shows the
    /// current corner and opens the goal text.
    /// </summary>
    public void Restart(int id)
    {
        ReleaseAllObjectNotLoadNew();

        space = 0;
        spacex = 0;

        // Renaming both scene corners away from CornerCurrent means the corner LoadMap renames
        // next is the one GameObject.Find("CornerCurrent") returns.
        m_Corner7.name = "Corner7New";
        m_Corner5.name = "Corner5New";
        m_Corner7.GetComponent<CarController>().ShowCar();
        m_Corner5.GetComponent<CarController>().ShowCar();
        firstTimeLoad = false;

        m_Camera.transform.position = m_Camera.GetComponent<CameraController>().startPos;

        // Switching the player off and on runs the OnDisable and OnEnable handlers of its
        // components.
        Player.SetActive(false);
        Player.SetActive(true);

        m_BeatThemAll.SetActive(false);
        m_BeatThemAll.SetActive(true);

        // StartGame runs after the reset so that LoadMap sees firstTimeLoad false and zero
        // offsets.
        StartGame(id);

        // ShowPlayer runs after the load, once the player stands on the new start cell.
        Player.GetComponent<PlayerController>().ShowPlayer();
    }

    /// <summary>
    /// Same teardown as Restart, but it loads no map and leaves the camera where it is.
    /// </summary>
    public void GoHome()
    {

        ReleaseAllObjectNotLoadNew();

        space = 0;
        spacex = 0;

        m_Corner7.name = "Corner7New";
        m_Corner5.name = "Corner5New";
        m_Corner7.GetComponent<CarController>().ShowCar();
        m_Corner5.GetComponent<CarController>().ShowCar();
        firstTimeLoad = false;

        Player.SetActive(false);
        Player.SetActive(true);

        m_BeatThemAll.SetActive(false);
        m_BeatThemAll.SetActive(true);

        // Off the board: no win check runs until a game starts again (StopAI).
        Player.GetComponent<PlayerController>().gameStarted = false;
        Player.GetComponent<PlayerController>().ShowPlayer();

    }

    /// <summary>
    /// GoHome's teardown plus Restart's camera reset to startPos, without loading a map.
    /// </summary>
    public void GoHome2()
    {

        ReleaseAllObjectNotLoadNew();

        space = 0;
        spacex = 0;

        m_Corner7.name = "Corner7New";
        m_Corner5.name = "Corner5New";
        m_Corner7.GetComponent<CarController>().ShowCar();
        m_Corner5.GetComponent<CarController>().ShowCar();
        firstTimeLoad = false;

        m_Camera.transform.position = m_Camera.GetComponent<CameraController>().startPos;

        Player.SetActive(false);
        Player.SetActive(true);

        m_BeatThemAll.SetActive(false);
        m_BeatThemAll.SetActive(true);

        // Off the board: no win check runs until a game starts again (StopAI).
        Player.GetComponent<PlayerController>().gameStarted = false;
        Player.GetComponent<PlayerController>().ShowPlayer();

    }

    #endregion


    void createGrid()
    {
        /*
		 *	0: map
		 *	e1: enemy1
		 *	e2: enemy2 
		 *	e3: enemy3
		 *	e4: entity4
		 *	bl: block
		 *	s: start hero
        */
      
    }


    /// <summary>
    /// Cell setters used by this class and by the controllers. None checks bounds, so a coordinate
    /// outside gridWidth by gridHeight throws IndexOutOfRangeException. The remove forms set
    /// enemyType and enemyIndex to 0 and the flags to false.
    /// </summary>
    public void addWallEnemyType(int x, int y, int type)
    {
        grid[x, y].enemyType = type;
    }
    public void removeWallEnemyType(int x, int y)
    {
        grid[x, y].enemyType = 0;
    }
    public void addWallEnemyIndex(int x, int y, int index)
    {
        grid[x, y].enemyIndex = index;
    }
    public void removeWallEnemyIndex(int x, int y)
    {
        grid[x, y].enemyIndex = 0;
    }

    /// <summary>
    /// When IsWall is the only object flag on a cell, LoadGrid rebuilds that cell as a b1 block.
    /// </summary>
    public void addWall(int x, int y)
    {
        grid[x, y].IsWall = true;

    }
    public void removeWall(int x, int y)
    {
        grid[x, y].IsWall = false;
    }
    /// <summary>
    /// IsEnemy, together with enemyType, is what LoadGrid respawns enemies from.
    /// </summary>
    public void addWallEnemy(int x, int y)
    {
        grid[x, y].IsEnemy = true;
    }
    public void removeWallEnemy(int x, int y)
    {
        grid[x, y].IsEnemy = false;
    }
    public void addWallBlock2(int x, int y)
    {
        grid[x, y].IsBlock2 = true;

    }
    public void removeWallBlock2(int x, int y)
    {
        grid[x, y].IsBlock2 = false;
    }


    public void addWallE2(int x, int y)
    {
        grid[x, y].IsE2 = true;

    }
    public void removeWallE2(int x, int y)
    {
        grid[x, y].IsE2 = false;
    }


    public void EatCoin()
    {
        numCoin++;
    }
    /// <summary>
    /// Sets the same player flag the win checks in Update set, but leaves isWinning and KEY_CUR_MAP
    /// untouched.
    /// </summary>
    void WinAI()
    {
        Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;
    }

    /// <summary>
    /// Destroys the objects in all twenty tracked lists and empties the lists, leaving grid,
    /// offsets and flags as they are. Destroy takes effect only after the current frame's update,
    /// but the lists are emptied at once, so nothing here reaches the old objects afterwards.
    /// </summary>
    public void ReleaseAllObjectNotLoadNew()
    {
        for (int i = 0; i < listEnemy.Count; i++)
        {
            GameObject go = listEnemy[i];
            Destroy(go);
        }
        listEnemy.Clear();


        for (int i = 0; i < listBoss.Count; i++)
        {
            GameObject go = listBoss[i];
            Destroy(go);
        }
        listBoss.Clear();


        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject go = listItem[i];
            Destroy(go);
        }
        listItem.Clear();

        for (int i = 0; i < listEntity.Count; i++)
        {
            GameObject go = listEntity[i];
            Destroy(go);
        }
        listEntity.Clear();


        for (int i = 0; i < listSupport.Count; i++)
        {
            GameObject go = listSupport[i];
            Destroy(go);
        }
        listSupport.Clear();

        for (int i = 0; i < listCot.Count; i++)
        {
            GameObject go = listCot[i];
            Destroy(go);
        }
        listCot.Clear();


        for (int i = 0; i < listCotBoss.Count; i++)
        {
            GameObject go = listCotBoss[i];
            Destroy(go);
        }
        listCotBoss.Clear();


        for (int i = 0; i < listW2Tower.Count; i++)
        {
            GameObject go = listW2Tower[i];
            Destroy(go);
        }
        listW2Tower.Clear();

        for (int i = 0; i < listW2Boss.Count; i++)
        {
            GameObject go = listW2Boss[i];
            Destroy(go);
        }
        listW2Boss.Clear();


        for (int i = 0; i < listCoin.Count; i++)
        {
            GameObject go = listCoin[i];
            Destroy(go);
        }
        listCoin.Clear();


        for (int i = 0; i < listK1.Count; i++)
        {
            GameObject go = listK1[i];
            Destroy(go);
        }
        listK1.Clear();
      
        for (int i = 0; i < listK2.Count; i++)
        {
            GameObject go = listK2[i];
            Destroy(go);
        }
        listK2.Clear();


        for (int i = 0; i < listHomeHide.Count; i++)
        {
            GameObject go = listHomeHide[i];
            Destroy(go);
        }
        listHomeHide.Clear();





        for (int i = 0; i < listCannon.Count; i++)
        {
            GameObject go = listCannon[i];
            Destroy(go);
        }
        listCannon.Clear();


        for (int i = 0; i < listBlock.Count; i++)
        {
            GameObject go = listBlock[i];
            Destroy(go);
        }
        listBlock.Clear();


        for (int i = 0; i < listBlock2.Count; i++)
        {
            GameObject go = listBlock2[i];
            Destroy(go);
        }
        listBlock2.Clear();


        for (int i = 0; i < listCannonRemve.Count; i++)
        {
            GameObject go = listCannonRemve[i];
            Destroy(go);
        }
        listCannonRemve.Clear();

        // Unlike ReleaseAllObject and LoadGrid, this also clears listNapCong and listCorner, so no
        // start markers or preview corners survive.
        for (int i = 0; i < listNapCong.Count; i++)
        {
            GameObject go = listNapCong[i];
            Destroy(go);
        }
        listNapCong.Clear();


        for (int i = 0; i < listCorner.Count; i++)
        {
            GameObject go = listCorner[i];
            Destroy(go);
        }
        listCorner.Clear();

        for (int i = 0; i < listC15.Count; i++)
        {
            GameObject go = listC15[i];
            Destroy(go);
        }
        listC15.Clear();




    }

    /// <summary>
    /// Moves to the map stored in KEY_CUR_MAP, which a win check in Update has already advanced. It
    /// destroys tracked objects except start markers and corners, builds a blank grid for the new
    /// map, raises space so the map sits above the last one, and calls LoadMap. The offsets are not
    /// reset, so positions keep growing from map to map.
    /// </summary>
    public void ReleaseAllObject()
    {
        for (int i = 0; i < listEnemy.Count; i++)
        {
            GameObject go = listEnemy[i];
            Destroy(go);
        }
        listEnemy.Clear();


        for (int i = 0; i < listBoss.Count; i++)
        {
            GameObject go = listBoss[i];
            Destroy(go);
        }
        listBoss.Clear();


        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject go = listItem[i];
            Destroy(go);
        }
        listItem.Clear();

        for (int i = 0; i < listEntity.Count; i++)
        {
            GameObject go = listEntity[i];
            Destroy(go);
        }
        listEntity.Clear();


        for (int i = 0; i < listSupport.Count; i++)
        {
            GameObject go = listSupport[i];
            Destroy(go);
            
        }
        listSupport.Clear();

        for (int i = 0; i < listCot.Count; i++)
        {
            GameObject go = listCot[i];
            Destroy(go);
        }
        listCot.Clear();


        for (int i = 0; i < listCotBoss.Count; i++)
        {
            GameObject go = listCotBoss[i];
            Destroy(go);
        }
        listCotBoss.Clear();


        for (int i = 0; i < listW2Tower.Count; i++)
        {
            GameObject go = listW2Tower[i];
            Destroy(go);
        }
        listW2Tower.Clear();

        for (int i = 0; i < listW2Boss.Count; i++)
        {
            GameObject go = listW2Boss[i];
            Destroy(go);
        }
        listW2Boss.Clear();


        for (int i = 0; i < listCoin.Count; i++)
        {
            GameObject go = listCoin[i];
            Destroy(go);
        }
        listCoin.Clear();


        for (int i = 0; i < listK1.Count; i++)
        {
            GameObject go = listK1[i];
            Destroy(go);
        }
        listK1.Clear();

        for (int i = 0; i < listK2.Count; i++)
        {
            GameObject go = listK2[i];
            Destroy(go);
        }
        listK2.Clear();



        for (int i = 0; i < listHomeHide.Count; i++)
        {
            GameObject go = listHomeHide[i];
            Destroy(go);
            
        }
        listHomeHide.Clear();





        for (int i = 0; i < listCannon.Count; i++)
        {
            GameObject go = listCannon[i];
            Destroy(go);
            
        }
        listCannon.Clear();


        for (int i = 0; i < listBlock.Count; i++)
        {
            GameObject go = listBlock[i];
            Destroy(go);
        }
        listBlock.Clear();


        for (int i = 0; i < listBlock2.Count; i++)
        {
            GameObject go = listBlock2[i];
            Destroy(go);
        }
        listBlock2.Clear();


        for (int i = 0; i < listCannonRemve.Count; i++)
        {
            GameObject go = listCannonRemve[i];
            Destroy(go);
        }
        listCannonRemve.Clear();


        for (int i = 0; i < listC15.Count; i++)
        {
            GameObject go = listC15[i];
            Destroy(go);
        }
        listC15.Clear();



        // The map id is read here rather than passed in; after a win it is the map after the one
        // just played, and it is not saved again.
        int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
        string v = kickMapCurrent.ToString();

        TextAsset bindata = (TextAsset)Resources.Load(v, typeof(TextAsset));
        string data = bindata.text;
        string[] listStr = data.Split('\n');

        ////chieu rong
        gridHeight = listStr.Length;
        // As in StartGame, only the last line sets the width.
        foreach (string i in listStr)
        {
            string[] words = i.Split(' ');
            gridWidth = words.Length - 1;
        }
        grid = new MyPathNode[gridWidth, gridHeight];

        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                grid[x, y] = new MyPathNode()
                {
                    IsWall = false,
                    X = x,
                    Y = y
                };
            }
        }

        createGrid();

        // The shift depends on the old and new heights: 7 after 5 adds 10 rows, 7 after 7 adds 12,
        // 5 after 5 adds 10 and 5 after 7 adds 11. spaceYAddNow gets 11, 12, 10 and 11 for those
        // cases. Starting from space 0, a 7-row map after a 7-row map begins at row 12. Heights
        // other than 5 or 7 leave space and spacex unchanged.
        if(gridHeight == 7)
        {
            if(OldMapSize == 5)
            {
                space += 10;
                Player.GetComponent<PlayerController>().spaceYAddNow = 11;
            }
            if(OldMapSize == 7)
            {
                space += 12;
                Player.GetComponent<PlayerController>().spaceYAddNow = 12;
            }
            
            spacex = 0;

        }

        if(gridHeight == 5)
        {
            if(OldMapSize == 5)
            {
                space += 10;
                Player.GetComponent<PlayerController>().spaceYAddNow = 10;
            }
            if(OldMapSize == 7)
            {
                space += 11;
                Player.GetComponent<PlayerController>().spaceYAddNow = 11;
            }
            spacex = 1;
        }

        // With firstTimeLoad true, LoadMap sets the player's ai and current grid coordinates
        // without moving its transform. After GoHome or GoHome2, firstTimeLoad is false and the
        // first-load branch runs instead.
        LoadMap(v);


    }

    /// <summary>
    /// Spawns a saw on every cell that has none of IsWall, IsEnemy and IsE1 set, and starts its
    /// bosssaw animation. The saws join no tracked list, so neither release method nor LoadGrid
    /// destroys them.
    /// </summary>
    public void SawAction()
    {

        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                MyPathNode pn = grid[x, y];
                if ( !pn.IsWall  && !pn.IsEnemy && !pn.IsE1)
                {
                    GameObject b = (GameObject)Instantiate(m_SawPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                    
                    b.GetComponent<Animator>().SetTrigger("bosssaw");
                    
                }
            }
        }
    }





    // Update is called once per frame
    void Update()
    {

        // A dead player passes no win check: the lose goes on.
        if(isWinning || Player.GetComponent<PlayerController>().isDead)
        {
            return;
        }

        // EnemyMoveComplete and PlayerMoveComplete set playerNeedWait when they give an enemy its
        // move. Once no listed enemy has it set, the player's isWaitingEnemy is cleared.
        bool isEnemyMoving = false;
        foreach(GameObject enemy in listEnemy)
        {
            if(enemy.GetComponent<EnemyAStar>().playerNeedWait)
            {
                isEnemyMoving = true;
            }
        }
        if(!isEnemyMoving)
        {
            Player.GetComponent<PlayerController>().isWaitingEnemy = false;
        }







        // All win checks require gameStarted, and only the block for the current winType can pass.
        // Each passing block adds one to KEY_CUR_MAP and sets isWinning and the player's
        // isNeedPlayWinAI. Type 1 passes once listEnemy and listW2Tower are both empty, so a
        // type-1 map with no enemies wins on its first started frame.
        if (winType == 1 && listEnemy.Count == 0 && listW2Tower.Count == 0 && Player.GetComponent<PlayerController>().gameStarted)
        {
            int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            kickMapCurrent++;
            PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);
            isWinning = true;
            Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;

        }
        // Passes if any single k2 has both isEatK2 and isEatK1; with no k2 in listK2 it never
        // passes.
        if (winType == 2 && Player.GetComponent<PlayerController>().gameStarted)
        {
            bool isWin = false;
            foreach (GameObject go in listK2)
            {
                if (go.GetComponent<K2Controller>().isEatK2 && go.GetComponent<K2Controller>().isEatK1)
                {
                    isWin = true;
                }
            }
            if (isWin)
            {
                int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
                kickMapCurrent++;
                PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);
                isWinning = true;
                Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;
            }
        }
        // Passes once every coin object has left listCoin.
        if (winType == 3 && Player.GetComponent<PlayerController>().gameStarted 
            && listCoin.Count == 0)
        {
            int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            kickMapCurrent++;
            PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);

            isWinning = true;
            Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;
        }
        // Needs fightingBoss1 as well as empty listCotBoss and listEnemy; the flag is cleared here
        // so the block cannot pass again on the same flag.
        if (fightingBoss1 && winType == 4 && Player.GetComponent<PlayerController>().gameStarted
            && listCotBoss.Count == 0 && listEnemy.Count == 0)
        {
            fightingBoss1 = false;
            int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            kickMapCurrent++;
            PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);

            isWinning = true;
            Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;

        }
        // Passes once listC15 is empty.
        if ( winType == 5 && Player.GetComponent<PlayerController>().gameStarted && listC15.Count == 0)
        {
            int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            kickMapCurrent++;
            PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);

            isWinning = true;
            Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;

        }
        // Counts the listed enemies of type 16; other enemy types do not hold this win back, and
        // with no enemies at all it passes at once.
        if (winType == 6 && Player.GetComponent<PlayerController>().gameStarted)
        {
            int demKill = 0;
            foreach (GameObject go in listEnemy)
            {
                if (go.GetComponent<EnemyAStar>().enemyType == 16)
                {
                    demKill++;
                }
            }
            if (demKill == 0)
            {
                int kickMapCurrent = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
                kickMapCurrent++;
                PlayerPrefs.SetInt("KEY_CUR_MAP", kickMapCurrent);

                isWinning = true;
                Player.GetComponent<PlayerController>().isNeedPlayWinAI = true;
            }

        }

        if(fightingBoss2)
        {
            
        }




    }



    void LateUpdate()
    {

    }


    /// <summary>
    /// Opens the goal text for the current winType again, making the same calls a first load makes,
    /// and makes the player wait on it through isWaitingQuest.
    /// </summary>
    public void ShowQuest()
    {
        Player.GetComponent<PlayerController>().isWaitingQuest = true;
        m_BeatThemAll.GetComponent<BeatThemAll>().LoadText(winType);
        m_BeatThemAll.GetComponent<BeatThemAll>().Action(winType);
    }

    /// <summary>
    /// World size of one tile, multiplied into every board position; as an int, it puts every tile
    /// on a multiple of itself.
    /// </summary>
    public int m_TiLe;
    /// <summary>
    /// False means the next LoadMap is a first load, which places the player and camera, shows the
    /// current corner and opens the goal text. LoadMap sets it true at its end; Restart, GoHome and
    /// GoHome2 set it false.
    /// </summary>
    public bool firstTimeLoad = false;
	/// <summary>
	/// Parses the map text into the board. Each line is a row from the top down, each
	/// space-separated token is a column, and each known token spawns its object, marks its cell
	/// and joins a tracked list. Afterwards it sets up the current corner (first load only) and the
	/// CornerNext preview for map KEY_CUR_MAP + 1. It then adjusts the player's denpin state and
	/// snapshots the board. The caller must already have sized grid from the same text.
	/// </summary>
	private void LoadMap(string fileName)
	{
		TextAsset bindata = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

		string data = bindata.text;
		string[] listStr = data.Split('\n');
		int x = 0;
		int y = 0;
        
		///chieu rong
	    gridHeight = listStr.Length;
        // Rows are filled top down: with 7 lines, the first line becomes y = 6 and the last y = 0.
        int heightForCall = gridHeight - 1;
        y = heightForCall;
        foreach (string i in listStr)
        {
            // Every token advances x, recognised or not, including the empty strings left by
            // doubled or trailing spaces. A cell-writing token beyond column gridWidth - 1 throws,
            // because grid was sized from the last line.
            string[] words = i.Split(' ');
            gridWidth = words.Length - 1;
            foreach (string word in words)
            {
                
                switch (word)
                {
                    case "0":
                        break;
                    // On a first load, a start token moves the player's transform onto the cell
                    // and sets both its current and old coordinates. On later loads only its ai
                    // and current coordinates change. Either way a marker joins listNapCong and
                    // the token's number becomes winType; if several start tokens appear, the last
                    // one read decides both.
                    case "s":
                        if (!firstTimeLoad)
                        {
                             GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            

                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                        }

                        winType = 1;
                        break;
                    case "s1":
                        if (!firstTimeLoad)
                        {
                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;
                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;
                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 1;
                        break;
                    case "s2":
                        if (!firstTimeLoad)
                        {
                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;
                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 2;
                        break;
                    case "s3":
                        if (!firstTimeLoad)
                        {
                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 3;
                        break;
                    case "s4":
                        if (!firstTimeLoad)
                        {
                             GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;
                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 4;
                        break;
                    case "s5":
                        if (!firstTimeLoad)
                        {
                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;
                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 5;
                        break;
                    case "s6":
                        if (!firstTimeLoad)
                        {
                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);
                            Player.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;
                            Player.GetComponent<PlayerController>().OldCurrentX = x;
                            Player.GetComponent<PlayerController>().OldCurrentY = y;

                        }
                        else
                        {
                            Player.GetComponent<PlayerController>().aiCurrentX = x;
                            Player.GetComponent<PlayerController>().aiCurrentY = y;
                            Player.GetComponent<PlayerController>().CurrentX = x;
                            Player.GetComponent<PlayerController>().CurrentY = y;

                            GameObject s = (GameObject)Instantiate(m_StartHeroPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                            listNapCong.Add(s);

                        }

                        winType = 6;
                        break;

                    // A b1 block makes the cell a wall. Sorting order falls as x and y grow, so
                    // cells up and to the right draw behind those below and to the left: (2,1)
                    // gives -1000 - 4 * 3 = -1012, while (0,0) gives -1004.
                    case "b1":

                        GameObject b = (GameObject)Instantiate(m_BlockPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        listBlock.Add(b);


                        b.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;
                    // b2 sets IsBlock2 only and does not make the cell a wall.
                    case "b2":

                        GameObject b2 = (GameObject)Instantiate(m_Block2Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWallBlock2(x, y);
                        listBlock2.Add(b2);

                        b2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;

					// p1 sets IsP1 without a wall.
					case "p1":

						GameObject e2 = (GameObject)Instantiate(m_P1Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
						grid[x, y].IsP1 = true;
                        listItem.Add(e2);

                        e2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
						break;

					// e1 makes the cell both a wall and IsE1; its object goes to listHomeHide.
					case "e1":

						GameObject e = (GameObject)Instantiate(m_E1Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
						e.GetComponent<E1Controller> ().CurrentX = x;
						e.GetComponent<E1Controller> ().CurrentY = y;
						grid [x, y].IsE1 = true;
                        listHomeHide.Add(e);
                        addWall(x, y);

                        e.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
						break;
                    // e2 makes a wall with IsE2, and the object's SupportController receives the
                    // cell coordinates.
                    case "e2":


                        GameObject e20 = (GameObject)Instantiate(m_E2Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE2 = true;
                        listSupport.Add(e20);

                        e20.GetComponent<SupportController>().CurrentX = x;
                        e20.GetComponent<SupportController>().CurrentY = y;

                        e20.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;

                    case "e3":
                        GameObject e3 = (GameObject)Instantiate(m_E3Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE3 = true;
                        e3.GetComponent<E3Controller>().CurrentX = x;
                        e3.GetComponent<E3Controller>().CurrentY = y;
                        listCannon.Add(e3);

                        e3.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;

                    // The four tokens e41 to e44 give identical results here: the same prefab, a
                    // wall, IsE4 and listEntity.
                    case "e41":

                        GameObject e41 = (GameObject)Instantiate(m_E4Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE4 = true;
                        e41.GetComponent<DoorController>().CurrentX = x;
                        e41.GetComponent<DoorController>().CurrentY = y;
                        listEntity.Add(e41);

                        e41.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;
                    case "e42":

                        GameObject e42 = (GameObject)Instantiate(m_E4Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE4 = true;
                        e42.GetComponent<DoorController>().CurrentX = x;
                        e42.GetComponent<DoorController>().CurrentY = y;
                        listEntity.Add(e42);

                        e42.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;
                    case "e43":

                        GameObject e43 = (GameObject)Instantiate(m_E4Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE4 = true;
                        e43.GetComponent<DoorController>().CurrentX = x;
                        e43.GetComponent<DoorController>().CurrentY = y;
                        listEntity.Add(e43);

                        e43.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;
                    case "e44":

                        GameObject e44 = (GameObject)Instantiate(m_E4Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        addWall(x, y);
                        grid[x, y].IsE4 = true;
                        e44.GetComponent<DoorController>().CurrentX = x;
                        e44.GetComponent<DoorController>().CurrentY = y;
                        listEntity.Add(e44);

                        e44.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);
                        break;
                    #region ENEMY MONSTER

                    // Tokens 111 to 119 copy the enemy template as type 11, with m_Index equal to
                    // the last digit, which sets the move order until PlayerMoveComplete re-ranks.
                    // The enemy gets StartX and StartY but no position here. Its cell gets IsEnemy
                    // and enemyType 11, but not IsWall and not enemyIndex.
                    case "111":
                        GameObject enemy111 = Instantiate(enemy);
                        enemy111.SetActive(true);

                        enemy111.GetComponent<EnemyAStar>().StartX = x;
                        enemy111.GetComponent<EnemyAStar>().StartY = y;
                        enemy111.GetComponent<EnemyAStar>().enemyType = 11;
                        enemy111.GetComponent<EnemyAStar>().m_Index = 1;

                        listEnemy.Add(enemy111);

                        addWallEnemy(x, y);
                        addWallEnemyType(x, y, 11);

                        break;
					case "112":
						GameObject enemy112 = Instantiate(enemy);
						enemy112.SetActive(true);

						enemy112.GetComponent<EnemyAStar>().StartX = x;
						enemy112.GetComponent<EnemyAStar>().StartY = y;
						enemy112.GetComponent<EnemyAStar>().enemyType = 11;
						enemy112.GetComponent<EnemyAStar>().m_Index = 2;

						listEnemy.Add(enemy112);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "113":
						GameObject enemy113 = Instantiate(enemy);
						enemy113.SetActive(true);
						enemy113.GetComponent<EnemyAStar>().StartX = x;
						enemy113.GetComponent<EnemyAStar>().StartY = y;
						enemy113.GetComponent<EnemyAStar>().enemyType = 11;
						enemy113.GetComponent<EnemyAStar>().m_Index = 3;

						listEnemy.Add(enemy113);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "114":
						GameObject enemy114 = Instantiate(enemy);
						enemy114.SetActive(true);
						enemy114.GetComponent<EnemyAStar>().StartX = x;
						enemy114.GetComponent<EnemyAStar>().StartY = y;
						enemy114.GetComponent<EnemyAStar>().enemyType = 11;
						enemy114.GetComponent<EnemyAStar>().m_Index = 4;

						listEnemy.Add(enemy114);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "115":
						GameObject enemy115 = Instantiate(enemy);
						enemy115.SetActive(true);

						enemy115.GetComponent<EnemyAStar>().StartX = x;
						enemy115.GetComponent<EnemyAStar>().StartY = y;
						enemy115.GetComponent<EnemyAStar>().enemyType = 11;
						enemy115.GetComponent<EnemyAStar>().m_Index = 5;

						listEnemy.Add(enemy115);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "116":
						GameObject enemy116 = Instantiate(enemy);
						enemy116.SetActive(true);
						enemy116.GetComponent<EnemyAStar>().StartX = x;
						enemy116.GetComponent<EnemyAStar>().StartY = y;
						enemy116.GetComponent<EnemyAStar>().enemyType = 11;
						enemy116.GetComponent<EnemyAStar>().m_Index = 6;

						listEnemy.Add(enemy116);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "117":
						GameObject enemy117 = Instantiate(enemy);
						enemy117.SetActive(true);
						enemy117.GetComponent<EnemyAStar>().StartX = x;
						enemy117.GetComponent<EnemyAStar>().StartY = y;
						enemy117.GetComponent<EnemyAStar>().enemyType = 11;
						enemy117.GetComponent<EnemyAStar>().m_Index = 7;
						listEnemy.Add(enemy117);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "118":
						GameObject enemy118 = Instantiate(enemy);
						enemy118.SetActive(true);
						enemy118.GetComponent<EnemyAStar>().StartX = x;
						enemy118.GetComponent<EnemyAStar>().StartY = y;
						enemy118.GetComponent<EnemyAStar>().enemyType = 11;
						enemy118.GetComponent<EnemyAStar>().m_Index = 8;
						listEnemy.Add(enemy118);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					case "119":
						GameObject enemy119 = Instantiate(enemy);
						enemy119.SetActive(true);
						enemy119.GetComponent<EnemyAStar>().StartX = x;
						enemy119.GetComponent<EnemyAStar>().StartY = y;
						enemy119.GetComponent<EnemyAStar>().enemyType = 11;
						enemy119.GetComponent<EnemyAStar>().m_Index = 9;
						listEnemy.Add(enemy119);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 11);

						break;
					// Tokens 121 to 129 do the same with enemy2 as type 12; only 123 and 127 also
					// make the cell a wall.
					case "121":
						GameObject enemy121 = Instantiate(enemy2);
						enemy121.SetActive(true);
						enemy121.GetComponent<EnemyAStar>().StartX = x;
						enemy121.GetComponent<EnemyAStar>().StartY = y;
						enemy121.GetComponent<EnemyAStar>().enemyType = 12;
						enemy121.GetComponent<EnemyAStar>().m_Index = 1;

						listEnemy.Add(enemy121);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "122":
						GameObject enemy122 = Instantiate(enemy2);
						enemy122.SetActive(true);
						enemy122.GetComponent<EnemyAStar>().StartX = x;
						enemy122.GetComponent<EnemyAStar>().StartY = y;
						enemy122.GetComponent<EnemyAStar>().enemyType = 12;
						enemy122.GetComponent<EnemyAStar>().m_Index = 2;

						listEnemy.Add(enemy122);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "123":
						GameObject enemy123 = Instantiate(enemy2);
						enemy123.SetActive(true);
						enemy123.GetComponent<EnemyAStar>().StartX = x;
						enemy123.GetComponent<EnemyAStar>().StartY = y;
						enemy123.GetComponent<EnemyAStar>().enemyType = 12;
						enemy123.GetComponent<EnemyAStar>().m_Index = 3;

						addWall(x, y);
						listEnemy.Add(enemy123);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "124":
						GameObject enemy124 = Instantiate(enemy2);
						enemy124.SetActive(true);
						enemy124.GetComponent<EnemyAStar>().StartX = x;
						enemy124.GetComponent<EnemyAStar>().StartY = y;
						enemy124.GetComponent<EnemyAStar>().enemyType = 12;
						enemy124.GetComponent<EnemyAStar>().m_Index = 4;

						listEnemy.Add(enemy124);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "125":
						GameObject enemy125 = Instantiate(enemy2);
						enemy125.SetActive(true);
						enemy125.GetComponent<EnemyAStar>().StartX = x;
						enemy125.GetComponent<EnemyAStar>().StartY = y;
						enemy125.GetComponent<EnemyAStar>().enemyType = 12;
						enemy125.GetComponent<EnemyAStar>().m_Index = 5;

						listEnemy.Add(enemy125);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "126":
						GameObject enemy126 = Instantiate(enemy2);
						enemy126.SetActive(true);
						enemy126.GetComponent<EnemyAStar>().StartX = x;
						enemy126.GetComponent<EnemyAStar>().StartY = y;
						enemy126.GetComponent<EnemyAStar>().enemyType = 12;
						enemy126.GetComponent<EnemyAStar>().m_Index = 6;

						listEnemy.Add(enemy126);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "127":
						GameObject enemy127 = Instantiate(enemy2);
						enemy127.SetActive(true);
						enemy127.GetComponent<EnemyAStar>().StartX = x;
						enemy127.GetComponent<EnemyAStar>().StartY = y;
						enemy127.GetComponent<EnemyAStar>().enemyType = 12;
						enemy127.GetComponent<EnemyAStar>().m_Index = 7;

						addWall(x, y);
						listEnemy.Add(enemy127);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "128":
						GameObject enemy128 = Instantiate(enemy2);
						enemy128.SetActive(true);
						enemy128.GetComponent<EnemyAStar>().StartX = x;
						enemy128.GetComponent<EnemyAStar>().StartY = y;
						enemy128.GetComponent<EnemyAStar>().enemyType = 12;
						enemy128.GetComponent<EnemyAStar>().m_Index = 8;

						listEnemy.Add(enemy128);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;
					case "129":
						GameObject enemy129 = Instantiate(enemy2);
						enemy129.SetActive(true);
						enemy129.GetComponent<EnemyAStar>().StartX = x;
						enemy129.GetComponent<EnemyAStar>().StartY = y;
						enemy129.GetComponent<EnemyAStar>().enemyType = 12;
						enemy129.GetComponent<EnemyAStar>().m_Index = 9;

						listEnemy.Add(enemy129);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 12);

						break;



                    // 131 sets no m_Index, so the copy keeps the template's value; it is renamed
                    // Enemy131.
                    case "131":
                        GameObject enemy131 = Instantiate(enemy3);
                        enemy131.SetActive(true);
                        enemy131.GetComponent<EnemyAStar>().StartX = x;
                        enemy131.GetComponent<EnemyAStar>().StartY = y;
                        enemy131.GetComponent<EnemyAStar>().enemyType = 131;
                        
                        enemy131.name = "Enemy131";

						listEnemy.Add(enemy131);
                        addWallEnemy(x, y);
                        addWallEnemyType(x, y, 131);

                        break;

                    // Token 14 also sets fightingBoss1, which the winType 4 check requires; the
                    // enemy still goes to listEnemy.
                    case "14":
                        GameObject enemy14 = Instantiate(enemy4);
                        enemy14.SetActive(true);
                        enemy14.GetComponent<EnemyAStar>().StartX = x;
                        enemy14.GetComponent<EnemyAStar>().StartY = y;
                        enemy14.GetComponent<EnemyAStar>().enemyType = 14;
                        enemy14.GetComponent<EnemyAStar>().m_Index = 1;
						listEnemy.Add(enemy14);

                        addWallEnemyType(x, y, 14);
                        addWallEnemy(x, y);
                        fightingBoss1 = true;


                        break;
                    // c151 and c152 set IsC15 with c15Id 1 or 2, which LoadGrid uses to pick the
                    // prefab again; the cell is not a wall.
                    case "c151":
                        GameObject c151 = (GameObject)Instantiate(m_C15Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        c151.GetComponent<C15Controller>().id = 1;
                        c151.GetComponent<C15Controller>().CurrentX = x;
                        c151.GetComponent<C15Controller>().CurrentY = y;
                        grid[x, y].IsC15 = true;
                        grid[x, y].c15Id = 1;
                        listC15.Add(c151);

                        c151.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);

                        break;
                    case "c152":
                        GameObject c152 = (GameObject)Instantiate(m_C152Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        c152.GetComponent<C15Controller>().id = 2;
                        c152.GetComponent<C15Controller>().CurrentX = x;
                        c152.GetComponent<C15Controller>().CurrentY = y;
                        grid[x, y].IsC15 = true;
                        grid[x, y].c15Id = 2;
                        listC15.Add(c152);

                        c152.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);

                        break;


                    // 15 and 16 use enemy5 and enemy6 with m_Index 1. Tokens 21 and 22 reuse those
                    // templates as types 21 and 22, make the cell a wall and set no m_Index.
                    case "15":

                        GameObject enemy15 = Instantiate(enemy5);
                        enemy15.SetActive(true);
                        enemy15.GetComponent<EnemyAStar>().StartX = x;
                        enemy15.GetComponent<EnemyAStar>().StartY = y;
                        enemy15.GetComponent<EnemyAStar>().enemyType = 15;
                        enemy15.GetComponent<EnemyAStar>().m_Index = 1;
						listEnemy.Add(enemy15);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 15);

                        break;

					case "16":

						GameObject enemy16 = Instantiate(enemy6);
						enemy16.SetActive(true);
						enemy16.GetComponent<EnemyAStar>().StartX = x;
						enemy16.GetComponent<EnemyAStar>().StartY = y;
						enemy16.GetComponent<EnemyAStar>().enemyType = 16;
						enemy16.GetComponent<EnemyAStar>().m_Index = 1;
						listEnemy.Add(enemy16);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 16);

						break;
					case "21":

						GameObject enemy21 = Instantiate(enemy5);
						enemy21.SetActive(true);
						enemy21.GetComponent<EnemyAStar>().StartX = x;
						enemy21.GetComponent<EnemyAStar>().StartY = y;
						enemy21.GetComponent<EnemyAStar>().enemyType = 21;
						addWall(x, y);
						listEnemy.Add(enemy21);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 21);


						break;

					case "22":

						GameObject enemy22 = Instantiate(enemy6);
						enemy22.SetActive(true);
						enemy22.GetComponent<EnemyAStar>().StartX = x;
						enemy22.GetComponent<EnemyAStar>().StartY = y;
						enemy22.GetComponent<EnemyAStar>().enemyType = 22;
						addWall(x, y);
						listEnemy.Add(enemy22);

						addWallEnemy(x, y);
						addWallEnemyType(x, y, 22);

						break;

						//wolrd2
					case "23":
						// W2 towers and the W2 boss are placed like every other tile object.
						GameObject enemy23 = Instantiate(enemy7);
						enemy23.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
						enemy23.SetActive(true);

                        enemy23.GetComponent<TowerW2Controller>().CurrentX = x;
                        enemy23.GetComponent<TowerW2Controller>().CurrentY = y;
						listW2Tower.Add(enemy23);

						addWall(x, y);
                        grid[x, y].ISW2Tower = true;



						break;

					case "24":

						GameObject enemy24 = Instantiate(enemy8);
						enemy24.transform.position = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);
						enemy24.SetActive(true);

						enemy24.GetComponent<BossW2Controller>().CurrentX = x;
						enemy24.GetComponent<BossW2Controller>().CurrentY = y;
						listW2Boss.Add(enemy24);

						addWall(x, y);
						grid[x, y].IsW2Boss = true;
                        // Token 24 also sets fightingBoss2.
                        fightingBoss2 = true;
						break;




                    // c1 and c0 share m_CXPrefab and are told apart by id; both make walls. c0
                    // objects go to listCotBoss, which must be empty for a winType 4 win.
                    case "c1":
                        GameObject c1 = (GameObject)Instantiate(m_CXPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        c1.GetComponent<CXController>().id = 1;
                        c1.GetComponent<CXController>().CurrentX = x;
                        c1.GetComponent<CXController>().CurrentY = y;
                        addWall(x, y);
                        grid[x, y].IsC1 = true;
                        listCot.Add(c1);

                        c1.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);



                        break;
                    case "c0":
                        GameObject c0 = (GameObject)Instantiate(m_CXPrefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        c0.GetComponent<CXController>().id = 0;
                        c0.GetComponent<CXController>().CurrentX = x;
                        c0.GetComponent<CXController>().CurrentY = y;
                        addWall(x, y);
                        grid[x, y].IsC0 = true;
                        listCotBoss.Add(c0);

                        c0.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);



                        break;

                    // c15 is recognised but spawns nothing.
                    case "c15":
                        break;

                    // k1 and k2 set IsK1 and IsK2 without a wall, and their objects are renamed k1
                    // and k2.
                    case "k1":
                        GameObject k1 = (GameObject)Instantiate(m_K1Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        k1.name = "k1";
                        k1.GetComponent<K1Controller>().CurrentX = x;
                        k1.GetComponent<K1Controller>().CurrentY = y;

                        grid[x, y].IsK1 = true;
                        listK1.Add(k1);
                        k1.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);



                        break;

                    case "k2":
                        GameObject k2 = (GameObject)Instantiate(m_K2Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        k2.name = "k2";
                        k2.GetComponent<K2Controller>().CurrentX = x;
                        k2.GetComponent<K2Controller>().CurrentY = y;

                        grid[x, y].IsK2 = true;
                        listK2.Add(k2);
                        k2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);


                        break;

                    // t0 spawns a CoinController object into listCoin, which must be empty for a
                    // winType 3 win.
                    case "t0":
                        GameObject t0 = (GameObject)Instantiate(m_T0Prefab, new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0), Quaternion.identity);
                        t0.GetComponent<CoinController>().CurrentX = x;
                        t0.GetComponent<CoinController>().CurrentY = y;

                        grid[x, y].IsCoin = true;
                        listCoin.Add(t0);

                        t0.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 2) * (y + 2);



                        break;

                    #endregion ENEMY MONSTER

                    // Any other token, such as b1 followed by a carriage return, spawns nothing
                    // but still takes up a column.
                    default:
                        break;
                }
                x++;
            }
            // Back to the left column, one row down.
            x = 0;
            y--;
            
        }
        //camera init
        if (!firstTimeLoad)
        {
            // First-load setup: the camera returns to startPos, and the corner matching the height
            // is shown and named CornerCurrent. A map of any other height shows neither corner.
            m_Camera.transform.position = m_Camera.GetComponent<CameraController>().startPos;

            if (gridHeight == 7)
            {
                m_Corner7.SetActive(true);
                m_Corner5.SetActive(false);
                m_Corner7.name = "CornerCurrent";
                m_Corner7.GetComponent<CarController>().LoadText();
            }
            if (gridHeight == 5)
            {
                m_Corner7.SetActive(false);
                m_Corner5.SetActive(true);
                m_Corner5.name = "CornerCurrent";
                m_Corner5.GetComponent<CarController>().LoadText();
            }

            ////next
            int id = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            // Preview of the next map: the asset KEY_CUR_MAP + 1 must exist, or bindata2 is null
            // and reading its text throws.
            id++;
            string v = id.ToString();

            TextAsset bindata2 = (TextAsset)Resources.Load(v, typeof(TextAsset));
            string data2 = bindata2.text;
            string[] listStr2 = data2.Split('\n');

            ////chieu rong
            int gridHeight2 = listStr2.Length;

            // Goal number of the next map, from its start token: s and s1 both give 1, the last
            // start token read wins, and it stays 0 if there is none.
            int vtGeneral = 0;

            foreach (string i in listStr2)
            {
                string[] words = i.Split(' ');


                foreach (string word in words)
                {

                    switch (word)
                    {

                        case "s":
                            vtGeneral = 1;
                            break;
                        case "s1":
                            vtGeneral = 1;
                            break;
                        case "s2":
                            vtGeneral = 2;
                            break;
                        case "s3":
                            vtGeneral = 3;
                            break;
                        case "s4":
                            vtGeneral = 4;
                            break;
                        case "s5":
                            vtGeneral = 5;
                            break;
                        case "s6":
                            vtGeneral = 6;
                            break;
                    }
                }
            }
            //////skip foldet
            if (gridHeight2 == 7)
            {
                // A 7-row preview corner sits above the scene's 7-row corner by the rows
                // ReleaseAllObject will add: space + 10 after a 5-row map, space + 12 after a
                // 7-row one. With space 0 and m_TiLe 1, after a 7-row map it sits 12 units above
                // m_Corner7.
                int spaceSkip = 0;
                int spaceSkipRun = 0;

                if (gridHeight == 5)
                {
                    spaceSkip = space + 10;
                }
                if (gridHeight == 7)
                {
                    spaceSkip = space + 12;
                }


                // The preview's x and base y come from the scene corner of the preview's size, not
                // from the current map's corner; the two-argument Vector3 constructor leaves z at
                // 0.
                GameObject c = (GameObject)Instantiate(m_Corner7Prefab, new Vector3(m_Corner7.transform.position.x, m_Corner7.transform.position.y + spaceSkipRun * m_TiLe + spaceSkip * m_TiLe), Quaternion.identity);
                c.transform.parent = m_BGGO.transform;
                c.name = "CornerNext";
                c.GetComponent<CarController>().LoadTextWithNext(vtGeneral);
                listCorner.Add(c);
            }
            if (gridHeight2 == 5)
            {
                // A 5-row preview uses space + 10 or space + 11 and then one row less through
                // spaceSkipRun = -1. With space 0 after a 7-row map, it sits 10 tiles above
                // m_Corner5, one less than the 11 rows ReleaseAllObject adds.
                int spaceSkip = 0;
                int spaceSkipRun = 0;
                if (gridHeight == 5)
                {
                    spaceSkip = space + 10;
                    spaceSkipRun = -1;

                }
                if (gridHeight == 7)
                {
                    spaceSkip = space + 11;
                    spaceSkipRun = -1;
                }

                GameObject c = (GameObject)Instantiate(m_Corner5Prefab, new Vector3(m_Corner5.transform.position.x, m_Corner5.transform.position.y + spaceSkipRun * m_TiLe + spaceSkip * m_TiLe), Quaternion.identity);
                c.transform.parent = m_BGGO.transform;

                c.name = "CornerNext";
                c.GetComponent<CarController>().LoadTextWithNext(vtGeneral);
                listCorner.Add(c);
            }

            // The player waits for the goal text, and isDead is cleared so that Update's win
            // checks run again on this map.
            Player.GetComponent<PlayerController>().isWaitingQuest = true;
            Player.GetComponent<PlayerController>().isDead = false;
            m_BeatThemAll.GetComponent<BeatThemAll>().LoadText(winType);
            m_BeatThemAll.GetComponent<BeatThemAll>().Action(winType);
        }
        else
        {

            // Later loads only add the preview corner, using the same steps as the first-load
            // branch but without the camera, current corner and goal text.
            int id = PlayerPrefs.GetInt("KEY_CUR_MAP", 1);
            id++;
            string v = id.ToString();

            TextAsset bindata2 = (TextAsset)Resources.Load(v, typeof(TextAsset));
            string data2 = bindata2.text;
            string[] listStr2 = data2.Split('\n');

            ////chieu rong
            int gridHeight2 = listStr2.Length;

            int vtGeneral = 0;

            foreach (string i in listStr2)
            {
                string[] words = i.Split(' ');


                foreach (string word in words)
                {

                    switch (word)
                    {

                        case "s":
                            vtGeneral = 1;
                            break;
                        case "s1":
                            vtGeneral = 1;
                            break;
                        case "s2":
                            vtGeneral = 2;
                            break;
                        case "s3":
                            vtGeneral = 3;
                            break;
                        case "s4":
                            vtGeneral = 4;
                            break;
                        case "s5":
                            vtGeneral = 5;
                            break;
                        case "s6":
                            vtGeneral = 6;
                            break;
                    }
                }
            }

            //////skip foldet
            if (gridHeight2 == 7)
            {
                int spaceSkip = 0;
                int spaceSkipRun = 0;

                if (gridHeight == 5)
                {
                    spaceSkip = space + 10;
                }
                if (gridHeight == 7)
                {
                    spaceSkip = space + 12;
                }

                GameObject c = (GameObject)Instantiate(m_Corner7Prefab, new Vector3(m_Corner7.transform.position.x, m_Corner7.transform.position.y + spaceSkipRun * m_TiLe + spaceSkip * m_TiLe), Quaternion.identity);
                c.transform.parent = m_BGGO.transform;
                c.name = "CornerNext";
                c.GetComponent<CarController>().LoadTextWithNext(vtGeneral);
                listCorner.Add(c);

            }
            if (gridHeight2 == 5)
            {
                int spaceSkip = 0;
                int spaceSkipRun = 0;
                if (gridHeight == 5)
                {
                    spaceSkip = space + 10;
                    spaceSkipRun = -1;

                }
                if (gridHeight == 7)
                {
                    spaceSkip = space + 11;
                    spaceSkipRun = -1;
                }

                GameObject c = (GameObject)Instantiate(m_Corner5Prefab, new Vector3(m_Corner5.transform.position.x, m_Corner5.transform.position.y + spaceSkipRun * m_TiLe + spaceSkip * m_TiLe), Quaternion.identity);
                c.transform.parent = m_BGGO.transform;
                c.name = "CornerNext";
                c.GetComponent<CarController>().LoadTextWithNext(vtGeneral);
                listCorner.Add(c);
            }



        }
        // Read by the next ReleaseAllObject to pick the shift.
        OldMapSize = gridHeight;

        // Denpin calls on the player: SwapDenpin only on winType 4 maps, DenpinVe on every load.
        if (winType == 4)
        {
            Player.GetComponent<PlayerController>().SwapDenpin();
        }
        Player.GetComponent<PlayerController>().DenpinVe();

        // On first loads of a winType 5 map, the player's denpin is hidden and denpinMap32 is
        // shown at tile (3,3); with zero offsets and m_TiLe 1 that is world (3,3).
        if (winType == 5 && !firstTimeLoad)
        {
            Player.GetComponent<PlayerController>().HideDenpin();
            denpinMap32.SetActive(true);
            denpinMap32.transform.position = new Vector3(3 * m_TiLe + spacex * m_TiLe, 3 * m_TiLe + space * m_TiLe, 0);

        }
        

        // The first snapshot for Undo: the board as it was loaded.
        SaveGrid();

        if (!firstTimeLoad)
        {
            firstTimeLoad = true;
        }

        // Map 49: every enemy is deactivated but kept in listEnemy, the CornerCurrent car is
        // hidden, and the GUI shows a car image at tile (3,5). GameObject.Find sees only active
        // objects, so an active CornerCurrent must exist, or obj is null.
        if(fileName == "49")
        {
            foreach(GameObject go in listEnemy)
            {
                go.SetActive(false);
            }

            GameObject obj = GameObject.Find("CornerCurrent");
            obj.GetComponent<CarController>().HideCar();
            guiController.GetComponent<GUIController>().ShowImgCar(new Vector3(3 * m_TiLe + spacex * m_TiLe, 5 * m_TiLe + space * m_TiLe, 0));
        }

    }
        




    /// <summary>
    /// Shown by LoadMap on first loads of winType 5 maps.
    /// </summary>
    public GameObject denpinMap32;
    

    /// <summary>
    /// Spawns a type-11 enemy during play at (col, row), with rangeFind 100 and noNeedeedSleep set,
    /// and marks the cell IsEnemy with type 11 but not as a wall. Its m_Index of 1 may repeat an
    /// existing index; PlayerMoveComplete renumbers all enemies on the next player move.
    /// </summary>
    public void GenEnemy1(int col, int row)
    {
        GameObject enemy111 = Instantiate(enemy);
        enemy111.SetActive(true);

        enemy111.GetComponent<EnemyAStar>().StartX = col;
        enemy111.GetComponent<EnemyAStar>().StartY = row;
        enemy111.GetComponent<EnemyAStar>().enemyType = 11;
        enemy111.GetComponent<EnemyAStar>().rangeFind = 100;

        listEnemy.Add(enemy111);

        addWallEnemy(col, row);
        addWallEnemyType(col, row, 11);
        enemy111.GetComponent<EnemyAStar>().m_Index = 1;
        enemy111.GetComponent<EnemyAStar>().noNeedeedSleep = true;
    }
    /// <summary>
    /// Same as GenEnemy1, using the enemy2 template and type 12.
    /// </summary>
    public void GenEnemy2(int col, int row)
    {
        GameObject enemy121 = Instantiate(enemy2);
        enemy121.SetActive(true);

        enemy121.GetComponent<EnemyAStar>().StartX = col;
        enemy121.GetComponent<EnemyAStar>().StartY = row;
        enemy121.GetComponent<EnemyAStar>().enemyType = 12;
        enemy121.GetComponent<EnemyAStar>().rangeFind = 100;

        listEnemy.Add(enemy121);

        addWallEnemy(col, row);
        addWallEnemyType(col, row, 12);
        enemy121.GetComponent<EnemyAStar>().m_Index = 1;
        enemy121.GetComponent<EnemyAStar>().noNeedeedSleep = true;
    }

    /// <summary>
    /// Removes the enemy standing at (x, y). The loop keeps the last match in listEnemy, so with
    /// two enemies on one cell only the later one goes. The cell loses IsWall and IsEnemy but keeps
    /// enemyType; with no match, neither the list nor the cell changes.
    /// </summary>
    public void EnemyDead(int x, int y)
    {
        GameObject go1 = null;
        foreach (GameObject go in listEnemy)
        {
            if (go.GetComponent<EnemyAStar>().currentGridPosition.x == x && go.GetComponent<EnemyAStar>().currentGridPosition.y == y)
            {
                go1 = go;
            }
        }
        if (go1 != null)
        {
            removeWall(x, y);
            removeWallEnemy(x, y);
            listEnemy.Remove(go1);
            Destroy(go1);

        }



    }
    public void PlayerDead()
    {
        Player.GetComponent<PlayerController>().PlayerDead();
        

    }
    /// <summary>
    /// Passes the turn from the enemy with m_Index index to index + 1, handling every enemy that
    /// holds the next index. A frozen one is unfrozen and skipped on to the following index. A
    /// stunned one counts stunBoss1Wait down and makes no further call. Any other is told to move
    /// and to hold the player. Reaching index 9 sets the player's goodForCheck, so indexes above 9
    /// never get a turn.
    /// </summary>
    public void EnemyMoveComplete(int index)
    {
        int indexNext = index + 1;
        bool isHien = false;
        foreach (GameObject go in listEnemy)
        {
            if (go.GetComponent<EnemyAStar>().m_Index == indexNext)
            {
                isHien = true;
                if (go.GetComponent<EnemyAStar>().freezing)
                {
                    go.GetComponent<EnemyAStar>().freezing = false;
                    EnemyMoveComplete(indexNext);
                }
				else if (go.GetComponent<EnemyAStar>().stunBoss1)
				{
					go.GetComponent<EnemyAStar>().stunBoss1Wait --;
					if(go.GetComponent<EnemyAStar>().stunBoss1Wait == 0)
					{
						go.GetComponent<EnemyAStar>().stunBoss1 = false;
					}
				}
                else
                {
                    go.GetComponent<EnemyAStar>().isNeedMove = true;
                    go.GetComponent<EnemyAStar>().playerNeedWait = true;
                }

            }
        }
        // With enemies at indexes 1 and 3, EnemyMoveComplete(1) finds no 2, calls itself with 2,
        // finds 3 and starts it. Later, EnemyMoveComplete(3) finds nobody at 4 through 8, and the
        // call with 8 sets goodForCheck.
        if (!isHien && indexNext < 9)
        {
            EnemyMoveComplete(indexNext);
        }
        if (indexNext == 9)
        {
            Player.GetComponent<PlayerController>().goodForCheck = true;
        }

    }



    public int maxCountMove15;

    /// <summary>
    /// Starts the enemy phase after a player move. It ranks the enemies, renumbers m_Index from 1
    /// in that order and starts index 1 the way EnemyMoveComplete does. It then signals listBoss,
    /// fires the W2 towers and the W2 boss, and moves every C15 object. With no enemies,
    /// EnemyMoveComplete(1) runs the chain to index 9 at once.
    /// </summary>
    public void PlayerMoveComplete()
    {
        //cấp thứ tự theo khoảng cách
        if (listEnemy.Count > 0)
        {
            GameObject[] dsgo = new GameObject[listEnemy.Count];
            int up = dsgo.Length;
            for (int i = 0; i < listEnemy.Count; i++)
            {
                GameObject go = listEnemy[i];
                dsgo[i] = go;
            }

            // Exchange sort on numMoveToPlayer, fewest moves first; on a tie a type-12 enemy goes
            // first, otherwise the lower m_Index does. Example: A (3 moves, type 11, index 1), B
            // (1, type 11, index 2), C (3, type 12, index 3). At i=0, B swaps to the front. At
            // i=1, A and C tie, and C's type 12 moves it ahead, giving B=1, C=2, A=3.
            for (int i = 0; i < up - 1; i++)
            {
                for (int j = i + 1; j < up; j++)
                {
                    GameObject o1 = dsgo[i];
                    GameObject o2 = dsgo[j];
                    int o1m = o1.GetComponent<EnemyAStar>().numMoveToPlayer;
                    int o2m = o2.GetComponent<EnemyAStar>().numMoveToPlayer;
                    if (o1m > o2m)
                    {
                        GameObject temp = o1;
                        dsgo[i] = o2;
                        dsgo[j] = temp;
                    }
                    if (o1m == o2m) //xếp theo loại đánh chém, đam (kokerro 12).
                    {
                        int o1t = o1.GetComponent<EnemyAStar>().enemyType;
                        int o2t = o2.GetComponent<EnemyAStar>().enemyType;
                        if (o1t == 12)
                        {
                            continue;
                        }
                        else if (o2t == 12)
                        {
                            GameObject temp = o1;
                            dsgo[i] = o2;
                            dsgo[j] = temp;
                        }
                        else
                        {
                            //neu bang nhau phan nao con hien moi dc di (g1 > g2)
                            int o1i = o1.GetComponent<EnemyAStar>().m_Index;
                            int o2i = o2.GetComponent<EnemyAStar>().m_Index;
                            if (o2i < o1i)
                            {
                                GameObject temp = o1;
                                dsgo[i] = o2;
                                dsgo[j] = temp;
                            }
                        }
                    }
                }
            }
            // m_Index now equals rank, so the chain in EnemyMoveComplete runs in this order.
            for (int i = 0; i < dsgo.Length; i++)
            {
                GameObject go = dsgo[i];
                go.GetComponent<EnemyAStar>().m_Index = i + 1;
            }
        }

        // Same handling as EnemyMoveComplete, applied to index 1. A frozen first enemy passes the
        // turn on before the bosses and towers below act.
        bool isHien = false;
        foreach (GameObject go in listEnemy)
        {
            if (go.GetComponent<EnemyAStar>().m_Index == 1)
            {
                isHien = true;
                if (go.GetComponent<EnemyAStar>().freezing)
                {
                    go.GetComponent<EnemyAStar>().freezing = false;
                    EnemyMoveComplete(1);
                }
                else if (go.GetComponent<EnemyAStar>().stunBoss1)
				{
					go.GetComponent<EnemyAStar>().stunBoss1Wait --;
					if(go.GetComponent<EnemyAStar>().stunBoss1Wait == 0)
					{
						go.GetComponent<EnemyAStar>().stunBoss1 = false;
					}
				}
                else
                {
                    go.GetComponent<EnemyAStar>().isNeedMove = true;
                    go.GetComponent<EnemyAStar>().playerNeedWait = true;
                }

            }
        }
        foreach (GameObject go in listBoss)
        {
            go.GetComponent<Enemy14Astar>().isNeedMove = true;
        }
        foreach(GameObject go in listW2Tower)
        {
            go.GetComponent<TowerW2Controller>().Fire();
        }
        foreach(GameObject go in listW2Boss)
        {
            go.GetComponent<BossW2Controller>().Fire();
        }
        // When no enemy holds index 1, as with an empty list, the chain still starts so that
        // goodForCheck is reached.
        if (!isHien)
        {
            EnemyMoveComplete(1);
        }

        // C15 objects move last, after the enemy chain has been started.
        foreach (GameObject go in listC15)
        {
            go.GetComponent<C15Controller>().Move();
        }

    }

    public void SupportMoveComplete()
    {

    }

    /// <summary>
    /// Undo. grid is rebuilt from gridSave, the tracked objects are destroyed, and objects are
    /// spawned again from the restored flags, each at its cell's place on this map, with
    /// sortingOrder -1000 - (x + 1) * (y + 1); for example, (2,1) gives -1006. listNapCong and
    /// listCorner are left as they are.
    /// </summary>
    public void LoadGrid()
    {

        // Uses the current gridWidth and gridHeight, which match gridSave because LoadMap calls
        // SaveGrid after sizing each map. Each node is a fresh copy, so the snapshot stays intact
        // for a further undo.
        grid = new MyPathNode[gridWidth, gridHeight];
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                grid[x, y] = new MyPathNode()
                {
                    IsWall = gridSave[x, y].IsWall,
                    IsBlock2 = gridSave[x, y].IsBlock2,
                    IsE1 = gridSave[x, y].IsE1,
                    IsE2 = gridSave[x, y].IsE2,
                    IsE3 = gridSave[x, y].IsE3,
                    IsE4 = gridSave[x, y].IsE4,
                    IsEnemy = gridSave[x, y].IsEnemy,
                    IsP1 = gridSave[x, y].IsP1,
                    X = x,
                    Y = y,
                    enemyType = gridSave[x, y].enemyType,
                    enemyIndex = gridSave[x, y].enemyIndex,
                    IsC0 = gridSave[x, y].IsC0,
                    IsC1 = gridSave[x, y].IsC1,
                    IsC15 = gridSave[x, y].IsC15,
                    c15Id = gridSave[x, y].c15Id,
                    ISW2Tower = gridSave[x, y].ISW2Tower,
                    IsW2Boss = gridSave[x, y].IsW2Boss,
                    IsCoin = gridSave[x, y].IsCoin,
                    IsK1 = gridSave[x, y].IsK1,
                    IsK2 = gridSave[x, y].IsK2,


                };
            }
        }



        // The tracked objects go before anything is respawned; listCannonRemve is left alone as
        // well.
        for (int i = 0; i < listEnemy.Count; i++)
        {
            GameObject go = listEnemy[i];
            Destroy(go);
        }
        listEnemy.Clear();


        for (int i = 0; i < listBoss.Count; i++)
        {
            GameObject go = listBoss[i];
            Destroy(go);
        }
        listBoss.Clear();


        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject go = listItem[i];
            Destroy(go);
        }
        listItem.Clear();

        for (int i = 0; i < listEntity.Count; i++)
        {
            GameObject go = listEntity[i];
            Destroy(go);
        }
        listEntity.Clear();


        for (int i = 0; i < listSupport.Count; i++)
        {
            GameObject go = listSupport[i];
            Destroy(go);
        }
        listSupport.Clear();

        for (int i = 0; i < listCot.Count; i++)
        {
            GameObject go = listCot[i];
            Destroy(go);
        }
        listCot.Clear();


        for (int i = 0; i < listCotBoss.Count; i++)
        {
            GameObject go = listCotBoss[i];
            Destroy(go);
        }
        listCotBoss.Clear();


        for (int i = 0; i < listW2Tower.Count; i++)
        {
            GameObject go = listW2Tower[i];
            Destroy(go);
        }
        listW2Tower.Clear();

        for (int i = 0; i < listW2Boss.Count; i++)
        {
            GameObject go = listW2Boss[i];
            Destroy(go);
        }
        listW2Boss.Clear();


        for (int i = 0; i < listCoin.Count; i++)
        {
            GameObject go = listCoin[i];
            Destroy(go);
        }
        listCoin.Clear();


        for (int i = 0; i < listK1.Count; i++)
        {
            GameObject go = listK1[i];
            Destroy(go);
        }
        listK1.Clear();

        for (int i = 0; i < listK2.Count; i++)
        {
            GameObject go = listK2[i];
            Destroy(go);
        }
        listK2.Clear();

        for (int i = 0; i < listHomeHide.Count; i++)
        {
            GameObject go = listHomeHide[i];
            Destroy(go);
        }
        listHomeHide.Clear();

        for (int i = 0; i < listCannon.Count; i++)
        {
            GameObject go = listCannon[i];
            Destroy(go);
        }
        listCannon.Clear();

        for (int i = 0; i < listC15.Count; i++)
        {
            GameObject go = listC15[i];
            Destroy(go);
        }
        listC15.Clear();

        for (int i = 0; i < listBlock.Count; i++)
        {
            GameObject go = listBlock[i];
            Destroy(go);
        }
        listBlock.Clear();

        for (int i = 0; i < listBlock2.Count; i++)
        {
            GameObject go = listBlock2[i];
            Destroy(go);
        }
        listBlock2.Clear();


        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                Vector3 pos = new Vector3(x * m_TiLe + spacex * m_TiLe, y * m_TiLe + space * m_TiLe, 0);

                if (grid[x, y].IsEnemy)
                {


                    // Enemies are rebuilt from enemyType. Only types 11 and 131 get m_Index back
                    // from the cell's enemyIndex, which in this class only addWallEnemyIndex
                    // writes; the others keep the template's m_Index until PlayerMoveComplete
                    // renumbers them. As in LoadMap, they get StartX and StartY but no position.
                    if (grid[x, y].enemyType == 11)
                    {
                        GameObject enemy11 = Instantiate(enemy);
                        enemy11.SetActive(true);

                        enemy11.GetComponent<EnemyAStar>().StartX = x;
                        enemy11.GetComponent<EnemyAStar>().StartY = y;
                        enemy11.GetComponent<EnemyAStar>().enemyType = 11;
                        enemy11.GetComponent<EnemyAStar>().m_Index = grid[x, y].enemyIndex;
                        listEnemy.Add(enemy11);
                    }
                    if (grid[x, y].enemyType == 12)
                    {
                        GameObject enemy12 = Instantiate(enemy2);
                        enemy12.SetActive(true);

                        enemy12.GetComponent<EnemyAStar>().StartX = x;
                        enemy12.GetComponent<EnemyAStar>().StartY = y;
                        enemy12.GetComponent<EnemyAStar>().enemyType = 12;
                        listEnemy.Add(enemy12);
                    }
                    if (grid[x, y].enemyType == 131)
                    {
                        GameObject enemy131 = Instantiate(enemy3);
                        enemy131.SetActive(true);

                        enemy131.GetComponent<EnemyAStar>().StartX = x;
                        enemy131.GetComponent<EnemyAStar>().StartY = y;
                        enemy131.GetComponent<EnemyAStar>().enemyType = 131;
                        enemy131.GetComponent<EnemyAStar>().m_Index = grid[x, y].enemyIndex;

						listEnemy.Add(enemy131);

                        enemy131.name = "Enemy131";

                    }
                    if (grid[x, y].enemyType == 14)
                    {
                        GameObject enemy14 = Instantiate(enemy4);
                        enemy14.SetActive(true);

                        enemy14.GetComponent<EnemyAStar>().StartX = x;
                        enemy14.GetComponent<EnemyAStar>().StartY = y;
                        enemy14.GetComponent<EnemyAStar>().enemyType = 14;
						listEnemy.Add(enemy14);

                    }
                    if (grid[x, y].enemyType == 21)
                    {
                        GameObject enemy21 = Instantiate(enemy5);
                        enemy21.SetActive(true);

                        enemy21.GetComponent<EnemyAStar>().StartX = x;
                        enemy21.GetComponent<EnemyAStar>().StartY = y;
                        enemy21.GetComponent<EnemyAStar>().enemyType = 21;
						listEnemy.Add(enemy21);

                    }
                    if (grid[x, y].enemyType == 22)
                    {
                        GameObject enemy22 = Instantiate(enemy6);
                        enemy22.SetActive(true);

                        enemy22.GetComponent<EnemyAStar>().StartX = x;
                        enemy22.GetComponent<EnemyAStar>().StartY = y;
                        enemy22.GetComponent<EnemyAStar>().enemyType = 22;
						listEnemy.Add(enemy22);

                    }
                    // Types 15 and 16 share one branch, which picks enemy5 or enemy6 by type.
                    if (grid[x, y].enemyType == 15 || grid[x, y].enemyType == 16)
                    {
                        GameObject enemy1516 = Instantiate(grid[x, y].enemyType == 15 ? enemy5 : enemy6);
                        enemy1516.SetActive(true);

                        enemy1516.GetComponent<EnemyAStar>().StartX = x;
                        enemy1516.GetComponent<EnemyAStar>().StartY = y;
                        enemy1516.GetComponent<EnemyAStar>().enemyType = grid[x, y].enemyType;
                        listEnemy.Add(enemy1516);
                    }
                    if (grid[x, y].enemyType == 23)
                    {
                    }
                    if (grid[x, y].enemyType == 24)
                    {
                    }

                }
                // Non-enemy objects come from their flags; a cell carrying several flags spawns
                // several objects.
                if (grid[x, y].IsE1)
                {
                    GameObject e = (GameObject)Instantiate(m_E1Prefab, pos, Quaternion.identity);
                    e.SetActive(true);
                    e.GetComponent<E1Controller>().CurrentX = x;
                    e.GetComponent<E1Controller>().CurrentY = y;
                    listHomeHide.Add(e);

                    e.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsE2)
                {
                    GameObject e2 = (GameObject)Instantiate(m_E2Prefab, pos, Quaternion.identity);
                    e2.SetActive(true);
                    listSupport.Add(e2);

                    e2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                    e2.GetComponent<SupportController>().CurrentX = x;
                    e2.GetComponent<SupportController>().CurrentY = y;

                }
                if (grid[x, y].IsE3)
                {
                    GameObject e3 = (GameObject)Instantiate(m_E3Prefab, pos, Quaternion.identity);
                    e3.SetActive(true);
                    e3.GetComponent<E3Controller>().CurrentX = x;
                    e3.GetComponent<E3Controller>().CurrentY = y;
                    listCannon.Add(e3);

                    e3.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsE4)
                {
                    GameObject e4 = (GameObject)Instantiate(m_E4Prefab, pos, Quaternion.identity);
                    e4.SetActive(true);
                    e4.GetComponent<DoorController>().CurrentX = x;
                    e4.GetComponent<DoorController>().CurrentY = y;
                    listEntity.Add(e4);

                    e4.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsP1)
                {
                    GameObject p1 = (GameObject)Instantiate(m_P1Prefab, pos, Quaternion.identity);
                    p1.SetActive(true);
                    listItem.Add(p1);

                    p1.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsBlock2)
                {
                    GameObject b2 = (GameObject)Instantiate(m_Block2Prefab, pos, Quaternion.identity);
                    b2.SetActive(true);
                    listBlock2.Add(b2);

                    b2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                // A wall with no other object flag is rebuilt as a b1 block. Walls made by e1 to
                // e4, c0, c1, the W2 objects, and enemies such as 123 or 21 are excluded by their
                // own flags.
                if (grid[x, y].IsWall && !grid[x, y].IsEnemy && !grid[x, y].IsE1 && !grid[x, y].IsE2 && !grid[x, y].IsE3 && !grid[x, y].IsE4 && !grid[x, y].IsP1 && !grid[x, y].IsBlock2 && !grid[x, y].IsC1 && !grid[x, y].IsC0 && !grid[x, y].ISW2Tower && !grid[x, y].IsW2Boss && !grid[x, y].IsCoin && !grid[x, y].IsK1 && !grid[x, y].IsK2)
                {
                    GameObject b = (GameObject)Instantiate(m_BlockPrefab, pos, Quaternion.identity);
                    b.SetActive(true);
                    listBlock.Add(b);

                    b.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsC1)
                {
                    GameObject c1 = (GameObject)Instantiate(m_CXPrefab, pos, Quaternion.identity);
                    c1.GetComponent<CXController>().id = 1;
                    c1.GetComponent<CXController>().CurrentX = x;
                    c1.GetComponent<CXController>().CurrentY = y;
                    listCot.Add(c1);

                    c1.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsC0)
                {
                    GameObject c0 = (GameObject)Instantiate(m_CXPrefab, pos, Quaternion.identity);
                    c0.GetComponent<CXController>().id = 0;
                    c0.GetComponent<CXController>().CurrentX = x;
                    c0.GetComponent<CXController>().CurrentY = y;
                    listCotBoss.Add(c0);

                    c0.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);

                }
                if (grid[x, y].ISW2Tower)
                {
                    GameObject enemy23 = Instantiate(enemy7);
                    enemy23.transform.position = pos;
                    enemy23.SetActive(true);

                    enemy23.GetComponent<TowerW2Controller>().CurrentX = x;
                    enemy23.GetComponent<TowerW2Controller>().CurrentY = y;
                    listW2Tower.Add(enemy23);
                }
                if (grid[x, y].IsW2Boss)
                {
                    GameObject enemy24 = Instantiate(enemy8);
                    enemy24.transform.position = pos;
                    enemy24.SetActive(true);

                    enemy24.GetComponent<BossW2Controller>().CurrentX = x;
                    enemy24.GetComponent<BossW2Controller>().CurrentY = y;
                    listW2Boss.Add(enemy24);
                }
                if (grid[x, y].IsC15)
                {
                    // c15Id 2 picks m_C152Prefab; any other value picks m_C15Prefab.
                    GameObject c15 = (GameObject)Instantiate(grid[x, y].c15Id == 2 ? m_C152Prefab : m_C15Prefab, pos, Quaternion.identity);
                    c15.GetComponent<C15Controller>().id = grid[x, y].c15Id;
                    c15.GetComponent<C15Controller>().CurrentX = x;
                    c15.GetComponent<C15Controller>().CurrentY = y;
                    listC15.Add(c15);
                }
                if (grid[x, y].IsCoin)
                {
                    GameObject t0 = (GameObject)Instantiate(m_T0Prefab, pos, Quaternion.identity);
                    t0.GetComponent<CoinController>().CurrentX = x;
                    t0.GetComponent<CoinController>().CurrentY = y;

                    grid[x, y].IsCoin = true;
                    listCoin.Add(t0);

                    t0.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsK1)
                {
                    GameObject k1 = (GameObject)Instantiate(m_K1Prefab, pos, Quaternion.identity);
                    k1.name = "k1";
                    k1.GetComponent<K1Controller>().CurrentX = x;
                    k1.GetComponent<K1Controller>().CurrentY = y;
                    grid[x, y].IsK1 = true;
                    listK1.Add(k1);

                    k1.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }
                if (grid[x, y].IsK2)
                {
                    GameObject k2 = (GameObject)Instantiate(m_K2Prefab, pos, Quaternion.identity);
                    k2.name = "k2";
                    k2.GetComponent<K2Controller>().CurrentX = x;
                    k2.GetComponent<K2Controller>().CurrentY = y;
                    grid[x, y].IsK2 = true;
                    listK2.Add(k2);

                    k2.GetComponent<SpriteRenderer>().sortingOrder = -1000 - (x + 1) * (y + 1);
                }

            }
        }

        // A k2 knows the k1 was taken when the snapshot has no k1 left.
        foreach (GameObject k2 in listK2)
        {
            k2.GetComponent<K2Controller>().isEatK1 = listK1.Count == 0;
        }

        // The player's undo runs last, after the board objects exist again.
        Player.GetComponent<PlayerController>().PlayerUndo();


    }

    public void Freeze()
    {

    }

    public void FireBall()
    {

    }

    /// <summary>
    /// Copies the listed fields of every cell into new nodes and replaces the previous snapshot, so
    /// LoadGrid returns to the state of the most recent call. State kept on the objects' own
    /// components, such as an enemy's m_Index or a k2's eaten flags, is not stored here.
    /// </summary>
    public void SaveGrid()
    {
        gridSave = new MyPathNode[gridWidth, gridHeight];
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                gridSave[x, y] = new MyPathNode()
                {
                    IsWall = grid[x, y].IsWall,
                    IsBlock2 = grid[x, y].IsBlock2,
                    IsE1 = grid[x, y].IsE1,
                    IsE2 = grid[x, y].IsE2,
                    IsE3 = grid[x, y].IsE3,
                    IsE4 = grid[x, y].IsE4,
                    IsEnemy = grid[x, y].IsEnemy,
                    IsP1 = grid[x, y].IsP1,
                    X = x,
                    Y = y,
                    enemyType = grid[x, y].enemyType,
                    enemyIndex = grid[x, y].enemyIndex,
                    IsC1 = grid[x, y].IsC1,
                    IsC0 = grid[x, y].IsC0,
                    ISW2Tower = grid[x, y].ISW2Tower,
                    IsW2Boss = grid[x, y].IsW2Boss,
                    IsCoin = grid[x, y].IsCoin,
                    IsK1 = grid[x, y].IsK1,
                    IsK2 = grid[x, y].IsK2,
                    IsC15 = grid[x, y].IsC15,
                    c15Id = grid[x, y].c15Id,
                };
            }
        }
    }



}
