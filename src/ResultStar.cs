using UnityEngine;

/// <summary>
/// The stars of a won level: 3 within the level's StarConfig target, 2 within one turn more,
/// else 1.
/// </summary>
public class ResultStar : MonoBehaviour
{
    public GameObject Player;
    public GameObject Game;
    public GameObject[] stars;

    public void DoAction()
    {
        // MyGameManager.Update has already moved KEY_CUR_MAP on to the next level.
        int level = PlayerPrefs.GetInt("KEY_CUR_MAP", 1) - 1;
        int target = Game.GetComponent<MyGameManager>().listStarConfig[level - 1];
        PlayerController player = Player.GetComponent<PlayerController>();
        int numStar = player.numMove <= target ? 3 : player.numMove <= target + player.maxMove ? 2 : 1;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < numStar);
        }
        gameObject.SetActive(true);
    }
}
