using UnityEngine;

public class E3Controller : MonoBehaviour
{
    /// <summary>
    /// The cannon's cell. A turn that ends on it calls the crane; its Animator plays "down".
    /// </summary>
    public int CurrentX;
    public int CurrentY;
}
