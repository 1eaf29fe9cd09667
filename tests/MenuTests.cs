/*
 * These tests cover the main menu and what it writes to the save file: sound and music toggles,
 * deck choice, Back and escape confirmations, and multiplayer names. Each test starts from an
 * empty data folder, or from a given save JSON. Game.Restart reboots in the same folder to check
 * what was kept. The screen text shows icons, deck tints and input fields. Console lines in
 * Game.Output show the sounds, music, links and ads that were played or opened.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheSavedSettings()
    {
        string screen = Game.Start("{\"soundOn\":false,\"musicOn\":false,\"lastSelectedDeck\":1}");

        Assert.StartsWith("== main ==", screen);
        Assert.Contains("ManageSound: sound off", screen);
        Assert.Contains("ManageMusic: music off", screen);
        // With music saved off, booting never starts the music.
        Assert.DoesNotContain("music plays", Game.Output.ToString());
        // Start runs without the full version, so the saved deck 1 still deals the default back.
        Assert.Contains("Card (0): back default", Game.Run("click Play"));
    }

    [Fact]
    public void SoundAndMusicTogglesSwitchIconsPlayingAndSave()
    {
        Game.Start();
        Assert.Contains("music: music plays", Game.Output.ToString());

        Assert.Contains("ManageMusic: music off", Game.Run("click ManageMusic"));
        Assert.Contains("music: music stops", Game.Output.ToString());
        Assert.Contains("ManageSound: sound off", Game.Run("click ManageSound"));
        Assert.False(Game.Saved().musicOn);
        Assert.False(Game.Saved().soundOn);

        // Output is cleared so that only the lines from PlayEndless are checked; with sound off
        // none of them is a sound line.
        Game.Output.GetStringBuilder().Clear();
        Game.Run("click PlayEndless");
        Assert.DoesNotContain("sound:", Game.Output.ToString());

        // Restart reloads both switches as off. Clicking sound first turns it back on, so the
        // music click that follows plays a click sound.
        Game.Restart();
        Game.Run("click ManageSound", "click ManageMusic");
        Assert.Contains("sound: click", Game.Output.ToString());
        Assert.True(Game.Saved().soundOn && Game.Saved().musicOn);
    }

    [Fact]
    public void ZenerDeckIsLockedWithoutTheFullVersion()
    {
        Game.Start();
        Game.Run("click ZenerDeck");

        Assert.Contains("open: market://", Game.Output.ToString());
        Assert.Equal(0, Game.Saved().lastSelectedDeck);
        string screen = Game.Run("click DefaultDeck");
        Assert.Contains("ZenerDeck: ZenerDeck RGBA(0.50, 0.50, 0.50, 1.00)", screen);
        Assert.Contains("DefaultDeck: DefaultDeck RGBA(1.00, 1.00, 1.00, 1.00)", screen);
    }

    [Fact]
    public void FullVersionChoosesSavesAndDealsTheZenerDeck()
    {
        string screen = Game.Start(fullVersion: true);
        Assert.Contains("ZenerDeck: ZenerDeck RGBA(0.50, 0.50, 0.50, 1.00)", screen);
        Assert.Contains("DefaultDeck: DefaultDeck RGBA(1.00, 1.00, 1.00, 1.00)", screen);

        screen = Game.Run("click ZenerDeck");
        Assert.Contains("ZenerDeck: ZenerDeck RGBA(1.00, 1.00, 1.00, 1.00)", screen);
        Assert.Contains("DefaultDeck: DefaultDeck RGBA(0.50, 0.50, 0.50, 1.00)", screen);
        Assert.Equal(1, Game.Saved().lastSelectedDeck);

        Assert.Contains("Card (4): back Zener", Game.Run("click Play"));
        screen = Game.Guess(true);
        Assert.Matches("Card \\(\\d\\): (circle|cross|waves|square|star)", screen);

        // Escape and Yes lead back to the main menu, where choosing the default deck saves 0
        // again.
        Game.Run("escape", "click Yes", "click DefaultDeck");
        Assert.Equal(0, Game.Saved().lastSelectedDeck);
    }

    [Fact]
    public void BackAndEscapeAskBeforeLeaving()
    {
        Game.Start();
        Assert.StartsWith("== main ==", Game.Run("click PlayMulti", "click Back"));

        Assert.Contains("Message: \"Exit game ?\"", Game.Run("escape"));
        Assert.StartsWith("== main ==", Game.Run("click No"));
        // After No, the dialog is gone on the next frame.
        Assert.DoesNotContain("Message:", Game.Run("wait 0"));
        // The third argument runs when No is clicked, so it opens a second message, which Yes then
        // closes.
        YesNo.instance.CreateMessage("Sure ?", null, () => YesNo.instance.CreateMessage("Really ?", null, null));
        Assert.Contains("Message: \"Really ?\"", Game.Run("click No"));
        Game.Run("click Yes");

        Game.Run("click Play");
        Assert.Contains("Message: \"Exit to main menu ?\"", Game.Run("escape"));
        // While the exit dialog is open, two seconds pass without the state leaving Playing. After
        // No, one second reaches WaitingInput.
        Game.Run("wait 2");
        Assert.Equal(GameState.Playing, LevelManager.instance.gameStatus);
        Game.Run("click No", "wait 1");
        Assert.Equal(GameState.WaitingInput, LevelManager.instance.gameStatus);
        Assert.StartsWith("== main ==", Game.Run("click Back", "click Yes"));

        // The save file is deleted so that the assertion below can only pass if quitting writes it
        // again.
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerInfoJson.json"));
        Game.Run("click Back", "click Yes");
        Assert.True(Engine.hasQuit);
        Assert.True(Game.Saved().musicOn);
    }

    [Fact]
    public void NamesAndPlayerCountAreSavedAndFilledInNextTime()
    {
        Game.Start();
        // Checking boxes 2 and 3 brings the count to four players, and typing fills fields 0, 2
        // and 3.
        Game.Run("click PlayMulti", "click Button (2)", "click Button (3)");
        Game.Run("type InputField (0) Ann", "type InputField (2) Cid Dee", "type InputField (3) Eve");
        string screen = Game.Run("click Continue");

        // The assertions expect field 3 at seat 1, field 2 at seat 3 and the untyped field as
        // Player 2.
        Assert.Contains("PlayerName (0): \"Ann\"", screen);
        Assert.Contains("PlayerName (1): \"Eve\"", screen);
        Assert.Contains("PlayerName (2): \"Player 2\"", screen);
        Assert.Contains("PlayerName (3): \"Cid Dee\"", screen);
        Assert.Equal(4, Game.Saved().multiplayerPlayerCount);

        screen = Game.Restart();
        screen = Game.Run("click PlayMulti");
        Assert.Contains("InputField (2): [Cid Dee]", screen);
        Assert.Contains("InputField (3): [Eve]", screen);
        Assert.DoesNotContain("Button (2)", screen);
        // Two clicks leave box 3 checked. A third click unchecks it and hides field 3, so Continue
        // saves a count of 3 and three names.
        Assert.Contains("Button (3): checked", Game.Run("click Button (3)", "click Button (3)"));
        Assert.DoesNotContain("InputField (3)", Game.Run("click Button (3)"));

        Game.Run("click Continue");
        Assert.Equal(3, Game.Saved().multiplayerPlayerCount);
        Assert.Equal(3, GUIEvents.Instance.playerNames.Length);
    }
}
