using UnityEngine;

public class DoorController : MonoBehaviour
{
    /// <summary>
    /// A box (e41 to e44). Each turn that ends on it hits it, from above (Up) or from below
    /// (Down); after maxNum hits it breaks and frees its cell.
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

    public void Up()
    {
        GetComponent<Animator>().SetTrigger("up");
    }

    public void Down()
    {
        GetComponent<Animator>().SetTrigger("down");
    }

    public void AddNum()
    {
        num++;
        if (num >= maxNum)
        {
            MyGameManager game = Game.GetComponent<MyGameManager>();
            game.removeWall(CurrentX, CurrentY);
            game.grid[CurrentX, CurrentY].IsE4 = false;
            game.listEntity.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
