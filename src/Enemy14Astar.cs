using UnityEngine;

/// <summary>
/// A boss of the listBoss kind: it walks and acts as EnemyAStar does whenever MyGameManager sets
/// isNeedMove on it after a player move.
/// </summary>
public class Enemy14Astar : EnemyAStar
{
}
