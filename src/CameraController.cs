using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Where the camera stands for the first map. Taken in Awake, because MyGameManager reads it
    /// before the first frame.
    /// </summary>
    public Vector3 startPos;

    void Awake()
    {
        startPos = transform.position;
    }
}
