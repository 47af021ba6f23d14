/*
 * Keeps the game's level progression in static state. LevelData holds the current level index, the
 * player health carried between levels, the room size range and the obstacle and enemy tables, and
 * FillLevelData writes those tables for a given index. RestartGame, NextLevel and LoadEndGame each
 * cover the screen through SceneTransition. Inside that callback they replace or advance LevelData
 * before loading a scene. StartLevelIndex works as a checkpoint: every new LevelData starts from
 * it, NextLevel raises it past index 3, and RestartWithMenu sets it back to 0.
 */
using Sabresaurus.SabreCSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelData
{
    /// <summary>
    /// NextLevel treats index LevelCount-1, which is 7, as the last level and loads the end game
    /// instead of advancing.
    /// </summary>
    public const int LevelCount = 8;
    /// <summary>
    /// This is read when the object is built, so a restart after a checkpoint begins at the saved
    /// index instead of 0.
    /// </summary>
    public int LevelIndex = GameController.StartLevelIndex;
    /// <summary>
    /// Carried across levels by NextLevel, which adds 40 when it is below 100.
    /// </summary>
    public int PlayerHealth = 100;

    /// <summary>
    /// FillLevelData replaces all three tables wholesale for the level index, and a fresh LevelData
    /// keeps them null until it is filled.
    /// </summary>
    public SizeRangeData RoomSizeRange;
    public ObstacleTypeData[] Obstacles;
    public EnemyTypeData[] Enemies;

    private string playerWeaponPrefabPath;
    /// <summary>
    /// Assigning a new path calls UpdateWeapon on the Player component of the Player-tagged object.
    /// Assigning the same value returns early, and with no player present only the field changes.
    /// </summary>
    public string PlayerWeaponPrefabPath {
        get { return playerWeaponPrefabPath; }
        set {
            if (playerWeaponPrefabPath == value)
                return;

            playerWeaponPrefabPath = value;

            var player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
                player.GetComponent<Player>().UpdateWeapon();
        }
    }
}

/// <summary>
/// Holds size ranges as Vector2 pairs; for example, level index 0 rooms use MinSize (5,5), MaxSize
/// (10,10) and HeightRange (4,6).
/// </summary>
public class SizeRangeData
{
    public Vector2 MinSize;
    public Vector2 MaxSize;
    public Vector2 HeightRange;
}

/// <summary>
/// Describes one obstacle type, and any field an entry leaves unset keeps its default. Geometry
/// entries keep a null PrefabPath and a zero FixedSize, and entries given a Density keep FixedCount
/// 0. The pickup entries set FixedCount 1 and leave Density at 0.
/// </summary>
public class ObstacleTypeData
{
    public ObstacleKind Kind;
    public PrimitiveBrushType GeometryKind;
    public string PrefabPath;
    public Vector2 FixedSize;
    public SizeRangeData SizeRange;
    public float Density;
    public int FixedCount;
}

/// <summary>
/// Every table below sets only FixedCount and PrefabPath, so Density stays 0.
/// </summary>
public class EnemyTypeData
{
    public string PrefabPath;
    public float Density;
    public int FixedCount;
}

public static class GameController 
{
    /// <summary>
    /// RestartGame and LoadEndGame replace this object, while NextLevel changes it in place.
    /// </summary>
    public static LevelData LevelData;
    /// <summary>
    /// RestartWithMenu writes false here, and nothing in this class writes true.
    /// </summary>
    public static bool DontShowMenuOnStart = false;
    /// <summary>
    /// NextLevel sets this to true when it reaches the checkpoint and clears it at the end of its
    /// transition callback.
    /// </summary>
    public static bool ShowSavedText = false;
    /// <summary>
    /// The LevelData field initializer reads this. Static field initializers run before the static
    /// constructor body, so it is already 0 when the first LevelData is built.
    /// </summary>
    public static int StartLevelIndex = 0;

    /// <summary>
    /// Builds and fills the first LevelData the first time GameController is used.
    /// </summary>
    static GameController()
    {
        LevelData = new LevelData();
        FillLevelData(LevelData);
    }

    /// <summary>
    /// Clearing the checkpoint before restarting makes the new LevelData start at index 0.
    /// </summary>
    public static void RestartWithMenu()
    {
        DontShowMenuOnStart = false;
        StartLevelIndex = 0;
        RestartGame();
    }

    /// <summary>
    /// The new LevelData is built inside the callback, after the screen is covered, so it uses
    /// StartLevelIndex as it stands then. For example, with StartLevelIndex 4 the restart fills its
    /// tables through Fill2_1.
    /// </summary>
    public static void RestartGame()
    {
        SceneTransition.Instance.CoverScreen(() =>
        {
            LevelData = new LevelData();
            FillLevelData(LevelData);
            SceneManager.LoadScene("GameScene");
        });
    }

    public static void LoadEndGame()
    {
        SceneTransition.Instance.CoverScreen(() =>
        {
            // The new LevelData takes its index from StartLevelIndex and is left unfilled, so its
            // tables stay null.
            LevelData = new LevelData();
            SceneManager.LoadScene("EndgameScene");
        });
    }

