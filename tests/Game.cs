/*
 * Drives the game from tests by turning text commands into engine steps through Program.Execute
 * and returning everything they print. NewGame restarts at the title menu with a chosen start
 * room. The lookup helpers find the player by tag, and other objects by exact name across every
 * live transform.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public static class Game
{
    static bool launched;

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands)
            Program.Execute(command, output);
        return output.ToString();
    }

    public static string NewGame(int startLevelIndex, bool pressKey = true)
    {
        // Launch runs only on the first call; later calls reuse the running program and just
        // restart at the menu.
        if (!launched)
            Program.Launch();
        launched = true;
        Screen.SetResolution(1280, 720, false);
        GameController.RestartWithMenu();
        GameController.StartLevelIndex = startLevelIndex;
        return Run("wait 1.5") + (pressKey ? Run("key", "wait 0.5") : "");
    }

    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

    public static GameObject[] Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == name).ToArray();
    }

    public static void PutInFront(GameObject target, float distance)
    {
        target.transform.position = Player.transform.position + Player.transform.forward * distance;
    }
}
