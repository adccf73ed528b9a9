/// <summary>
/// One cell of MyGameManager.grid: what stands on it, as LoadMap marks it. IsWall closes the cell
/// to walkers; the other flags say which object made it so, or what lies there to be taken.
/// </summary>
public class MyPathNode
{
    public int X;
    public int Y;
    public bool IsWall;
    public bool IsEnemy;
    public bool IsE1;
    public bool IsE2;
    public bool IsE3;
    public bool IsE4;
    public bool IsP1;
    public bool IsBlock2;
    public bool IsC0;
    public bool IsC1;
    public bool IsC15;
    /// <summary>
    /// The runaway on an IsC15 cell: 1 a c151, 2 a c152.
    /// </summary>
    public int c15Id;
    public bool ISW2Tower;
    public bool IsW2Boss;
    public bool IsCoin;
    public bool IsK1;
    public bool IsK2;
    public int enemyType;
    public int enemyIndex;

    /// <summary>
    /// An enemy's path may cross this cell: neither a wall, a block2 nor another enemy.
    /// </summary>
    public bool IsWalkable()
    {
        return !IsWall && !IsBlock2 && !IsEnemy;
    }
}
