/*
 * Waits out a fixed animation time after Action names a runaway, then removes that runaway. Update
 * counts timeWait down and, at zero, clears the runaway's IsC15 cell, drops it from listC15 and
 * destroys it. It then hides itself and the in-game text and resets the timer, so the object can
 * be used again.
 */
using UnityEngine;

public class EggBoss : MonoBehaviour
{
    /// <summary>
    /// Plays when the player catches the last runaway, then takes it off the board, as KillBoss14
    /// does with its enemy.
    /// </summary>
    private float timeWait = 4.5f;
    private float maxTimeWait = 4.5f;
    private bool startWaitAnim;

    public GameObject gRemove;
    public GameObject MyGameManager;
    public GameObject guiController;

    void Start()
    {
        this.guiController = GameObject.Find("Canvas");
    }


    void Update()
    {
        if (this.startWaitAnim)
        {
            this.timeWait -= Time.deltaTime;
            // At 60 frames a second the 4.5 s run out after about 270 frames.
            if (this.timeWait <= 0)
            {
                MyGameManager game = this.MyGameManager.GetComponent<MyGameManager>();
                C15Controller c15 = this.gRemove.GetComponent<C15Controller>();
                game.grid[c15.CurrentX, c15.CurrentY].IsC15 = false;
                game.listC15.Remove(this.gRemove);
                Destroy(this.gRemove);
                this.startWaitAnim = false;
                this.timeWait = this.maxTimeWait;
                gameObject.SetActive(false);
                guiController.GetComponent<GUIController>().textInGame.SetActive(false);
            }
        }
    }


    public void Action(GameObject c15)
    {
        this.startWaitAnim = true;
        this.gRemove = c15;
    }
}
