/*
 * Each test boots a fresh game in its own data folder and plays it through typed commands. It
 * checks three things: the screen text each command returns, the console lines collected in
 * Game.Output, and LevelManager state. Setting aIPsychics[0].power to 0 or 100 between turns
 * decides whether the computer's next guess misses or hits. Game.Guess waits for the person's turn
 * and then hits or misses on purpose. Saved() reads the JSON file written to that folder.
 */
using Xunit;

public class GameTests
{
    [Fact]
    public void SingleGameAlternatesThePersonAndTheComputer()
    {
        Game.Start();
        string screen = Game.Run("click Play");
        Assert.Contains("PlayerName (0): \"You\"", screen);
        Assert.Contains("PlayerName (3): \"Vamaer (ESP 15%)\"", screen);
        Assert.Contains("PlayerScore (3): \"3\"", screen);

        // The clicks come before the person's turn, so no card is turned face up and the state
        // stays Playing.
        Assert.DoesNotContain("front", Game.Run("click Card (0)", "click Card (1)"));
        Assert.Equal(GameState.Playing, LevelManager.instance.gameStatus);

        // A hit moves the person from 3 to 4 and shows +1 over their name.
        screen = Game.Guess(true);
        Assert.Contains("PlayerScore (0): \"4\"", screen);
        Assert.Contains("CombatText (0): \"+1\"", screen);
        Assert.Contains("sound: reveal ", Game.Output.ToString());
        Assert.Contains("particles:", Game.Output.ToString());

        // Power is set after the person's hit, so the computer turn that follows misses: its score
        // goes 3 to 2 with a camera shake.
        DataPersistanceManager.Instance.aIPsychics[0].power = 0;
        screen = Game.Run("wait 2.1");
        Assert.Equal(GameState.PlayingCardAnimation, LevelManager.instance.gameStatus);
        Assert.Contains("PlayerScore (3): \"2\"", screen);
        Assert.Contains("CombatText (3): \"-1\"", screen);
        Assert.Contains("animation: Main Camera CameraShake", Game.Output.ToString());

        // A miss takes the person back from 4 to 3, and the turn returns to player 0.
        Assert.Contains("PlayerScore (0): \"3\"", Game.Guess(false));
        Assert.Equal(0, Game.Current);
    }

    [Fact]
    public void ComputerOutOfLivesGivesTheWinAndTheNextOpponent()
    {
        Game.Start();
        Game.Run("click Play");
        // With power 0 the computer misses every turn. Three misses take it from 3 to 0 while the
        // person's three hits are played.
        DataPersistanceManager.Instance.aIPsychics[0].power = 0;
        for (int turn = 0; turn < 3; turn++)
            Game.Guess(true);
        string screen = Game.Run("wait 2.1");

        Assert.Equal(GameState.Win, LevelManager.instance.gameStatus);
        Assert.Contains("WinScreen:", screen);
        Assert.Contains("sound: thunder", Game.Output.ToString());
        // Beating the first opponent saves index 1, which the replay and a restart both load as
        // the next opponent.
        Assert.Equal(1, Game.Saved().lastOponentIndex);

        screen = Game.Run("click Replay");
        Assert.DoesNotContain("WinScreen:", screen);
        Assert.Contains("PlayerName (3): \"Tassarion (ESP 20%)\"", screen);
        Assert.Contains("PlayerScore (0): \"3\"", screen);

        // Restart keeps the data folder, so Play reads the saved index 1 again.
        Game.Restart();
        Assert.Contains("Tassarion (ESP 20%)", Game.Run("click Play"));
    }

    [Fact]
    public void PersonOutOfLivesCanReviveOrReplay()
    {
        Game.Start();
        Game.Run("click Play");
        // With power 100 the computer hits each of its turns. Three misses take the person from 3
        // to 0, and the two computer turns in between raise it from 3 to 5, which Revive then
        // shows next to the person's 1.
        DataPersistanceManager.Instance.aIPsychics[0].power = 100;
        for (int turn = 0; turn < 3; turn++)
            Game.Guess(false);

        Assert.Equal(GameState.GameOver, LevelManager.instance.gameStatus);
        Assert.Contains("LoseScreen:", Game.Run("wait 1"));

        string screen = Game.Run("click Revive");
        Assert.Contains("ad: ", Game.Output.ToString());
        Assert.DoesNotContain("LoseScreen:", screen);
        Assert.Contains("PlayerScore (0): \"1\"", screen);
        Assert.Contains("PlayerScore (3): \"5\"", screen);

        Game.Guess(false);
        screen = Game.Run("click Replay");
        Assert.DoesNotContain("LoseScreen:", screen);
        Assert.Contains("PlayerScore (0): \"3\"", screen);
        Assert.Contains("PlayerScore (3): \"3\"", screen);
        // Losing saves index 0, so the same opponent stays next.
        Assert.Equal(0, Game.Saved().lastOponentIndex);
    }