    public static void NextLevel()
    {
        // Index 7 is the last level, so finishing it loads the end game and skips the checkpoint
        // and advance steps.
        if (LevelData.LevelIndex == LevelData.LevelCount-1)
        {
            LoadEndGame();
            return;
        }

        // At index 3, (3+1)%4 is 0, so StartLevelIndex becomes 4 and later restarts begin there.
        // Index 7 never reaches this check because of the branch above.
        if (LevelData.LevelIndex > 0 && (LevelData.LevelIndex + 1) % 4 == 0)
        {
            ShowSavedText = true;
            StartLevelIndex = LevelData.LevelIndex + 1;
        }

        // The index and tables only change once the screen is covered.
        SceneTransition.Instance.CoverScreen(() =>
        {

            LevelData.LevelIndex += 1;
            FillLevelData(LevelData);

            // Heals only when health is below 100, so 80 becomes 120 while 100 stays 100.
            if (LevelData.PlayerHealth < 100)
                LevelData.PlayerHealth += 40;

            // Reloads the current scene by its build index instead of by name.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            ShowSavedText = false;
        });
    }

    private static void FillLevelData(LevelData levelData)
    {
        // Picks the table-filling method for the level index. An index with no case leaves the
        // tables that are already there unchanged.
        switch (levelData.LevelIndex)
        {
            case 0:
                Fill1_1(levelData);
                break;
            case 1:
                Fill1_2(levelData);
                break;
            case 2:
                Fill1_3(levelData);
                break;
            case 3:
                Fill1_4(levelData);
                break;
            case 4:
                Fill2_1(levelData);
                break;
            case 5:
                Fill2_2(levelData);
                break;
            case 6:
                Fill2_3(levelData);
                break;
            case 7:
                Fill2_4(levelData);
                break;
            case 8:
                Fill3_1(levelData);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Index 0 uses rooms 5 to 10 wide and 4 to 6 high, with empty enemy and obstacle tables.
    /// </summary>
    private static void Fill1_1(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(5f, 5f),
            MaxSize = new Vector2(10f, 10f),
            HeightRange = new Vector2(4f, 6f)
        };

        levelData.Enemies = new EnemyTypeData[0];

        levelData.Obstacles = new ObstacleTypeData[0];
    }

    /// <summary>
    /// Index 1 uses rooms 10 to 20 wide and no enemies. Its obstacles are only geometry: cubes at
    /// density 0.2 and thin prisms at 0.4.
    /// </summary>
    private static void Fill1_2(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(10f, 10f),
            MaxSize = new Vector2(20f, 20f),
            HeightRange = new Vector2(5f, 8f)
        };

        levelData.Enemies = new EnemyTypeData[0];

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                // MinSize and MaxSize are equal here, so of the three ranges only HeightRange (2
                // to 3) spans distinct values.
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cube,
                Density = 0.2f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 4f),
                MaxSize = new Vector2(2f, 4f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Prism,
                Density = 0.4f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.5f, 1f),
                MaxSize = new Vector2(0.5f, 1f),
                HeightRange = new Vector2(3f, 5f)
                }
            }
        };
    }

    /// <summary>
    /// Index 2 uses rooms 15 to 20 wide and adds the first WallToWall entry. That entry carries the
    /// Fireballer prefab path and a 1 by 1 FixedSize instead of a SizeRange.
    /// </summary>
    private static void Fill1_3(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(15f, 15f),
            MaxSize = new Vector2(20f, 20f),
            HeightRange = new Vector2(6f, 8f)
        };

        levelData.Enemies = new EnemyTypeData[0];

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Prism,
                Density = 0.2f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 4f),
                MaxSize = new Vector2(2f, 4f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.WallToWall,
                Density = 0.05f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Fireballer"
            }
        };
    }

    /// <summary>
    /// Index 3 is the level that sets the checkpoint. It uses rooms 30 to 40 wide with cylinders,
    /// thin prisms, Fireballers at density 0.04 and Trap prefabs at 0.2.
    /// </summary>
    private static void Fill1_4(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(30f, 30f),
            MaxSize = new Vector2(40f, 40f),
            HeightRange = new Vector2(6f, 8f)
        };

        levelData.Enemies = new EnemyTypeData[0];

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cylinder,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 4f),
                MaxSize = new Vector2(2f, 4f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Prism,
                Density = 0.4f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.5f, 1f),
                MaxSize = new Vector2(0.5f, 1f),
                HeightRange = new Vector2(3f, 5f)
                }
            }
            ,
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.WallToWall,
                Density = 0.04f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Fireballer"
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                Density = 0.2f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Trap"
            }
        };
    }

    /// <summary>
    /// Index 4 is where a checkpoint restart begins. It uses rooms 20 to 30 wide and 10 to 15 high,
    /// adds the first enemy (one HitterEnemy by FixedCount) and one KnifePickup.
    /// </summary>
    private static void Fill2_1(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(20f, 20f),
            MaxSize = new Vector2(30f, 30f),
            HeightRange = new Vector2(10f, 15f)
        };

        levelData.Enemies = new EnemyTypeData[]
        {
            new EnemyTypeData()
            {
                FixedCount = 1,
                PrefabPath = "Prefabs/HitterEnemy"
            }
        };

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cube,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 3f),
                MaxSize = new Vector2(2f, 3f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cylinder,
                Density = 0.4f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.5f, 1f),
                MaxSize = new Vector2(0.5f, 1f),
                HeightRange = new Vector2(3f, 5f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                FixedCount = 1,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/KnifePickup"
            }
        };
    }

    /// <summary>
    /// Index 5 uses rooms 30 to 40 wide, three HitterEnemy, cylinders, thin prisms and one
    /// KnifePickup.
    /// </summary>
    private static void Fill2_2(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(30f, 30f),
            MaxSize = new Vector2(40f, 40f),
            HeightRange = new Vector2(10f, 15f)
        };

        levelData.Enemies = new EnemyTypeData[]
        {
            new EnemyTypeData()
            {
                FixedCount = 3,
                PrefabPath = "Prefabs/HitterEnemy"
            }
        };

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cylinder,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 3f),
                MaxSize = new Vector2(2f, 3f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Prism,
                Density = 0.2f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.5f, 1f),
                MaxSize = new Vector2(0.5f, 1f),
                HeightRange = new Vector2(3f, 5f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                FixedCount = 1,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/KnifePickup"
            }
        };
    }

    /// <summary>
    /// Index 6 uses rooms 40 to 50 wide and five HitterEnemy. It adds large prisms whose MinSize
    /// (4,5) and MaxSize (5,6) differ, tall thin cubes, a KnifePickup and Fireballers at 0.01.
    /// </summary>
    private static void Fill2_3(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(40f, 40f),
            MaxSize = new Vector2(50f, 50f),
            HeightRange = new Vector2(10f, 15f)
        };

        levelData.Enemies = new EnemyTypeData[]
        {
            new EnemyTypeData()
            {
                FixedCount = 5,
                PrefabPath = "Prefabs/HitterEnemy"
            }
        };

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Prism,
                Density = 0.05f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(4f, 5f),
                MaxSize = new Vector2(5f, 6f),
                HeightRange = new Vector2(4f, 7f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cube,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.3f, 1f),
                MaxSize = new Vector2(0.3f, 1f),
                HeightRange = new Vector2(5f, 8f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                FixedCount = 1,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/KnifePickup"
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.WallToWall,
                Density = 0.01f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Fireballer"
            }
        };
    }

    /// <summary>
    /// Index 7 is the last level NextLevel advances to. It uses rooms 40 to 60 wide, five
    /// HitterEnemy, tall cubes and cylinders, a KnifePickup, Fireballers at 0.01 and Traps at 0.05.
    /// </summary>
    private static void Fill2_4(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(40f, 40f),
            MaxSize = new Vector2(60f, 60f),
            HeightRange = new Vector2(10f, 15f)
        };

        levelData.Enemies = new EnemyTypeData[]
        {
            new EnemyTypeData()
            {
                FixedCount = 5,
                PrefabPath = "Prefabs/HitterEnemy"
            }
        };

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cube,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 3f),
                MaxSize = new Vector2(2f, 3f),
                HeightRange = new Vector2(6f, 8f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                Density = 0.2f,
                GeometryKind = PrimitiveBrushType.Cylinder,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.3f, 1f),
                MaxSize = new Vector2(0.3f, 1f),
                HeightRange = new Vector2(8f, 10f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                FixedCount = 1,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/KnifePickup"
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.WallToWall,
                Density = 0.01f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Fireballer"
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                Density = 0.05f,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/Trap"
            }
        };
    }

    /// <summary>
    /// Index 8 uses rooms 20 to 30 wide, one ShooterEnemy, cubes, cylinders and one BlasterPickup.
    /// </summary>
    private static void Fill3_1(LevelData levelData)
    {
        levelData.RoomSizeRange = new SizeRangeData()
        {
            MinSize = new Vector2(20f, 20f),
            MaxSize = new Vector2(30f, 30f),
            HeightRange = new Vector2(10f, 15f)
        };

        levelData.Enemies = new EnemyTypeData[]
        {
            new EnemyTypeData()
            {
                FixedCount = 1,
                PrefabPath = "Prefabs/ShooterEnemy"
            }
        };

        levelData.Obstacles = new ObstacleTypeData[]
        {
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cube,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(2f, 3f),
                MaxSize = new Vector2(2f, 3f),
                HeightRange = new Vector2(2f, 3f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Geometry,
                GeometryKind = PrimitiveBrushType.Cylinder,
                Density = 0.1f,
                SizeRange = new SizeRangeData() {
                MinSize = new Vector2(0.5f, 1f),
                MaxSize = new Vector2(0.5f, 1f),
                HeightRange = new Vector2(3f, 5f)
                }
            },
            new ObstacleTypeData()
            {
                Kind = ObstacleKind.Prefab,
                FixedCount = 1,
                FixedSize = new Vector2(1f, 1f),
                PrefabPath = "Prefabs/BlasterPickup"
            }
        };
    }
}
