/*
 * Steps a runaway one cell per call to Move along a single axis (x, or y when id is 2) and keeps
 * MyGameManager's grid flags in step. The cell it leaves loses IsC15, and the cell it enters gains
 * IsC15 and its c15Id. Start finds the manager and the player by name, IsFree checks a cell
 * against the board and the player, and Walk animates the step.
 */
using UnityEngine;
using System.Collections;

public class C15Controller : MonoBehaviour
{
    /// <summary>
    /// A runaway the player must catch (c151 runs along its row, c152 along its column). It
    /// steps one cell on each player turn and turns back at the edge or at anything in its way.
    /// </summary>
    public int id;
    public int CurrentX;
    public int CurrentY;
    public float moveSpeed;
    public GameObject Game;
    public GameObject Player;
    private int direction = 1;

    void Start()
    {
        Game = GameObject.Find("MyGameManager");
        Player = GameObject.Find("Player");
    }

    public void Move()
    {
        MyGameManager game = Game.GetComponent<MyGameManager>();
        // Move makes two tries: the current direction, then the reverse. With gridWidth 7, at x 6
        // and direction 1, x 7 is out of range, so direction flips to -1 and it steps to 5.
        // Blocked both ways, it stays put and direction ends as it began.
        for (int i = 0; i < 2; i++)
        {
            int nextX = CurrentX + (id == 2 ? 0 : direction);
            int nextY = CurrentY + (id == 2 ? direction : 0);
            if (IsFree(game, nextX, nextY))
            {
                Vector3 from = transform.position;
                game.grid[CurrentX, CurrentY].IsC15 = false;
                game.grid[nextX, nextY].IsC15 = true;
                game.grid[nextX, nextY].c15Id = id;
                CurrentX = nextX;
                CurrentY = nextY;
                StartCoroutine(Walk(from, new Vector3((nextX + game.spacex) * game.m_TiLe, (nextY + game.space) * game.m_TiLe, 0)));
                return;
            }
            direction = -direction;
        }
    }

    bool IsFree(MyGameManager game, int x, int y)
    {
        // Bounds are checked first, so the grid is never indexed outside it.
        if (x < 0 || y < 0 || x >= game.gridWidth || y >= game.gridHeight)
            return false;
        PlayerController player = Player.GetComponent<PlayerController>();
        MyPathNode node = game.grid[x, y];
        return node.IsWalkable() && !node.IsC15 && !node.IsCoin && !node.IsK1 && !node.IsK2 && !node.IsP1
            && !(x == player.CurrentX && y == player.CurrentY);
    }

    IEnumerator Walk(Vector3 from, Vector3 to)
    {
        float t = 0;
        while (t < 1)
        {
            // With moveSpeed 4, gridSize 1 and a 1/60 s frame, t grows by 1/15 per frame, so a
            // step takes 15 frames. Lerp clamps t, so the last frame lands exactly on the target.
            t += Time.deltaTime * moveSpeed / Game.GetComponent<MyGameManager>().gridSize;
            transform.position = Vector3.Lerp(from, to, t);
            yield return null;
        }
    }
}
