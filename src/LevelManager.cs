/*
 * Game rules of the game scene: deals the deck face down, hides one card each turn, lets the
 * current player (or the computer opponent, by its ESP percentage) guess it, and keeps lives,
 * turns, the endless counters and the end of the match.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// InitializeCardGame resets the match and calls StartTurn. Each turn ends in RegisterCardClick,
/// from a card click or AIMove. That method either ends the match or schedules NextPlayer, which
/// starts the next turn.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start on.
    /// </summary>
    public static LevelManager instance;
    public GameState gameStatus;

    /// <summary>
    /// Parallel to fronts: card i shows back while face down and fronts[i] once revealed.
    /// </summary>
    private SpriteRenderer[] cards;
    private Sprite[] fronts;
    private Sprite back;
    private int[] lives;
    private int currentPlayer;
    private int hiddenCard;
    private int inARow;
    private int hits;
    private int guesses;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitializeCardGame();
    }

    /// <summary>
    /// May run more than once. The table is built only while cards is null, but lives, counters and
    /// the turn restart on each call.
    /// </summary>
    public void InitializeCardGame()
    {
        DataPersistanceManager data = DataPersistanceManager.Instance;
        if (cards == null)
        {
            CreateTable(data.imageAssets);
        }

        lives = new int[data.PlayerCount];
        for (int i = 0; i < lives.Length; i++)
        {
            // Each of the PlayerCount players starts with 3 lives, written to that player's score
            // label.
            SetLives(i, 3);
        }

        if (data.GameType == GameType.Singe)
        {
            GUIEvents.Instance.playerNames[1].text = data.aIPsychic.formattedName;
        }

        inARow = 0;
        hits = 0;
        guesses = 0;
        currentPlayer = 0;
        StartTurn();
    }

    void SetLives(int player, int value)
    {
        lives[player] = value;
        GUIEvents.Instance.playerScores[player].text = value.ToString();
    }

    void CreateTable(ImageAssets imageAssets)
    {
        // Deck 1 takes CardFrontsZenner and any other value takes cardFronts. The same number
        // indexes cardBaks for the back.
        int deck = DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck;
        fronts = deck == 1 ? imageAssets.CardFrontsZenner : imageAssets.cardFronts;
        back = imageAssets.cardBaks[deck];

        Vector3[] positions = new Vector3[fronts.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            // Centred on x = 0 and two units apart: 5 cards give x = -4, -2, 0, 2, 4, and 4 cards
            // give -3, -1, 1, 3.
            positions[i] = new Vector3((i - (fronts.Length - 1) / 2f) * 2f, 0, 0);
        }
        CardLayout layout = new CardLayout(positions);

        cards = new SpriteRenderer[fronts.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            // RegisterCardClick finds a card by this name. The BoxCollider2D is what lets the
            // host's click command send OnMouseDown to its CardHandler.
            GameObject card = new GameObject("Card (" + i + ")");
            card.transform.position = layout.positions[i];
            cards[i] = card.AddComponent<SpriteRenderer>();
            card.AddComponent<BoxCollider2D>();
            card.AddComponent<CardHandler>();
        }
    }

    void StartTurn()
    {
        gameStatus = GameState.Playing;
        foreach (SpriteRenderer card in cards)
        {
            card.sprite = back;
        }
        // Integer Range excludes the maximum, so the index is 0 to cards.Length - 1.
        hiddenCard = Random.Range(0, cards.Length);

        if (DataPersistanceManager.Instance.GameType != GameType.Endless)
        {
            GUIEvents.Instance.EnableOneOtherDisable(currentPlayer, 1, 0.3f);
        }

        // Moves are taken only after one second, and the state stays Playing until then. With
        // GameType.Singe, player 1 is played by AIMove.
        LeanTween.delayedCall(1f, () =>
        {
            if (DataPersistanceManager.Instance.GameType == GameType.Singe && currentPlayer == 1)
            {
                gameStatus = GameState.WaitingForAIMove;
                AIMove();
            }
            else
            {
                gameStatus = GameState.WaitingInput;
            }
        });
    }

    void AIMove()
    {
        int guess = hiddenCard;
        // Power acts as a percentage: the draw is 0 to 99, so power 30 picks the right card in 30
        // of 100 cases.
        if (Random.Range(0, 100) >= DataPersistanceManager.Instance.aIPsychic.power)
        {
            // An offset of 1 to Length - 1 never lands back on hiddenCard. With 5 cards, hidden 4
            // and offset 3, (4 + 3) % 5 = 2.
            guess = (hiddenCard + Random.Range(1, cards.Length)) % cards.Length;
        }
        RegisterCardClick(cards[guess].name);
    }

    public void RegisterCardClick(string cardName)
    {
        gameStatus = GameState.PlayingCardAnimation;
        int guess = System.Array.FindIndex(cards, c => c.name == cardName);
        cards[guess].sprite = fronts[guess];
        cards[hiddenCard].sprite = fronts[hiddenCard];
        GUIEvents.Instance.playerCards[currentPlayer].sprite = fronts[hiddenCard];

        bool hit = guess == hiddenCard;
        if (hit)
        {
            SoundBase.Instance.PlayReveal();
            EffectsRewardHandler.instance.PlayParticleOnce(cards[guess].transform.position);
            YesNo.instance.PlayCombatText(currentPlayer, 1, false);
        }
        else
        {
            SoundBase.Instance.PlayRevealFail();
            EffectsRewardHandler.instance.PlayCameraShakeOnce();
            YesNo.instance.PlayCombatText(currentPlayer, -1, true);
        }

        if (DataPersistanceManager.Instance.GameType == GameType.Endless)
        {
            CountEndless(hit);
        }
        else
        {
            // A hit adds a life and a miss takes one, so lives can pass 3. Only reaching exactly 0
            // calls PlayerOut.
            SetLives(currentPlayer, lives[currentPlayer] + (hit ? 1 : -1));
            if (lives[currentPlayer] == 0 && PlayerOut())
            {
                // No NextPlayer is scheduled, so an ended match gets no further turn.
                return;
            }
        }

        LeanTween.delayedCall(1f, NextPlayer);
    }

    void CountEndless(bool hit)
    {
        PlayerData playerData = DataPersistanceManager.Instance.PlayerDataModel;
        Text[] texts = GUIEvents.Instance.playerNames;
        guesses++;
        inARow = hit ? inARow + 1 : 0;
        if (hit)
        {
            hits++;
        }
        // The score is hits as a percentage of guesses: 7 hits in 10 guesses gives 70, shown as
        // "70% (7 / 10)".
        float score = 100f * hits / guesses;
        // The name labels serve as counters here: 0 shows the streak, 1 the score, 2 the best
        // score and 3 the best streak.
        texts[0].text = "In a row: " + inARow;
        texts[1].text = "Score: " + score.ToString("F0") + "% (" + hits + " / " + guesses + ")";

        bool record = false;
        if (inARow > playerData.bestInARow)
        {
            playerData.bestInARow = inARow;
            texts[3].text = "Best record in a row: " + playerData.bestInARow.ToString("F0");
            record = true;
        }
        // The best score counts only from the tenth guess on and must be strictly beaten. Player
        // data is saved only when a record changed.
        if (guesses >= 10 && score > playerData.bestScoreAfter100)
        {
            playerData.bestScoreAfter100 = score;
            texts[2].text = "Best of 10 record: " + playerData.bestScoreAfter100.ToString("F0") + "%";
            record = true;
        }
        if (record)
        {
            DataPersistanceManager.Instance.SavePlayer();
        }
    }

    // The current player is out of lives; true when that ends the match.
    bool PlayerOut()
    {
        // With GameType.Singe, a player running out ends the match. Player 0 loses; the computer
        // running out is a win and advances aiPlayerIndex.
        SoundBase.Instance.PlayThunder();
        if (DataPersistanceManager.Instance.GameType == GameType.Singe)
        {
            if (currentPlayer == 0)
            {
                gameStatus = GameState.GameOver;
                GUIEvents.Instance.ShowLoseScreen();
            }
            else
            {
                gameStatus = GameState.Win;
                DataPersistanceManager.Instance.aiPlayerIndex++;
                GUIEvents.Instance.ShowWinScreen();
            }
            return true;
        }

        // Otherwise the match ends only when at most one player has lives left. Lives 0, 2, 0 give
        // winner 1, while a second positive entry returns false.
        int winner = -1;
        for (int i = 0; i < lives.Length; i++)
        {
            if (lives[i] > 0)
            {
                if (winner >= 0)
                {
                    return false;
                }
                winner = i;
            }
        }
        gameStatus = GameState.WehaveAWinner;
        GUIEvents.Instance.EnableAllNames(1);
        GUIEvents.Instance.ShowWinScreen(winner, false);
        return true;
    }

    void NextPlayer()
    {
        if (DataPersistanceManager.Instance.GameType != GameType.Endless)
        {
            // Steps round the players, skipping those at 0 or below. With lives 2, 0, 1 and player
            // 0 current, player 1 is skipped and player 2 plays. Endless keeps player 0.
            do
            {
                currentPlayer = (currentPlayer + 1) % lives.Length;
            } while (lives[currentPlayer] <= 0);
        }
        StartTurn();
    }

    public void ShowRewardedAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    /// <summary>
    /// Only a Finished ad revives: player 0 gets one life and the next turn. Skipped or failed ads
    /// change nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            SetLives(0, 1);
            GUIEvents.Instance.HideBlockers();
            currentPlayer = 0;
            StartTurn();
        }
    }
}
