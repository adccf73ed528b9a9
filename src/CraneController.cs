using UnityEngine;
using System.Collections;

public class CraneController : MonoBehaviour
{
    /// <summary>
    /// Called by a cannon: flies in from its side (type 0 from the left, mirrored; 1 from the
    /// right) to above the target, lifts it and flies back off the board. An enemy is taken off
    /// the board and the player's turn goes on; the player, taken, dies.
    /// </summary>
    public int type;
    public float moveSpeed;
    public GameObject Game;
    public GameObject Player;

    public void DoIt(Vector3 target, GameObject enemy)
    {
        StartCoroutine(Lift(target, enemy, false));
    }

    public void DoItWithPlayer(Vector3 target, GameObject player)
    {
        StartCoroutine(Lift(target, player, true));
    }

    IEnumerator Lift(Vector3 target, GameObject load, bool isPlayer)
    {
        Game = GameObject.Find("MyGameManager");
        Player = GameObject.Find("Player");
        Vector3 start = transform.position;
        GetComponent<Animator>().SetTrigger("fly");
        yield return StartCoroutine(Fly(start, target));
        GetComponent<Animator>().SetTrigger("catch");
        if (isPlayer)
        {
            Player.GetComponent<PlayerController>().PlayerDead();
            yield return StartCoroutine(Fly(target, start));
        }
        else
        {
            MyGameManager game = Game.GetComponent<MyGameManager>();
            EnemyAStar enemy = load.GetComponent<EnemyAStar>();
            game.listEnemy.Remove(load);
            game.removeWall(enemy.currentGridPosition.x, enemy.currentGridPosition.y);
            game.removeWallEnemy(enemy.currentGridPosition.x, enemy.currentGridPosition.y);
            load.transform.parent = transform;
            yield return StartCoroutine(Fly(target, start));
            Destroy(load);
            Player.GetComponent<PlayerController>().isNeedWaitThrow = false;
        }
        Destroy(gameObject);
    }

    IEnumerator Fly(Vector3 from, Vector3 to)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * moveSpeed / Vector3.Distance(from, to);
            transform.position = Vector3.Lerp(from, to, t);
            yield return null;
        }
    }
}
