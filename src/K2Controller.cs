/*
 * Eat hides this object's sprite and starts a 4.5-second countdown. When it ends, Update
 * deactivates the object named "savedog", hides the in-game text on the Canvas's GUIController and
 * sets isEatK2.
 */
using UnityEngine;

public class K2Controller : MonoBehaviour
{
    private float timeWait = 4.5f;
    private bool startWaitAnim;
    public bool isEatK1;
    public bool isEatK2;
    public int CurrentX;
    public int CurrentY;

    public GameObject m_SaveDog;
    public GameObject guiController;

    void Start()
    {
        this.guiController = GameObject.Find("Canvas");
    }


    void Update()
    {

        if (this.startWaitAnim)
        {
            // Time.deltaTime is subtracted each frame, so the wait is measured in seconds, not
            // frames.
            this.timeWait -= Time.deltaTime;
            if (this.timeWait <= 0)
            {
                m_SaveDog = GameObject.Find("savedog");
                m_SaveDog.SetActive(false);
                this.guiController.GetComponent<GUIController>().textInGame.SetActive(false);
                this.isEatK2 = true;
                this.startWaitAnim = false;
            }
        }
    }


    public void Eat()
    {
        // Only the renderer is turned off, so the object stays active and Update keeps running the
        // countdown.
        GetComponent<SpriteRenderer>().enabled = false;
        this.startWaitAnim = true;
    }
}
