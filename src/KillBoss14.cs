/*
 * Action stores the object to remove and starts a 4.5-second wait. When the wait ends, Update
 * takes that object out of MyGameManager's listEnemy, destroys it, resets the timer, deactivates
 * this object and hides the Canvas in-game text.
 */
using UnityEngine;

public class KillBoss14 : MonoBehaviour
{
    private float timeWait = 4.5f;
    private float maxTimeWait = 4.5f;
    private bool startWaitAnim;

    public GameObject Player;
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
            if (this.timeWait <= 0)
            {
                // The object is taken out of the enemy list before Destroy, so the list does not
                // keep a destroyed reference.
                this.MyGameManager.GetComponent<MyGameManager>().listEnemy.Remove(this.gRemove);
                Destroy(this.gRemove);
                this.startWaitAnim = false;
                // Resetting to maxTimeWait means a later Action waits the full 4.5 seconds again.
                this.timeWait = this.maxTimeWait;
                gameObject.SetActive(false);
                guiController.GetComponent<GUIController>().textInGame.SetActive(false);
            }
        }
    }


    public void Action(GameObject gremove)
    {
        this.startWaitAnim = true;
        this.gRemove = gremove;
    }
}
