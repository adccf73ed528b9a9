using UnityEngine;

public class CXController : MonoBehaviour
{
    /// <summary>
    /// 1 for a c1 pillar, whose breaking frees Enemy131; 0 for a c0 pillar that guards boss 14.
    /// The player and the supports read these fields to find and break it.
    /// </summary>
    public int id;
    public int CurrentX;
    public int CurrentY;
}
