/// <summary>
/// Play phases from map and setup through play, popups and tutorial to win or failure, plus two
/// multiplayer states.
/// </summary>
public enum GameState
{
    Map,
    PrepareGame,
    Playing,
    Highscore,
    GameOver,
    Pause,
    PreWinAnimations,
    Win,
    WaitForPopup,
    WaitAfterClose,
    BlockedGame,
    Tutorial,
    PreTutorial,
    WaitForPotion,
    PreFailed,
    RegenLevel,
    WaitingInput,
    PlayingCardAnimation,

//multiplayer
    WehaveAWinner,
    WaitingForAIMove
}
