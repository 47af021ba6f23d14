/// <summary>
/// Selects how an obstacle is placed: a random-sized collider block, a prefab scaled to room
/// height, or a plain prefab.
/// </summary>
public enum ObstacleKind
{
    Geometry,
    WallToWall,
    Prefab
}
