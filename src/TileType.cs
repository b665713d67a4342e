/// <summary>
/// What a grid cell holds; GridCell.SetCell makes WALL and ENEMY cells unwalkable.
/// </summary>
public enum TileType
{
    WALL,
    ENEMY,
    FLOOR
}
