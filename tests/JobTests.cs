/*
 * Checks the game end to end by driving it with text commands through Game and asserting on
 * printed output, on objects found by name, and on GameController's level data. Each test starts
 * with Game.NewGame at a room index, so the shown room number is the index plus one: NewGame(4)
 * shows "Room: 05 / 08". The tests share static game state, so they run one after another.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Player health as kept in the level data; the HUD check formats it with three digits, so 60
    /// prints as 060.
    /// </summary>
    static int Health { get { return GameController.LevelData.PlayerHealth; } }

    /// <summary>
    /// True when any drawn texture's corner pixel has red exactly r and alpha at least a, which
    /// picks out a full-screen overlay by colour and opacity.
    /// </summary>
    static bool Drawn(float r, float a)
    {
        return Engine.DrawnTextures.OfType<Texture2D>().Any(t => t.GetPixel(0, 0).r == r && t.GetPixel(0, 0).a >= a);
    }

    /// <summary>
    /// Moves the player onto the portal trigger, then waits 1.5 seconds so the next room can load,
    /// and returns what was printed meanwhile.
    /// </summary>
    static string EnterPortal()
    {
        Game.Player.transform.position = Object.FindObjectOfType<PortalTrigger>().transform.position;
        return Game.Run("wait 1.5");
    }

    [Fact]
    public void TitleMenu_StopsTimeUntilAKey_AndLaterLoadsSkipIt()
    {
        // Without a key press the title stays up and Time.time must not move during a one-second
        // wait.
        var output = Game.NewGame(0, pressKey: false);
        Assert.Contains("PORTAL HOTEL", output);
        Assert.Contains("A game by Jordan Avery, for LD37 jam", output);
        var time = Time.time;
        Game.Run("wait 1");
        Assert.Equal(time, Time.time);

        // After a key the menu is gone, and entering the portal loads room 2 without showing the
        // title again.
        output = Game.Run("key", "wait 0.5");
        Assert.True(Time.time > time);
        Assert.DoesNotContain("PORTAL HOTEL", output);
        output = EnterPortal();
        Assert.Contains("Room: 02 / 08", output);
        Assert.DoesNotContain("PORTAL HOTEL", output);
    }

    [Fact]
    public void Hud_ShowsHealthAndRoom_ExitOnceTheLastEnemyDies_AndMessagesFor3Seconds()
    {
        var output = Game.NewGame(4);
        Assert.Contains("KILL | Room: 05 / 08", output);

        // 200 damage kills the room's only enemy, which should play the all-killed sound and
        // switch the HUD goal from KILL to EXIT THE ROOM.
        Game.Named("HitterEnemy")[0].GetComponent<Health>().Damage(200, Vector3.zero);
        output = Game.Run("wait 0.5");
        Assert.Contains("sound: KilledAllSound", output);
        Assert.Contains("screen: Health: " + Health.ToString("000") + " | EXIT THE ROOM | Room: 05 / 08", output);

        // The message is appended to the HUD line; it must still show at 2.9 seconds and be gone
        // by 3.1.
        Game.Player.GetComponent<Hud>().ShowMessage("HELLO");
        Assert.EndsWith("| HELLO\n", Game.Run("wait 2.9"));
        Assert.EndsWith("Room: 05 / 08\n", Game.Run("wait 0.2"));
    }

    [Fact]
    public void Room_IsBuiltFromItsLevelData()
    {
        Game.NewGame(3);
        var floor = Game.Named("Floor")[0].GetComponent<BoxCollider>().size;
        // The floor collider is 2 larger than the room in each direction. With a length of 34, the
        // player starts at z -16 and the portal sits at z 16, each 1 inside its wall.
        float width = floor.x - 2f, length = floor.z - 2f, area = width * length;
        Assert.InRange(width, 30f, 40f);
        Assert.InRange(length, 30f, 40f);
        Assert.Equal(4, Game.Named("Wall").Length);
        Assert.Equal(-length / 2 + 1f, Game.Player.transform.position.z, 3);
        Assert.Equal(length / 2 - 1f, Object.FindObjectOfType<PortalTrigger>().transform.position.z, 3);

        // Counts are the area times a density divided by an obstacle's footprint, rounded. For a
        // 32 by 32 room (area 1024) that gives 13 cylinders, 819 prisms, 41 fireballers and 205
        // traps.
        Assert.Equal(Mathf.RoundToInt(area * 0.1f / 8f), Game.Named("Cylinder").Length);
        Assert.Equal(Mathf.RoundToInt(area * 0.4f / 0.5f), Game.Named("Prism").Length);
        Assert.Equal(Mathf.RoundToInt(area * 0.04f), Game.Named("Fireballer").Length);
        Assert.Equal(Mathf.RoundToInt(area * 0.2f), Game.Named("Trap").Length);
        var cylinder = Game.Named("Cylinder")[0].GetComponent<BoxCollider>().size;
        Assert.Equal(2f, cylinder.x);
        Assert.InRange(cylinder.y, 2f, 3f);
        Assert.Equal(4f, cylinder.z);
        // Fireballers stand on the floor and reach exactly the wall height.
        var fireballer = Game.Named("Fireballer")[0].GetComponent<Collider>().bounds;
        Assert.Equal(0f, fireballer.min.y, 3);
        Assert.Equal(Game.Named("Wall")[0].GetComponent<BoxCollider>().size.y, fireballer.max.y, 3);

        Game.NewGame(5);
        Assert.Equal(3, Game.Named("HitterEnemy").Length);
        Assert.Single(Game.Named("KnifePickup"));
    }

    [Fact]
    public void Portal_AfterRoom4_SavesTheCheckpointAndLeadsOn()
    {
        Game.NewGame(3);
        // Leaving room index 3 stores index 4 as the checkpoint, so a later restart begins in room
        // 5.
        var output = EnterPortal();
        Assert.Contains("GAME SAVED", output);
        Assert.Contains("Room: 05 / 08", output);
        Assert.Equal(4, GameController.StartLevelIndex);
    }

    [Fact]
    public void Portal_RefusesWhileEnemiesAreLeft()
    {
        Game.NewGame(4);
        // With the enemy still alive, the portal only shows a message: no scene loads and the
        // level index stays 4.
        var output = Game.Run("go Portal", "wait 1.5");
        Assert.Contains("YOU HAVE TO KILL EVERYBODY FIRST", output);
        Assert.DoesNotContain("scene:", output);
        Assert.Equal(4, GameController.LevelData.LevelIndex);
    }

    [Fact]
    public void Portal_Adds40HealthOnlyBelow100()
    {
        Game.NewGame(0);
        // Health at 100 stays 100 through a portal. After a drop to 60, the next portal adds 40,
        // which brings it back to 100.
        Assert.Contains("Health: 100 | EXIT THE ROOM | Room: 02 / 08", EnterPortal());
        Game.Player.GetComponent<Health>().Damage(40, Vector3.zero);
        Assert.Contains("Health: 100 | EXIT THE ROOM | Room: 03 / 08", EnterPortal());
    }

    [Fact]
    public void EndScene_AfterRoom8_HasDancers_AndAKeyGoesBackToTheMenuAtRoom1()
    {
        Game.NewGame(7);
        // Killing every HitterEnemy in the last room lets the portal load the end scene.
        foreach (var enemy in Game.Named("HitterEnemy"))
            enemy.GetComponent<Health>().Damage(200, Vector3.zero);
        Game.Run("wait 0.3");
        Assert.Contains("scene: EndgameScene", EnterPortal());

        // The end scene holds three HitterEnemy objects in dance mode with their animation sped up
        // to 1.7.
        var dancers = Object.FindObjectsOfType<HitterEnemy>();
        Assert.Equal(3, dancers.Length);
        Assert.All(dancers, d => Assert.True(d.DanceMode && d.GetComponentInChildren<Animation>()["HitterAnimation"].normalizedSpeed == 1.7f));

        var output = Game.Run("key", "wait 1.5");
        Assert.Contains("scene: GameScene", output);
        Assert.Contains("PORTAL HOTEL", output);
        Assert.Contains("Room: 01 / 08", output);
    }

    [Fact]
    public void Player_DamageFlashesAndLowersHealth_DeathRunsTheDeadCameraThenRestartsAtTheCheckpoint()
    {
        Game.NewGame(4);
        var health = Game.Player.GetComponent<Health>();
        // A 40-point hit plays the damage sound, shows 060 and draws an overlay with red at 1.
        health.Damage(40, Vector3.zero);
        var output = Game.Run("wait 0.1");
        Assert.Contains("sound: PlayerDamageSound", output);
        Assert.Contains("Health: 060", output);
        Assert.True(Drawn(1f, 0.1f));

        var start = Game.Player.transform.position;
        // The killing hit comes from 5 units along x. After death the camera must sit low and face
        // that point, and a horizontal dot product above 0.5 means within roughly 60 degrees.
        var killer = start + new Vector3(5f, 0f, 0f);
        health.Damage(60, killer);
        output = Game.Run("wait 1");
        Assert.Contains("sound: PlayerDeathSound", output);
        var camera = Object.FindObjectOfType<DeadCamera>().transform;
        Assert.True(camera.position.y < start.y + 1f);
        var toKiller = (killer - camera.position).normalized;
        Assert.True(camera.forward.x * toKiller.x + camera.forward.z * toKiller.z > 0.5f);
        Assert.True(Drawn(0.5f, 0.2f));

        // About five seconds after death the game reloads at the checkpoint, room 5, with full
        // health.
        output = Game.Run("wait 4");
        Assert.Contains("scene: GameScene", output);
        Assert.Contains("Health: 100 | KILL | Room: 05 / 08", output);
    }

    [Fact]
    public void StunRod_IsCollectedByWalkingIntoIt_AndZapsWhatIsInFront()
    {
        Game.NewGame(4);
        // The enemy is moved far away before the pickup is placed 3 units ahead of the player.
        Game.Named("HitterEnemy")[0].transform.position = new Vector3(0f, 1f, 100f);
        Game.PutInFront(Game.Named("KnifePickup")[0], 3f);
        var output = Game.Run("go KnifePickup", "wait 0.1");
        Assert.Contains("sound: PickupSound", output);
        Assert.Contains("STUN ROD COLLECTED", output);

        // With the rod collected, firing at an enemy 2 units ahead kills it.
        Game.PutInFront(Game.Named("HitterEnemy")[0], 2f);
        Assert.Contains("sound: DeathSound", Game.Run("fire"));
    }

    [Fact]
    public void StunRod_Reaches3Metres_OnceEvery0_3Seconds()
    {
        Game.NewGame(4);
        // The rod is given by setting the level data's weapon prefab path, with no pickup.
        GameController.LevelData.PlayerWeaponPrefabPath = "Prefabs/KnifeWeapon";
        var enemy = Game.Named("HitterEnemy")[0];
        var health = enemy.GetComponent<Health>();
        // At 3.6 units the swing misses but still starts the cooldown. A fire 0.1 seconds later is
        // refused, and one 0.3 seconds after the first swing kills.
        Game.PutInFront(enemy, 3.6f);
        Game.Run("fire", "wait 0.1");
        Assert.Equal(100, health.Value);
        Game.PutInFront(enemy, 2f);
        Game.Run("fire");
        Assert.Equal(100, health.Value);
        Game.Run("wait 0.2", "fire");
        Assert.True(health.Value <= 0);
    }

    [Fact]
    public void HitterEnemy_ChasesAndHits40OnceASecond_ThenExplodesAndIsRemoved10SecondsLater()
    {
        Game.NewGame(4);
        var enemy = Game.Named("HitterEnemy")[0];
        // An enemy 2 units ahead hits for 40 within half a second, not again by one second, and
        // again by 1.5: health goes 100, 60, 60, 20.
        Game.PutInFront(enemy, 2f);
        Game.Run("wait 0.5");
        Assert.Equal(60, Health);
        Game.Run("wait 0.5");
        Assert.Equal(60, Health);
        Game.Run("wait 0.5");
        Assert.Equal(20, Health);

        // Death plays a sound, hides the body and spawns four Triangle pieces. The pieces go
        // within 9.6 seconds, while the enemy object is removed between 9.6 and 10.1 seconds.
        enemy.GetComponent<Health>().Damage(200, Vector3.zero);
        Assert.Contains("sound: DeathSound", Game.Run("wait 0.1"));
        Assert.False(enemy.GetComponentInChildren<Renderer>().enabled);
        Assert.Equal(4, Game.Named("Triangle").Length);
        Game.Run("wait 9.5");
        Assert.Empty(Game.Named("Triangle"));
        Assert.Single(Game.Named("HitterEnemy"));
        Game.Run("wait 0.5");
        Assert.Empty(Game.Named("HitterEnemy"));
    }

    [Fact]
    public void Fireballer_ShootsFourWays_HurtsWhatItHits_AndFireballsEndAtTheirRange()
    {
        Game.NewGame(0);
        var fireballer = Object.Instantiate(ResourcesService.Load<GameObject>("Prefabs/Fireballer"));
        Game.Player.transform.position = new Vector3(100f, 50f, 100f);
        Game.PutInFront(fireballer, 3f);
        // Polls in 0.033-second steps, about 2.5 seconds in all, until the first fireball lands.
        for (int i = 0; i < 75 && Health == 100; i++)
            Game.Run("wait 0.033");
        Assert.Equal(60, Health);
        Game.Run("wait 0.1");
        // One of the four fireballs has hit the player, so three remain, heading along +z, +x and
        // -x from the fireballer.
        var offsets = Game.Named("FireballProjectile").Select(f => (f.transform.position - fireballer.transform.position).normalized).ToList();
        Assert.Equal(3, offsets.Count);
        Assert.Contains(offsets, o => o.z > 0.9f);
        Assert.Contains(offsets, o => o.x > 0.9f);
        Assert.Contains(offsets, o => o.x < -0.9f);

        var fireball = Object.Instantiate(ResourcesService.Load<GameObject>("Prefabs/FireballProjectile"));
        fireball.transform.position = new Vector3(0f, 10f, 0f);
        // At speed 10 with a range of 5, the fireball should last 0.5 seconds: present at 0.45,
        // destroyed by 0.55.
        fireball.GetComponent<WeaponProjectile>().Shoot(Vector3.up, 10f, 5f, 40, "Fireballer");
        Game.Run("wait 0.45");
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(fireball != null);
        Game.Run("wait 0.1");
        Assert.True(fireball == null);
    }

    [Fact]
    public void SceneTransition_CoversRunsTheLoadHoldsAndUncovers_WhileTheMenuWaits()
    {
        Game.NewGame(0);
        // Restarting from a running game loads the scene between 0.4 and 0.6 seconds into the
        // cover. The screen then holds opaque black with time running, and fades out with time
        // stopped while the menu waits.
        GameController.RestartWithMenu();
        var transition = SceneTransition.Instance;
        Assert.DoesNotContain("scene:", Game.Run("wait 0.4"));
        Assert.Contains("scene: GameScene", Game.Run("wait 0.2"));
        Game.Run("wait 0.3");
        Assert.Equal(SceneTransition.FLASHSTATE.HOLD, transition.state);
        Assert.True(Drawn(0f, 1f));
        Assert.Equal(1f, Time.timeScale);
        Game.Run("wait 0.4");
        Assert.Equal(SceneTransition.FLASHSTATE.FADEOUT, transition.state);
        Assert.Equal(0f, Time.timeScale);
        Game.Run("wait 0.5");
        Assert.Equal(SceneTransition.FLASHSTATE.NONE, transition.state);
    }

    [Fact]
    public void Music_IsStartedOnceAndKeptAcrossLoads()
    {
        // A portal reload must not restart the music; the same Music instance survives, and only
        // one Music object exists.
        Game.NewGame(0);
        var music = Music.Instance;
        var output = EnterPortal();
        Assert.Contains("scene: GameScene", output);
        Assert.DoesNotContain("sound: Music", output);
        Assert.True(music != null && Music.Instance == music);
        Assert.Single(Game.Named("Music"));
    }

    [Fact]
    public void ScreenSizeChange_ResetsGuiCoordsAndTheMenusStyles()
    {
        Game.NewGame(0, pressKey: false);
        // At 1280 by 720 a 1000-wide GUI rect maps to 1000 pixels. At 800 by 600 it maps to
        // 781.25, a scale of 800/1024.
        Assert.Equal(1000f, GuiCoords.ToScreen(new Rect(0, 0, 1000, 700)).width, 3);
        Game.Run("screen 800 600", "wait 0.1");
        Assert.Contains("PORTAL HOTEL", Engine.ScreenText);
        Assert.Equal(781.25f, GuiCoords.ToScreen(new Rect(0, 0, 1000, 700)).width, 3);
        // The menu's title style is private, so reflection reads it.
        var style = (GUIStyle)typeof(MainMenu).GetField("gameTitleLabelStyle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<MainMenu>());
        Assert.Equal(102, style.fontSize);
    }
}
