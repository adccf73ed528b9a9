using UnityEngine;

/// <summary>
/// The goal banner shown as a level begins. While it plays in (showTime), the player waits
/// (isWaitingQuest); then the board is the player's, and the banner stays to show the goal.
/// </summary>
public class BeatThemAll : MonoBehaviour
{
    public GameObject Player;
    public GameObject banner;
    public GameObject text;
    public float showTime;
    private float timeWait;
    private bool isShowing;

    public void LoadText(int winType)
    {
        text.GetComponent<LocalizeText>().m_TextID = "ID_GOAL_" + winType;
        text.GetComponent<LocalizeText>().ChangeText();
    }

    public void Action(int winType)
    {
        banner.SetActive(true);
        banner.GetComponent<Animator>().SetTrigger("quest" + winType);
        timeWait = showTime;
        isShowing = true;
    }

    void Update()
    {
        if (isShowing)
        {
            timeWait -= Time.deltaTime;
            if (timeWait <= 0)
            {
                isShowing = false;
                Player.GetComponent<PlayerController>().isWaitingQuest = false;
            }
        }
    }
}
