using UnityEngine;

public class E1Controller : MonoBehaviour
{
    /// <summary>
    /// The hiding house. num counts how often the player has hidden in it; once it reaches maxNum,
    /// the house falls when the player leaves.
    /// </summary>
    public int CurrentX;
    public int CurrentY;
    public int num;
    public int maxNum;
    public GameObject Game;

    void Start()
    {
        Game = GameObject.Find("MyGameManager");
    }

    /// <summary>
    /// The player has ended a turn inside: the door closes behind them.
    /// </summary>
    public void AddNum()
    {
        num++;
        GetComponent<Animator>().SetTrigger("close");
    }

    /// <summary>
    /// The player steps out. A worn-out house falls and frees its cell for good.
    /// </summary>
    public void Broken()
    {
        if (num < maxNum)
        {
            GetComponent<Animator>().SetTrigger("open");
            return;
        }
        GetComponent<Animator>().SetTrigger("broken");
        MyGameManager game = Game.GetComponent<MyGameManager>();
        game.removeWall(CurrentX, CurrentY);
        game.grid[CurrentX, CurrentY].IsE1 = false;
        game.listHomeHide.Remove(gameObject);
        Destroy(gameObject);
    }
}
