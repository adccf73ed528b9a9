using UnityEngine;

public class BossW2Controller : MonoBehaviour {

    public int CurrentX;
    public int CurrentY;
    public GameObject Player;
    public GameObject Game;
	void Start () {
	
        Game = GameObject.Find("MyGameManager");
        Player = GameObject.Find("Player");
	}

    /// <summary>
    /// Fires after every player move, unlike the tower that waits for even moves, and hits the
    /// player up to 2 cells away in a straight line in any of the four directions.
    /// </summary>
    public void Fire()
    {
        PlayerController player = Player.GetComponent<PlayerController>();
        for (int i = 1; i <= 2; i++)
        {
            if ((CurrentX == player.CurrentX && Mathf.Abs(CurrentY - player.CurrentY) == i)
                || (CurrentY == player.CurrentY && Mathf.Abs(CurrentX - player.CurrentX) == i))
            {
                Debug.Log("Boss W2 Kill Player");
                player.PlayerBoom();
            }
        }
    }
}
