using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// The canvas: the home screen, the level map, the in-game layer, the result and end-game
/// panels, and the in-game text that the boss, save-dog and egg-boss effects show.
/// </summary>
public class GUIController : MonoBehaviour
{
    public GameObject textInGame;
    public GameObject textInGameContent;
    public GameObject Player;
    public GameObject m_HomePanel;
    public GameObject m_ProgressionPanel;
    public GameObject m_InGameLayer;
    public GameObject m_ResultPanel;
    public GameObject m_EndgamePanel;
    public GameObject m_ImgCar;
    public Text lblResult;
    public string m_InterstitialId;

    /// <summary>
    /// Leaves the menus for the board and gives the player control.
    /// </summary>
    public void LoadRetry()
    {
        m_HomePanel.SetActive(false);
        m_ProgressionPanel.SetActive(false);
        Player.GetComponent<PlayerController>().StopAI();
    }

    public void LoadProgression()
    {
        m_HomePanel.SetActive(false);
        m_ProgressionPanel.SetActive(true);
    }

    /// <summary>
    /// The result of the level: the moves made against the level's star target.
    /// </summary>
    public void showResult()
    {
        m_InGameLayer.SetActive(false);
        m_ResultPanel.SetActive(true);
        PlayerController player = Player.GetComponent<PlayerController>();
        MyGameManager game = player.Game.GetComponent<MyGameManager>();
        // A win has already moved KEY_CUR_MAP on to the next level.
        int level = PlayerPrefs.GetInt("KEY_CUR_MAP", 1) - (game.isWinning ? 1 : 0);
        lblResult.text = player.numMove + "/" + game.listStarConfig[level - 1];
    }

    public void ShowAds()
    {
        InterstitialAd interstitial = new InterstitialAd(m_InterstitialId);
        interstitial.LoadAd(new AdRequest());
        interstitial.Show();
    }

    public void ShowImgCar(Vector3 position)
    {
        m_ImgCar.transform.position = position;
        m_ImgCar.SetActive(true);
    }

    public void OnShowEndgamePanel()
    {
        m_ResultPanel.SetActive(false);
        Player.GetComponent<PlayerController>().m_WinLayer.SetActive(false);
        m_EndgamePanel.SetActive(true);
    }

    /// <summary>
    /// Back to the board after a result: the result and the win or lose layer go away.
    /// </summary>
    public void ShowInGameLayer()
    {
        m_ResultPanel.SetActive(false);
        Player.GetComponent<PlayerController>().m_WinLayer.SetActive(false);
        Player.GetComponent<PlayerController>().m_LoseLayer.SetActive(false);
        m_InGameLayer.SetActive(true);
    }
}
