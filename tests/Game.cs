// Drives the game through the stand-in player, as a person types commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static StringWriter Output;
    static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "PlayerInfoJson.json"); } }

    // A new data folder, holding savedJson when given; then the player boots.
    public static string Start(string savedJson = null, bool fullVersion = false)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        if (savedJson != null)
            File.WriteAllText(SaveFile, savedJson);
        return Restart(fullVersion);
    }

    // The full version is set by the test alone, between the boot and the first frame.
    public static string Restart(bool fullVersion = false)
    {
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Boot();
        DataPersistanceManager.Instance.imageAssets.isFullVersion = fullVersion;
        return Player.Command("wait 0");
    }

    public static string Run(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands)
            screen = Player.Command(command);
        return screen;
    }

    public static PlayerData Saved()
    {
        return JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile));
    }

    public static int Current { get { return Rule<int>("currentPlayer"); } }

    // Waits for the person's turn, then clicks the hidden card or another one.
    public static string Guess(bool hit)
    {
        for (int i = 0; LevelManager.instance.gameStatus != GameState.WaitingInput; i++)
        {
            Assert.True(i < 40, "no turn for a person: " + LevelManager.instance.gameStatus);
            Run("wait 0.25");
        }
        int hidden = Rule<int>("hiddenCard");
        return Run("click Card (" + (hit ? hidden : (hidden + 1) % 5) + ")");
    }

    static T Rule<T>(string name)
    {
        return (T)typeof(LevelManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LevelManager.instance);
    }
}
