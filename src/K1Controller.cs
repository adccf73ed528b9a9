/*
 * Holds a grid position in CurrentX and CurrentY; Start and Update are empty.
 */
using UnityEngine;

public class K1Controller : MonoBehaviour
{
    public int CurrentX;
    public int CurrentY;


    void Start()
    {

    }


    void Update()
    {

    }
}