    [Fact]
    public void MultiplayerSkipsPlayersOutAndNamesTheWinner()
    {
        Game.Start("{\"name0\":\"Ann\",\"name1\":\"Bob\",\"name2\":\"Cid\",\"multiplayerPlayerCount\":3}");
        Game.Run("click PlayMulti", "click Continue");
        // Ann (0) hits all five turns and Bob (1) misses his three, after which he is skipped and
        // the order becomes 0, 2, 0, 2. Cid (2) hits once to reach 4, then misses four times to
        // reach 0 on the last turn, which leaves Ann the winner.
        int[] players = { 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 2, 0, 2 };
        bool[] hits = { true, false, true, true, false, false, true, false, false, true, false, true, false };
        string screen = null;
        for (int turn = 0; turn < players.Length; turn++)
        {
            Assert.DoesNotContain("WinScreen:", screen ?? "");
            Game.Run("wait 1");
            Assert.Equal(players[turn], Game.Current);
            screen = Game.Guess(hits[turn]);
        }

        Assert.Equal(GameState.WehaveAWinner, LevelManager.instance.gameStatus);
        Assert.Contains("PlayerName: \"Ann\"", screen);
    }

    [Fact]
    public void EndlessCountsGuessesAndSavesNewRecords()
    {
        // The saved records, 1 in a row and 50 for ten guesses, are set low so the run below beats
        // both.
        Game.Start("{\"bestInARow\":1,\"bestScoreAfter100\":50}");
        string screen = Game.Run("click PlayEndless");
        Assert.Contains("PlayerName (2): \"In a row: 0\"", screen);
        Assert.Contains("PlayerName (3): \"Score: 0% (0 / 0)\"", screen);
        Assert.Contains("PlayerName (1): \"Best of 10 record: 50%\"", screen);

        Game.Guess(true);
        screen = Game.Guess(true);
        Assert.Contains("\"In a row: 2\"", screen);
        Assert.Contains("\"Score: 100% (2 / 2)\"", screen);
        Assert.Contains("PlayerName (0): \"Best record in a row: 2\"", screen);
        Assert.Equal(2, Game.Saved().bestInARow);

        Assert.Contains("\"In a row: 0\"", Game.Guess(false));
        for (int turn = 0; turn < 6; turn++)
            screen = Game.Guess(true);
        // Nine guesses give 8 / 9, about 88.9%, shown as 89%. The ten-guess record stays at 50
        // until the tenth guess.
        Assert.Contains("\"Score: 89% (8 / 9)\"", screen);
        Assert.Contains("\"Best of 10 record: 50%\"", screen);

        screen = Game.Guess(false);
        // The tenth guess gives 8 / 10 = 80%, which beats 50 and is saved. The six hits in a row
        // beat the earlier 2.
        Assert.Contains("\"Score: 80% (8 / 10)\"", screen);
        Assert.Contains("\"Best of 10 record: 80%\"", screen);
        Assert.Contains("\"Best record in a row: 6\"", screen);
        Assert.Equal(80, Game.Saved().bestScoreAfter100);
        Assert.Equal(6, Game.Saved().bestInARow);
    }

    [Fact]
    public void PauseOpensOnlyWhileATurnIsShown()
    {
        Game.Start();
        Game.Run("click Play");
        // Pause opens straight after Play, before the turn reaches WaitingInput.
        Assert.Contains("Resume:", Game.Run("click Pause"));
        Assert.DoesNotContain("Resume:", Game.Run("click Resume"));

        Game.Run("wait 1");
        Assert.Equal(GameState.WaitingInput, LevelManager.instance.gameStatus);
        // Once the state is WaitingInput, Pause no longer opens the Resume panel.
        Assert.DoesNotContain("Resume:", Game.Run("click Pause"));
    }
}
