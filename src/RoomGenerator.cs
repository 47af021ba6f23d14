/*
 * Builds a random box room on the scene's first frame from GameController.LevelData. It draws the
 * room size from the level's ranges, makes a floor and four walls as bare box colliders, and puts
 * the player near one end and the portal near the other. It then scatters obstacles and enemies.
 * Count and RandomFloorPoint both read the width and length that Start set, so every placement has
 * to come after those draws.
 */
using UnityEngine;

public class RoomGenerator : MonoBehaviour
{
    private const float StandHeight = 1f;
    /// <summary>
    /// A 2-unit strip at each end stays free of scattered items, which keeps them off the player
    /// and portal spots 1 unit from the end walls.
    /// </summary>
    private const float EndMargin = 2f;

    private float width;
    private float length;
    private float height;

    public void Start()
    {
        var levelData = GameController.LevelData;
        var roomSize = levelData.RoomSizeRange;
        width = Random.Range(roomSize.MinSize.x, roomSize.MaxSize.x);
        length = Random.Range(roomSize.MinSize.y, roomSize.MaxSize.y);
        height = Random.Range(roomSize.HeightRange.x, roomSize.HeightRange.y);

        // The floor's top is at y 0 and it reaches 1 past the room on every side, under the
        // 1-thick walls that sit just outside the width-by-length area.
        MakeBlock("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(width + 2f, 1f, length + 2f));
        MakeBlock("Wall", new Vector3(-width / 2 - 0.5f, height / 2, 0f), new Vector3(1f, height, length));
        MakeBlock("Wall", new Vector3(width / 2 + 0.5f, height / 2, 0f), new Vector3(1f, height, length));
        MakeBlock("Wall", new Vector3(0f, height / 2, -length / 2 - 0.5f), new Vector3(width, height, 1f));
        MakeBlock("Wall", new Vector3(0f, height / 2, length / 2 + 0.5f), new Vector3(width, height, 1f));

        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0f, StandHeight, -length / 2 + 1f);
        FindObjectOfType<PortalTrigger>().transform.position = new Vector3(0f, StandHeight, length / 2 - 1f);

        foreach (var obstacle in levelData.Obstacles)
            PlaceObstacles(obstacle);

        foreach (var enemy in levelData.Enemies)
        {
            // Enemies use a footprint of 1, so a density of 0.1 in a 10 by 20 room gives 20
            // enemies.
            for (int i = Count(enemy.FixedCount, enemy.Density, 1f); i > 0; i--)
                Spawn(enemy.PrefabPath).transform.position = RandomFloorPoint(1f, 1f, StandHeight);
        }
    }

    private void PlaceObstacles(ObstacleTypeData obstacle)
    {
        var sizeRange = obstacle.SizeRange;
        // The area of one obstacle, which turns density into a count; with a size range it is mean
        // width times mean length, e.g. 1–3 by 2–4 gives 2 × 3 = 6.
        var footprint = obstacle.FixedSize.x * obstacle.FixedSize.y;
        if (sizeRange != null)
            footprint = (sizeRange.MinSize.x + sizeRange.MaxSize.x) / 2 * (sizeRange.MinSize.y + sizeRange.MaxSize.y) / 2;

        for (int i = Count(obstacle.FixedCount, obstacle.Density, footprint); i > 0; i--)
        {
            switch (obstacle.Kind)
            {
                case ObstacleKind.Geometry:
                    var size = new Vector3(
                        Random.Range(sizeRange.MinSize.x, sizeRange.MaxSize.x),
                        Random.Range(sizeRange.HeightRange.x, sizeRange.HeightRange.y),
                        Random.Range(sizeRange.MinSize.y, sizeRange.MaxSize.y));
                    // Centred at half its height so the block rests on the floor.
                    MakeBlock(obstacle.GeometryKind.ToString(), RandomFloorPoint(size.x, size.z, size.y / 2), size);
                    break;
                case ObstacleKind.Prefab:
                    Spawn(obstacle.PrefabPath).transform.position = RandomFloorPoint(obstacle.FixedSize.x, obstacle.FixedSize.y, StandHeight);
                    break;
                case ObstacleKind.WallToWall:
                    var wallToWall = Spawn(obstacle.PrefabPath).transform;
                    wallToWall.position = RandomFloorPoint(obstacle.FixedSize.x, obstacle.FixedSize.y, height / 2);
                    wallToWall.localScale = new Vector3(obstacle.FixedSize.x, height, obstacle.FixedSize.y);
                    break;
            }
        }
    }

    private int Count(int fixedCount, float density, float footprint)
    {
        // A positive fixed count wins; otherwise it is the covered share of floor divided by one
        // item's area, e.g. 10 × 20 × 0.3 / 6 = 10.
        return fixedCount > 0 ? fixedCount : Mathf.RoundToInt(width * length * density / footprint);
    }

    private Vector3 RandomFloorPoint(float sizeX, float sizeZ, float y)
    {
        return new Vector3(
            Random.Range(-width / 2 + sizeX / 2, width / 2 - sizeX / 2),
            y,
            Random.Range(-length / 2 + EndMargin + sizeZ / 2, length / 2 - EndMargin - sizeZ / 2));
    }

    private GameObject Spawn(string prefabPath)
    {
        return Instantiate(ResourcesService.Load<GameObject>(prefabPath));
    }

    private void MakeBlock(string name, Vector3 position, Vector3 size)
    {
        var block = new GameObject(name);
        block.transform.position = position;
        block.AddComponent<BoxCollider>().size = size;
    }
}
