using UnityEngine;

/// <summary>
/// A map's corner: the car that waits there and the text of the goal of the map it leads to.
/// </summary>
public class CarController : MonoBehaviour
{
    public int carType;
    public GameObject car;
    public GameObject text;

    /// <summary>
    /// The goal of the map now loaded.
    /// </summary>
    public void LoadText()
    {
        LoadTextWithNext(GameObject.Find("MyGameManager").GetComponent<MyGameManager>().winType);
    }

    public void LoadTextWithNext(int type)
    {
        carType = type;
        text.SetActive(true);
        text.GetComponent<LocalizeText>().m_TextID = "ID_GOAL_" + type;
        text.GetComponent<LocalizeText>().ChangeText();
    }

    public void HideText()
    {
        text.SetActive(false);
    }

    public void ShowCar()
    {
        car.SetActive(true);
    }

    public void HideCar()
    {
        car.SetActive(false);
    }

    /// <summary>
    /// The car drives off as the player leaves the map.
    /// </summary>
    public void DoAction()
    {
        car.GetComponent<Animator>().SetTrigger("run");
    }
}
