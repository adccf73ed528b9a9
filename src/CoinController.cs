using UnityEngine;

public class CoinController : MonoBehaviour
{
    /// <summary>
    /// The coin's cell; the player takes the coin by walking onto it.
    /// </summary>
    public int CurrentX;
    public int CurrentY;
}
