/*
 * Kills the player when it stands within three cells of this tower in a straight line, but only on
 * even move counts. Fire reads the move count from PlayerController.GetNumMove. When that count is
 * even, Fire compares the player's cell against the three cells up, down, right and left of
 * CurrentX and CurrentY. No wall test is made between the tower and the player.
 */
using UnityEngine;

public class TowerW2Controller : MonoBehaviour {

	// Use this for initialization
    public int CurrentX;
    public int CurrentY;
    public GameObject Player;
    public GameObject Game;
	/// <summary>
	/// Finds both objects by name, so Fire depends on Start having run first.
	/// </summary>
	void Start () {
	
        Game = GameObject.Find("MyGameManager");
        Player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Fire()
    {
        int numMove = Player.GetComponent<PlayerController>().GetNumMove();
        // Example: with the tower at (5,5) and the player at (5,7), i = 1 gives CurrentY + 2 equal
        // to 7, so the up test fires. The twelve tested cells are all different, so PlayerBoom
        // runs at most once per call.
        if (numMove % 2 == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                if (CurrentX == Player.GetComponent<PlayerController>().CurrentX && CurrentY + i + 1 == Player.GetComponent<PlayerController>().CurrentY)
                {
                    Debug.Log("Kill Player U");
                    Player.GetComponent<PlayerController>().PlayerBoom();
                }
                if (CurrentX == Player.GetComponent<PlayerController>().CurrentX && CurrentY - i - 1 == Player.GetComponent<PlayerController>().CurrentY)
                {
                    Debug.Log("Kill Player D");
                    Player.GetComponent<PlayerController>().PlayerBoom();
                }
                if (CurrentX + i + 1 == Player.GetComponent<PlayerController>().CurrentX && CurrentY == Player.GetComponent<PlayerController>().CurrentY)
                {
                    Debug.Log("Kill Player R");
                    Player.GetComponent<PlayerController>().PlayerBoom();
                }
                if (CurrentX - i - 1 == Player.GetComponent<PlayerController>().CurrentX && CurrentY == Player.GetComponent<PlayerController>().CurrentY)
                {
                    Debug.Log("Kill Player L");
                    Player.GetComponent<PlayerController>().PlayerBoom();
                }
            }
        }
    }
}
