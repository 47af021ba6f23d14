/*
 * Drives the game without a display from text commands. Launch seeds the random generator,
 * registers the prefab resources and both scenes, and queues GameScene; Main then feeds each input
 * line to Execute until input ends. Commands run frames, press a button for one frame, walk the
 * player to a named object, or set the screen size. Frame runs one engine frame, prints and clears
 * the events it produced, and prints the on-screen text whenever it differs from the last print.
 * Prefabs and scenes are built in code from bare components, one-sample audio clips and a shared
 * placeholder mesh.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    private const string Usage = "usage: wait S | key | fire | go NAME | screen W H";

    private static readonly Font Font = new Font { name = "Font" };
    /// <summary>
    /// A tetrahedron, four vertices in four triangles, shared by every object that is given this
    /// mesh.
    /// </summary>
    private static readonly Mesh PlaceholderMesh = new Mesh
    {
        vertices = new[] { new Vector3(0f, 1f, 0f), new Vector3(-0.5f, -1f, -0.5f), new Vector3(0.5f, -1f, -0.5f), new Vector3(0f, -1f, 0.5f) },
        triangles = new[] { 0, 1, 2, 0, 2, 3, 0, 3, 1, 1, 3, 2 }
    };
    /// <summary>
    /// Made with Engine.Prefab but never registered as a resource; the knife prefab holds it by
    /// direct reference.
    /// </summary>
    private static readonly GameObject ZapperPrefab = Engine.Prefab("Zapper", () =>
    {
        var zapper = new GameObject("Zapper");
        zapper.AddComponent<LineRenderer>();
        return zapper;
    });
    /// <summary>
    /// Starts null, so the first Frame always prints the screen line; after that, only changes
    /// print.
    /// </summary>
    private static string lastScreen;

    public static void Main()
    {
        Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line, Console.Out);
    }

    public static void Launch()
    {
        Random.InitState(1);
        RegisterPrefabs();
        Engine.AddScene("GameScene", BuildGameScene);
        Engine.AddScene("EndgameScene", BuildEndgameScene);
        // Only queues the load; GameScene is built at the end of the first Frame.
        SceneManager.LoadScene("GameScene");
    }

    public static void Execute(string line, TextWriter output)
    {
        // Split on spaces with empty parts dropped; a line that fits no form exactly prints the
        // usage text.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        int width, height;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // Runs the nearest whole number of fixed 1/30 s frames, whatever the time scale: wait
            // 1 gives 30 frames, wait 0.01 gives none.
            for (int i = 0; i < Math.Round(seconds / Time.unscaledDeltaTime); i++)
                Frame(output);
        }
        else if (words.Length == 1 && (words[0] == "key" || words[0] == "fire"))
        {
            // The pressed button lasts one frame, since the engine clears pressed buttons after
            // each frame.
            Engine.Press(words[0] == "key" ? "Submit" : "Fire1");
            Frame(output);
        }
        else if (words.Length == 2 && words[0] == "go")
        {
            Go(words[1], output);
        }
        else if (words.Length == 3 && words[0] == "screen" && int.TryParse(words[1], out width) && int.TryParse(words[2], out height))
        {
            // No frame runs here; the new size is first seen on the next frame.
            Screen.SetResolution(width, height, false);
        }
        else
        {
            output.WriteLine(Usage);
        }
    }

    private static void Frame(TextWriter output)
    {
        Engine.Frame();
        foreach (var line in Engine.Events)
            output.WriteLine(line);
        Engine.Events.Clear();

        // Blank entries are left out before joining, so text that is only whitespace does not
        // count as a change.
        var screen = string.Join(" | ", Engine.ScreenText.Where(text => text.Trim() != ""));
        if (screen != lastScreen)
            output.WriteLine("screen: " + screen);
        lastScreen = screen;
    }

    private static void Go(string name, TextWriter output)
    {
        // With no player, as in EndgameScene, nothing happens.
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
            return;
        // The nearest object with that name and an enabled collider; if there is none, the walk
        // loop below never runs.
        var target = Object.FindObjectsOfType<Transform>()
            .Where(transform => transform.gameObject.name == name && Touchable(transform))
            .OrderBy(transform => Vector3.Distance(transform.position, player.transform.position))
            .FirstOrDefault();
        // At most 20 × 30 = 600 frames, twenty seconds at the fixed step, ending once the collider
        // bounds meet.
        for (int frame = 0; frame < 20 * 30 && player != null && target != null && !Touches(player, target); frame++)
        {
            var offset = target.position - player.transform.position;
            offset.y = 0f;
            if (offset.sqrMagnitude > 0f)
                player.transform.rotation = Quaternion.LookRotation(offset, Vector3.up);
            // The player moves 5 units per game second, so speed scales with timeScale and stops
            // when paused, and each step is capped at the remaining distance so it never
            // overshoots. At timeScale 1, each frame moves 5/30 ≈ 0.17.
            player.transform.position += offset.normalized * Mathf.Min(5f * Time.unscaledDeltaTime * Time.timeScale, offset.magnitude);
            Frame(output);
        }
    }

    private static bool Touchable(Transform target)
    {
        var collider = target.GetComponent<Collider>();
        return collider != null && collider.enabled;
    }

    private static bool Touches(GameObject player, Transform target)
    {
        // Checks overlap of the two axis-aligned bounds; the player needs a collider of its own.
        return Touchable(target) && player.GetComponent<Collider>().bounds.Intersects(target.GetComponent<Collider>().bounds);
    }

    private static AudioClip Clip(string name)
    {
        // A one-sample clip whose name is what shows up in sound events.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    private static void AddBox(GameObject gameObject, bool isTrigger, float size)
    {
        var collider = gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = isTrigger;
        collider.size = Vector3.one * size;
    }

    private static void Prefab(string path, Func<GameObject> build)
    {
        // The prefab takes the last path segment as its name, e.g. Prefabs/Trap gives Trap, and is
        // stored under the full path.
        Engine.AddResource(path, Engine.Prefab(path.Substring(path.LastIndexOf('/') + 1), build));
    }

    /// <summary>
    /// Registers seven prefabs under Prefabs/ paths, each built from just the components, tags,
    /// children and sounds set here.
    /// </summary>
    private static void RegisterPrefabs()
    {
        Prefab("Prefabs/HitterEnemy", () =>
        {
            var enemy = new GameObject("HitterEnemy") { tag = "Enemy" };
            enemy.AddComponent<CharacterController>();
            enemy.AddComponent<Health>();
            var hitter = enemy.AddComponent<HitterEnemy>();
            hitter.HitSound = Clip("HitSound");
            hitter.DeathSound = Clip("DeathSound");
            enemy.AddComponent<AIPath>();
            enemy.AddComponent<EnemyPlayerFinder>();
            var body = Child(enemy, "Body", Vector3.zero);
            body.AddComponent<Animation>().AddClip(new AnimationClip { name = "HitterAnimation" }, "HitterAnimation");
            body.AddComponent<MeshRenderer>();
            body.AddComponent<MeshFilter>().mesh = PlaceholderMesh;
            return enemy;
        });
        Prefab("Prefabs/Fireballer", () =>
        {
            var fireballer = new GameObject("Fireballer") { tag = "Fireballer" };
            AddBox(fireballer, false, 1f);
            fireballer.AddComponent<Fireballer>().ShootingPoint = Child(fireballer, "ShootingPoint", new Vector3(0f, -0.4f, 0f)).transform;
            return fireballer;
        });
        Prefab("Prefabs/FireballProjectile", () =>
        {
            var projectile = new GameObject("FireballProjectile");
            projectile.AddComponent<WeaponProjectile>();
            // A trigger box, so the engine sends OnTriggerEnter when the projectile meets another
            // collider.
            AddBox(projectile, true, 0.3f);
            return projectile;
        });
        Prefab("Prefabs/KnifePickup", () =>
        {
            var pickup = new GameObject("KnifePickup");
            pickup.AddComponent<KnifePickup>().PickupSound = Clip("PickupSound");
            AddBox(pickup, true, 1f);
            return pickup;
        });
        Prefab("Prefabs/KnifeWeapon", () =>
        {
            var weapon = new GameObject("KnifeWeapon");
            var knife = weapon.AddComponent<KnifeWeapon>();
            knife.HitSound = Clip("HitSound");
            knife.ZapperPrefab = ZapperPrefab;
            return weapon;
        });
        Prefab("Prefabs/DeadCamera", () =>
        {
            var camera = new GameObject("DeadCamera");
            camera.AddComponent<DeadCamera>().Sound = Clip("Sound");
            return camera;
        });
        Prefab("Prefabs/Trap", () =>
        {
            var trap = new GameObject("Trap");
            AddBox(trap, false, 1f);
            return trap;
        });
    }

    /// <summary>
    /// Builds the player with health, HUD and damage flash, a 2-unit trigger portal, the main menu
    /// and a RoomGenerator, which lays out the room when it starts.
    /// </summary>
    private static void BuildGameScene()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<Health>();
        var playerScript = player.AddComponent<Player>();
        playerScript.WeaponParentNode = Child(player, "WeaponParentNode", Vector3.zero).transform;
        playerScript.PlayerDamageSound = Clip("PlayerDamageSound");
        playerScript.PlayerDeathSound = Clip("PlayerDeathSound");
        var hud = player.AddComponent<Hud>();
        hud.Font = Font;
        hud.KilledAllSound = Clip("KilledAllSound");
        player.AddComponent<DamagedFlash>();

        var portal = new GameObject("Portal");
        portal.AddComponent<PortalTrigger>().Font = Font;
        AddBox(portal, true, 2f);
        portal.AddComponent<MeshRenderer>();

        new GameObject("MainMenu").AddComponent<MainMenu>().Font = Font;
        new GameObject("RoomGenerator").AddComponent<RoomGenerator>();

        if (Music.Instance == null)
        {
            var music = new GameObject("Music");
            var source = music.AddComponent<AudioSource>();
            source.clip = Clip("Music");
            source.loop = true;
            source.Play();
            music.AddComponent<Music>();
        }
    }

    private static void BuildEndgameScene()
    {
        // Three dancing enemies in a row at x −2, 0 and 2, 4 units along z.
        for (int i = 0; i < 3; i++)
        {
            // Loaded by path, so the prefabs must be registered first; Launch does that before any
            // scene loads.
            var enemy = Object.Instantiate(Resources.Load<GameObject>("Prefabs/HitterEnemy"));
            enemy.GetComponent<HitterEnemy>().DanceMode = true;
            enemy.transform.position = new Vector3(i * 2f - 2f, 1f, 4f);
        }
        new GameObject("EndgameController").AddComponent<EndgameController>();
    }
}
