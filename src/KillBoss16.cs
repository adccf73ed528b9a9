/*
 * This works like the 4.5-second version, but waits 6 seconds. Action records the target and
 * starts the timer. When the timer ends, the target is dropped from MyGameManager's listEnemy and
 * destroyed. This object is then deactivated and the Canvas in-game text is hidden.
 */
using UnityEngine;

public class KillBoss16 : MonoBehaviour
{
    private float timeWait = 6;
    private float maxTimeWait = 6;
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
                this.MyGameManager.GetComponent<MyGameManager>().listEnemy.Remove(this.gRemove);
                Destroy(this.gRemove);
                this.startWaitAnim = false;
                // Without this reset, a later Action would finish on the very next frame.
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
