/*
 * Runs the UI buttons for three kinds of scene: the name-entry scene, the game scene and any other
 * scene, which is treated as the main menu. It stores the chosen mode, player count, names, deck
 * and audio settings in the shared DataPersistanceManager.Instance. Start checks the active scene
 * name and looks up only that scene's child objects by name, so each handler works only in the
 * scene whose Start filled the fields it uses. Menu handlers set the game type and player count
 * before loading a scene. The name screen saves names and the count, which the game scene's Start
 * reads to choose which of four seat positions to show and in what order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIEvents : MonoBehaviour
{
    public Sprite musicOnImage;
    public Sprite musicOffImage;
    public Sprite soundOnImage;
    public Sprite soundOffImage;

    /// <summary>
    /// Toggle state for the optional third and fourth players on the name screen. Both start false,
    /// and each call to _CheckPlayer3 or _CheckPlayer4 flips one of them.
    /// </summary>
    private bool player3checked;
    private bool player4checked;

    /// <summary>
    /// Sprites swapped onto button2 and button3 to show whether the matching optional player is on.
    /// </summary>
    public Sprite buttonSpriteChecked;
    public Sprite buttonSpriteUnchecked;

    /// <summary>
    /// button2 and button3 are looked up only on the name-entry screen. button2 toggles player 3
    /// and button3 toggles player 4.
    /// </summary>
    private Button button2;
    private Button button3;

    private InputField inputField0;
    private InputField inputField1;
    private InputField inputField2;
    private InputField inputField3;

    /// <summary>
    /// Set and hidden in Start only in the game scene; ShowWinScreen, ShowLoseScreen and
    /// HideBlockers rely on them.
    /// </summary>
    private Transform WinScreen;
    private Transform LoseScreen;
    private Text WinName;

    /// <summary>
    /// Set only in the menu scene's Start; _ToggleSound, _ToggleMusic and UpdateCardSelect write to
    /// them.
    /// </summary>
    private Image soundButtonToggler;
    private Image musicButtonToggler;
    private Image ZenerDeckImage;
    private Image DefaultDeckImage;
    /// <summary>
    /// UpdateCardSelect puts activeColor on the selected deck's image and inactiveColor on the
    /// other one.
    /// </summary>
    public Color activeColor;
    public Color inactiveColor;

    /// <summary>
    /// The game scene's Start rebuilds these arrays and indexes them by player slot, not by
    /// on-screen position. Cards, eyes and scores have PlayerCount entries. playerCardShines always
    /// has 4 entries, and in the one-player case playerNames is widened to 4.
    /// </summary>
    public Image[] playerCards;
    public Image[] playerEyes;
    public Image[] playerCardShines;
    public Text[] playerNames;
    public Text[] playerScores;

    public static GUIEvents Instance;

    /// <summary>
    /// Instance is published only from the game scene, so code that reaches GUIEvents.Instance
    /// always gets the game-scene copy and never the menu's.
    /// </summary>
    void Awake ()
    {
        if (SceneManager.GetActiveScene().name == "game")
        {
            Instance = this;
        }
    }

    public void Play()
    {
        SoundBase.Instance.PlayButtonClick();
        // A single-player game is one human against one opponent, so the count is 2; the game
        // scene's Start then places the opponent in seat position 3.
        DataPersistanceManager.Instance.GameType = GameType.Singe;
        DataPersistanceManager.Instance.PlayerCount = 2;

        transform.Find("Loading").gameObject.SetActive(true);
        SceneManager.LoadScene("game");
    }

    public void PlayMulti()
    {
        SoundBase.Instance.PlayButtonClick();
        transform.Find("Loading").gameObject.SetActive(true);
        // Multiplayer goes through the name-entry scene first, where the count of 2 can be raised
        // to 3 or 4 before the game loads.
        DataPersistanceManager.Instance.GameType = GameType.Multi;
        DataPersistanceManager.Instance.PlayerCount = 2;
        SceneManager.LoadScene("entername");        
    }

    public void PlayEndless()
    {
        DataPersistanceManager.Instance.GameType = GameType.Endless;
        SoundBase.Instance.PlayButtonClick();
        transform.Find("Loading").gameObject.SetActive(true);
        // Endless mode uses one player slot, which routes the game scene's Start into its separate
        // four-label layout.
        DataPersistanceManager.Instance.PlayerCount = 1;
        SceneManager.LoadScene("game");
    }



    public void Pause()
    {      
        SoundBase.Instance.PlayButtonClick();
        // The pause menu is shown only while the round is in the Playing state; at other times the
        // click sound still plays, but nothing opens.
        if (LevelManager.instance.gameStatus == GameState.Playing)
        {
            GameObject.Find("CanvasGlobal").transform.Find("MenuPause").gameObject.SetActive(true);
        }
    }

    public void ToggleSound()
    {
        // The flag is flipped before _ToggleSound runs, so the click that follows plays only when
        // sound has just been turned on and is audible.
        DataPersistanceManager.Instance.PlayerDataModel.soundOn = !DataPersistanceManager.Instance.PlayerDataModel.soundOn;
        _ToggleSound();              
        if (DataPersistanceManager.Instance.PlayerDataModel.soundOn)
        {
            SoundBase.Instance.PlayButtonClick();
        }

        DataPersistanceManager.Instance.SavePlayer();
    }

    public void ToggleMusic()
    {
        // Same order as ToggleSound: flip, apply, click only if music is now on, then save.
        DataPersistanceManager.Instance.PlayerDataModel.musicOn = !DataPersistanceManager.Instance.PlayerDataModel.musicOn;       
        _ToggleMusic();
        if (DataPersistanceManager.Instance.PlayerDataModel.musicOn)
        {
            SoundBase.Instance.PlayButtonClick();
        }

        DataPersistanceManager.Instance.SavePlayer();
    }

    /// <summary>
    /// Applies the stored sound flag to both the button sprite and SoundBase. The menu's Start
    /// calls it to restore the saved state without flipping it.
    /// </summary>
    void _ToggleSound()
    {
        if (DataPersistanceManager.Instance.PlayerDataModel.soundOn)
        {
            soundButtonToggler.sprite = soundOnImage;
            SoundBase.Instance.EnableSound();
        }
        else
        {
            soundButtonToggler.sprite = soundOffImage;
            SoundBase.Instance.DisableSound();
        }
    }

    /// <summary>
    /// Applies the stored music flag to the button sprite and starts or stops music through
    /// SoundBase.
    /// </summary>
    void _ToggleMusic()
    {
        if (DataPersistanceManager.Instance.PlayerDataModel.musicOn)
        {
            musicButtonToggler.sprite = musicOnImage;
            SoundBase.Instance.PlayMusic();
        }
        else
        {
            musicButtonToggler.sprite = musicOffImage;
            SoundBase.Instance.StopMusic();
        }

    }

    void Update()
    {
        // The Escape key, which is also the Android back button, follows the same path as the
        // on-screen back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    public void GoBack()
    {
        SoundBase.Instance.PlayButtonClick();

        // Name entry goes straight back to the menu with no confirmation. The game and menu scenes
        // ask first.
        if (SceneManager.GetActiveScene().name == "entername")
        {
            SceneManager.LoadScene("main");
        }
        else if (SceneManager.GetActiveScene().name == "game")
        {
            // All tweens are paused while the dialog is open. Yes cancels them before leaving the
            // scene, and No resumes them, so animations pick up where they stopped.
            LeanTween.pauseAll();
            YesNo.instance.CreateMessage("Exit to main menu ?", YesEvent: () =>
            {
                LeanTween.cancelAll();
                SceneManager.LoadScene("main");
            }, NoEvent: () =>
            {
                LeanTween.resumeAll();
            });            
        }
        else
        {
            // Any scene other than entername and game is treated as the main menu, where
            // confirming quits the application.
            LeanTween.pauseAll();
            YesNo.instance.CreateMessage("Exit game ?", YesEvent: () =>
            {
                LeanTween.cancelAll();
                Application.Quit();
            }, NoEvent: () =>
            {
                LeanTween.resumeAll();
            });            
        }
    }

    public void SaveNameAndContinue()
    {
        SoundBase.Instance.PlayButtonClick();    
        // An empty field leaves the stored name as it was, so clearing a box keeps the previous
        // name rather than saving a blank one.
        string s = inputField0.text;
        if (s != string.Empty)
        {
            DataPersistanceManager.Instance.PlayerDataModel.name0 = s;
        }

        s = inputField1.text;
        if (s != string.Empty)
        {
            DataPersistanceManager.Instance.PlayerDataModel.name1 = s;
        }

        s = inputField2.text;
        if (s != string.Empty)
        {
            DataPersistanceManager.Instance.PlayerDataModel.name2 = s;
        }

        s = inputField3.text;
        if (s != string.Empty)
        {
            DataPersistanceManager.Instance.PlayerDataModel.name3 = s;
        }

        // The current count is saved as multiplayerPlayerCount so the name screen's Start can
        // restore the same checkboxes on the next visit.
        DataPersistanceManager.Instance.PlayerDataModel.multiplayerPlayerCount = DataPersistanceManager.Instance.PlayerCount;
        DataPersistanceManager.Instance.SavePlayer();

        SceneManager.LoadScene("game");
    }

    public void CheckPlayer3()
    {
        SoundBase.Instance.PlayButtonClick();
        _CheckPlayer3();       
    }
    /// <summary>
    /// Toggles player 3. Turning it on shows the third name field, marks button2 checked and
    /// reveals button3, so player 4 can only be added once player 3 is on. Turning it off hides
    /// button3 again. Each call overwrites PlayerCount with 3 or 2.
    /// </summary>
    public void _CheckPlayer3()
    {
        player3checked = !player3checked; //toggle this
        if (player3checked)
        {
            inputField2.gameObject.SetActive(true);            
            button2.image.sprite = buttonSpriteChecked;

            button3.gameObject.SetActive(true);

            DataPersistanceManager.Instance.PlayerCount = 3;
        }
        else
        {
            inputField2.gameObject.SetActive(false);
            button2.image.sprite = buttonSpriteUnchecked;

            button3.gameObject.SetActive(false);

            DataPersistanceManager.Instance.PlayerCount = 2;
        }
    }

    public void CheckPlayer4()
    {
        SoundBase.Instance.PlayButtonClick();
        _CheckPlayer4();

    }

    /// <summary>
    /// Toggles player 4. While player 4 is on, button2 is hidden, so player 3 cannot be removed
    /// until player 4 is. Turning player 4 off shows button2 again and sets the count back to 3.
    /// </summary>
    public void _CheckPlayer4()
    {
        player4checked = !player4checked;
        if (player4checked)
        {
            inputField3.gameObject.SetActive(true);
            button3.image.sprite = buttonSpriteChecked;

            button2.gameObject.SetActive(false);

            DataPersistanceManager.Instance.PlayerCount = 4;
        }
        else
        {
            inputField3.gameObject.SetActive(false);
            button3.image.sprite = buttonSpriteUnchecked;

            button2.gameObject.SetActive(true);

            DataPersistanceManager.Instance.PlayerCount = 3;
        }
    }

    /// <summary>
    /// Against the AI the winner label is cleared and player data is saved. Otherwise it copies the
    /// name text of slot player, which must be a valid index into playerNames.
    /// </summary>
    public void ShowWinScreen(int player = 0, bool vsAI = true)
    {
        WinScreen.gameObject.SetActive(true);

        if (vsAI)
        {
            WinName.text = string.Empty;
            DataPersistanceManager.Instance.SavePlayer();
        }
        else
        {
            WinName.text = playerNames[player].text;
        }
    }
    public void ShowLoseScreen(int player = 0, bool vsAI = true)
    {
        // Only the lose panel is shown. Neither parameter is read.
        LoseScreen.gameObject.SetActive(true);
    }

    public void Replay()
    {
        SoundBase.Instance.PlayButtonClick();
        // Restarts the round through LevelManager, then hides the win and lose panels so they no
        // longer cover the table.
        LevelManager.instance.InitializeCardGame();
        HideBlockers();
    }

    public void Revive()
    {
        SoundBase.Instance.PlayButtonClick();
        LevelManager.instance.ShowRewardedAd();
    }

    /// <summary>
    /// Hides both result panels. Replay calls it, and it can also be called on its own.
    /// </summary>
    public void HideBlockers()
    {
        WinScreen.gameObject.SetActive(false);
        LoseScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets every player's eye, name and score to alpha disable while keeping each one's RGB. Then
    /// player index pulses twice on delayed tweens, each pulse going to half the dimmed color and
    /// then to alpha enable. playerNames and playerScores must be at least as long as playerEyes.
    /// </summary>
    public void EnableOneOtherDisable(int index, float enable, float disable)
    {
        Color color = new Color();
        Color disableColor = Color.white;
        for (int i = 0; i < playerEyes.Length; i++)
        {
            color = playerEyes[i].color;     
            // After this loop, color and disableColor hold the last eye's RGB. enableColor and the
            // tweens for player index use that RGB.
            disableColor = new Color(color.r, color.g, color.b, disable);

            playerEyes[i].color = disableColor;
            playerNames[i].color = disableColor;
            playerScores[i].color = disableColor;
        }

        Color enableColor = new Color(color.r, color.g, color.b, enable);

        float animTime = 0.5f; 
        // The loop runs with i = 0 and i = 3. With animTime 0.5, the dim steps start at 0.5s and
        // 2.0s, and the restore steps start at 1.0s and 2.5s. Each tween lasts 0.5s, so each pulse
        // is a dim followed by a restore.
        for (int i = 0; i < 6; i += 3)
        {
            
            LeanTween.delayedCall(animTime* (i + 1), () =>
            {
                // disableColor / 2f halves every channel, alpha included. With disable = 0.4 the
                // tween target alpha is 0.2.
                LeanTween.colorText(playerNames[index].GetComponent<RectTransform>(), disableColor / 2f, animTime);
                LeanTween.color(playerEyes[index].GetComponent<RectTransform>(), disableColor / 2f, animTime);
                LeanTween.colorText(playerScores[index].GetComponent<RectTransform>(), disableColor / 2f, animTime);
            });
            LeanTween.delayedCall(animTime * (i + 2), () =>
            {
                LeanTween.colorText(playerNames[index].GetComponent<RectTransform>(), enableColor, animTime);
                LeanTween.color(playerEyes[index].GetComponent<RectTransform>(), enableColor, animTime);
                LeanTween.colorText(playerScores[index].GetComponent<RectTransform>(), enableColor, animTime);
            });
        }
    }

    /// <summary>
    /// Sets the alpha of every name to the given value and leaves its RGB unchanged; eyes and
    /// scores are not touched.
    /// </summary>
    public void EnableAllNames(float disable)
    {
        Color color = new Color();      
        for (int i = 0; i < playerNames.Length; i++)
        {
            color = playerNames[i].color;
            Color disableColor = new Color(color.r, color.g, color.b, disable);

            playerNames[i].color = disableColor;
        }
    }

    public void Start()
    {
        // Name-entry scene. The four fields and both toggle buttons are found by child name.
        // Players 3 and 4 start hidden, as does button3, until saved data or a toggle turns them
        // on.
        if (SceneManager.GetActiveScene().name == "entername")
        {
            inputField0 = transform.Find("InputField (0)").gameObject.GetComponentInChildren<InputField>();
            inputField1 = transform.Find("InputField (1)").gameObject.GetComponentInChildren<InputField>();
            inputField2 = transform.Find("InputField (2)").gameObject.GetComponentInChildren<InputField>();
            inputField3 = transform.Find("InputField (3)").gameObject.GetComponentInChildren<InputField>();

            button2 = transform.Find("Button (2)").gameObject.GetComponentInChildren<Button>();
            button3 = transform.Find("Button (3)").gameObject.GetComponentInChildren<Button>();

            inputField2.gameObject.SetActive(false);
            inputField3.gameObject.SetActive(false);
            button3.gameObject.SetActive(false);

            // Saved names fill all four fields, including hidden ones, so toggling a player on
            // later shows the saved name.
            if (DataPersistanceManager.Instance.PlayerDataModel.loaded)
            {
                inputField0.text = DataPersistanceManager.Instance.PlayerDataModel.name0;
                inputField1.text = DataPersistanceManager.Instance.PlayerDataModel.name1;
                inputField2.text = DataPersistanceManager.Instance.PlayerDataModel.name2;
                inputField3.text = DataPersistanceManager.Instance.PlayerDataModel.name3;
                DataPersistanceManager.Instance.PlayerCount = DataPersistanceManager.Instance.PlayerDataModel.multiplayerPlayerCount;

                if (DataPersistanceManager.Instance.PlayerCount == 3)
                {
                    _CheckPlayer3();
                    DataPersistanceManager.Instance.PlayerCount = 3;
                } else
                if (DataPersistanceManager.Instance.PlayerCount == 4)
                {
                    // _CheckPlayer4 runs first and hides button2. _CheckPlayer3 then shows field 2
                    // and button3, which was hidden above, and sets the count to 3. For that
                    // reason the count is set back to 4 afterwards.
                    _CheckPlayer4();
                    _CheckPlayer3();
                    DataPersistanceManager.Instance.PlayerCount = 4;
                }
            }

        }
        else if (SceneManager.GetActiveScene().name == "game")
        {
            // Game scene. All four seat positions of each element are found by name and hidden
            // first; only the positions used by the current count are turned back on at the end.
            WinScreen = transform.Find("WinScreen");
            LoseScreen = transform.Find("LoseScreen");
            WinName = WinScreen.FindChild("PlayerName").GetComponentInChildren<Text>();
            WinScreen.gameObject.SetActive(false);
            LoseScreen.gameObject.SetActive(false);

            Image playerEyes0 = transform.Find("PlayerEye (0)").gameObject.GetComponentInChildren<Image>();
            Image playerEyes1 = transform.Find("PlayerEye (1)").gameObject.GetComponentInChildren<Image>();
            Image playerEyes2 = transform.Find("PlayerEye (2)").gameObject.GetComponentInChildren<Image>();
            Image playerEyes3 = transform.Find("PlayerEye (3)").gameObject.GetComponentInChildren<Image>();
            playerEyes0.gameObject.SetActive(false);
            playerEyes1.gameObject.SetActive(false);
            playerEyes2.gameObject.SetActive(false);
            playerEyes3.gameObject.SetActive(false);

            Image playerCard0 = transform.Find("PlayerCard (0)").gameObject.GetComponentInChildren<Image>();
            Image playerCard1 = transform.Find("PlayerCard (1)").gameObject.GetComponentInChildren<Image>();
            Image playerCard2 = transform.Find("PlayerCard (2)").gameObject.GetComponentInChildren<Image>();
            Image playerCard3 = transform.Find("PlayerCard (3)").gameObject.GetComponentInChildren<Image>();
            playerCard0.gameObject.SetActive(false);
            playerCard1.gameObject.SetActive(false);
            playerCard2.gameObject.SetActive(false);
            playerCard3.gameObject.SetActive(false);

            Text playerName0 = transform.Find("PlayerName (0)").gameObject.GetComponentInChildren<Text>();
            Text playerName1 = transform.Find("PlayerName (1)").gameObject.GetComponentInChildren<Text>();
            Text playerName2 = transform.Find("PlayerName (2)").gameObject.GetComponentInChildren<Text>();
            Text playerName3 = transform.Find("PlayerName (3)").gameObject.GetComponentInChildren<Text>();
            playerName0.gameObject.SetActive(false);
            playerName1.gameObject.SetActive(false);
            playerName2.gameObject.SetActive(false);
            playerName3.gameObject.SetActive(false);

            Text playerScore0 = transform.Find("PlayerScore (0)").gameObject.GetComponentInChildren<Text>();
            Text playerScore1 = transform.Find("PlayerScore (1)").gameObject.GetComponentInChildren<Text>();
            Text playerScore2 = transform.Find("PlayerScore (2)").gameObject.GetComponentInChildren<Text>();
            Text playerScore3 = transform.Find("PlayerScore (3)").gameObject.GetComponentInChildren<Text>();
            playerScore0.gameObject.SetActive(false);
            playerScore1.gameObject.SetActive(false);
            playerScore2.gameObject.SetActive(false);
            playerScore3.gameObject.SetActive(false);

            Image playerCardShine0 = transform.Find("PlayerCardShine (0)").gameObject.GetComponentInChildren<Image>();
            Image playerCardShine1 = transform.Find("PlayerCardShine (1)").gameObject.GetComponentInChildren<Image>();
            Image playerCardShine2 = transform.Find("PlayerCardShine (2)").gameObject.GetComponentInChildren<Image>();
            Image playerCardShine3 = transform.Find("PlayerCardShine (3)").gameObject.GetComponentInChildren<Image>();
            playerCardShine0.gameObject.SetActive(false);
            playerCardShine1.gameObject.SetActive(false);
            playerCardShine2.gameObject.SetActive(false);
            playerCardShine3.gameObject.SetActive(false);

            // These arrays are sized by the player count from the previous scene. Their slots are
            // filled in the count-specific blocks below.
            playerCards = new Image[DataPersistanceManager.Instance.PlayerCount];
            playerEyes = new Image[DataPersistanceManager.Instance.PlayerCount];
            playerNames = new Text[DataPersistanceManager.Instance.PlayerCount];
            playerScores = new Text[DataPersistanceManager.Instance.PlayerCount];
            playerCardShines = new Image[4];

            // mapper[k] is the seat position used by slot k, followed by the unused positions.
            // With 2 players, {0, 3, 1, 2} places the two players at positions 0 and 3 and leaves
            // 1 and 2 spare. The card shines follow the same order.
            int[] mapper = new int[] { 0, 1, 2, 3 };

            // defaults
            if (DataPersistanceManager.Instance.PlayerCount == 1)
            {
                playerCards[0] = playerCard0;
                playerEyes[0] = playerEyes0;
                playerScores[0] = playerScore0;
                // With one slot, names are widened to all four positions, so the Endless block can
                // use them as four stat labels. The order 2, 3, 1, 0 matches mapper.
                playerNames = new Text[4];
                playerNames[0] = playerName2;
                playerNames[1] = playerName3;
                playerNames[2] = playerName1;
                playerNames[3] = playerName0;
                mapper = new int[] { 2, 3, 1, 0 };

                playerCardShines[0] = playerCardShine2;
                playerCardShines[1] = playerCardShine3;
                playerCardShines[2] = playerCardShine1;
                playerCardShines[3] = playerCardShine0;
            }

            // Two players sit opposite each other at positions 0 and 3. In single mode the human
            // is labelled You and the opponent takes the AI psychic's formatted name; otherwise
            // the two saved names are used.
            if (DataPersistanceManager.Instance.PlayerCount == 2)
            {
                playerCards[0] = playerCard0;
                playerEyes[0] = playerEyes0;
                playerNames[0] = playerName0;
                playerScores[0] = playerScore0;

                if (DataPersistanceManager.Instance.GameType == GameType.Singe)
                    playerName0.text = "You";
                else
                    playerName0.text = DataPersistanceManager.Instance.PlayerDataModel.name0;

                playerCards[1] = playerCard3;
                playerEyes[1] = playerEyes3;
                playerNames[1] = playerName3;
                playerScores[1] = playerScore3;

                playerCardShines[0] = playerCardShine0;
                playerCardShines[1] = playerCardShine3;
                playerCardShines[2] = playerCardShine1;
                playerCardShines[3] = playerCardShine2;

                mapper = new int[] { 0, 3, 1, 2 };

                if (DataPersistanceManager.Instance.GameType == GameType.Singe)
                    playerName3.text = DataPersistanceManager.Instance.aIPsychic.formattedName;
                else
                    playerName3.text = DataPersistanceManager.Instance.PlayerDataModel.name1;
            } else
            if (DataPersistanceManager.Instance.PlayerCount == 3)
            {
                playerCards[0] = playerCard0;
                playerEyes[0] = playerEyes0;
                playerNames[0] = playerName0;
                playerScores[0] = playerScore0;
                playerName0.text = DataPersistanceManager.Instance.PlayerDataModel.name0;

                playerCards[1] = playerCard2;
                playerEyes[1] = playerEyes2;
                playerNames[1] = playerName2;
                playerScores[1] = playerScore2;
                playerName2.text = DataPersistanceManager.Instance.PlayerDataModel.name1;

                playerCards[2] = playerCard3;
                playerEyes[2] = playerEyes3;
                playerNames[2] = playerName3;
                playerScores[2] = playerScore3;
                playerName3.text = DataPersistanceManager.Instance.PlayerDataModel.name2;

                playerCardShines[0] = playerCardShine0;
                playerCardShines[1] = playerCardShine2;
                playerCardShines[2] = playerCardShine3;
                playerCardShines[3] = playerCardShine1;

                mapper = new int[] { 0, 2, 3, 1 };
            }
            else
            if (DataPersistanceManager.Instance.PlayerCount == 4)
            {
                playerCards[0] = playerCard0;
                playerEyes[0] = playerEyes0;
                playerNames[0] = playerName0;
                playerScores[0] = playerScore0;
                playerName0.text = DataPersistanceManager.Instance.PlayerDataModel.name0;

                playerCards[1] = playerCard2;
                playerEyes[1] = playerEyes2;
                playerNames[1] = playerName2;
                playerScores[1] = playerScore2;
                playerName2.text = DataPersistanceManager.Instance.PlayerDataModel.name1;

                playerCards[2] = playerCard3;
                playerEyes[2] = playerEyes3;
                playerNames[2] = playerName3;
                playerScores[2] = playerScore3;
                playerName3.text = DataPersistanceManager.Instance.PlayerDataModel.name2;

                playerCards[3] = playerCard1;
                playerEyes[3] = playerEyes1;
                playerNames[3] = playerName1;
                playerScores[3] = playerScore1;
                playerName1.text = DataPersistanceManager.Instance.PlayerDataModel.name3;

                playerCardShines[0] = playerCardShine0;
                playerCardShines[1] = playerCardShine2;
                playerCardShines[2] = playerCardShine3;
                playerCardShines[3] = playerCardShine1;

                mapper = new int[] { 0, 2, 3, 1 };
            }

            // The seat order is passed to YesNo so it can use the same position mapping as this
            // layout.
            YesNo.instance.mapper = mapper;

            // Endless mode shows only slot 0's card; its eye and score stay hidden. The four name
            // texts become labels for the streak, the running score and the two saved best
            // records, each formatted with no decimals.
            if (DataPersistanceManager.Instance.GameType == GameType.Endless)
            {
                playerCards[0].gameObject.SetActive(true);
                playerEyes[0].gameObject.SetActive(false);
                playerScores[0].gameObject.SetActive(false);

                playerNames[0].gameObject.SetActive(true);
                playerNames[1].gameObject.SetActive(true);
                playerNames[2].gameObject.SetActive(true);
                playerNames[3].gameObject.SetActive(true);

                playerNames[0].text = "In a row: 0";
                playerNames[1].text = "Score: 0% (0 / 0)";
                playerNames[2].text = "Best of 10 record: " + DataPersistanceManager.Instance.PlayerDataModel.bestScoreAfter100.ToString("F0") + "%";
                playerNames[3].text = "Best record in a row: " + DataPersistanceManager.Instance.PlayerDataModel.bestInARow.ToString("F0");
            }
            else
            {
                // In other modes each slot's card, eye, name, score and shine is shown. The shines
                // used are the first playerCards.Length entries of playerCardShines, which follow
                // the mapper order.
                for (int i=0;i< playerCards.Length;i++)
                {
                    playerCards[i].gameObject.SetActive(true);
                    playerEyes[i].gameObject.SetActive(true);
                    playerNames[i].gameObject.SetActive(true);
                    playerScores[i].gameObject.SetActive(true);
                    playerCardShines[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Any other scene is the menu, with sound and music toggles and two deck buttons.
            soundButtonToggler = transform.Find("ManageSound").gameObject.GetComponentInChildren<Image>();
            musicButtonToggler = transform.Find("ManageMusic").gameObject.GetComponentInChildren<Image>();            

            ZenerDeckImage = transform.Find("ZenerDeck").gameObject.GetComponentInChildren<Image>();
            DefaultDeckImage = transform.Find("DefaultDeck").gameObject.GetComponentInChildren<Image>();

            // Without the full version the selected deck is forced to 0 in memory only, since
            // nothing is saved here, and the deck images keep their scene colors.
            if (DataPersistanceManager.Instance.isFullVersion())
            {
                UpdateCardSelect();
            }
            else
            {
                DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck = 0;
            }

            // Applies the saved audio flags without flipping them, so the buttons and SoundBase
            // match the stored settings when the menu opens.
            _ToggleMusic();
            _ToggleSound();
        }
    }

    public void DefaultDeck()
    {
        SoundBase.Instance.PlayButtonClick();

        // The selection is saved only when it actually changes, so repeated clicks on the current
        // deck do not write player data.
        bool changed = (DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck != 0);

        DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck = 0;
        UpdateCardSelect();

        if (changed)
        {
            DataPersistanceManager.Instance.SavePlayer();           
        }
    }

    public void ZenerDeck()
    {
        SoundBase.Instance.PlayButtonClick();

        // Without the full version, the second deck cannot be selected and the link in url is
        // opened instead.
        if (!DataPersistanceManager.Instance.isFullVersion())
        {
            // Buy FULL VERSION
            string url = "market://details?id=com.AlveVan.PsychicCardGuessingGame";
            Application.OpenURL(url);
        }
        else
        {
            // As in DefaultDeck, the selection is saved only when it moves from another deck to
            // deck 1.
            bool changed = (DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck != 1);

            DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck = 1;
            UpdateCardSelect();

            if (changed)
            {
                DataPersistanceManager.Instance.SavePlayer();
            }
        }
    }

    /// <summary>
    /// Deck 0 highlights the default image. Any other value, including values other than 1,
    /// highlights the Zener image.
    /// </summary>
    void UpdateCardSelect()
    {
        if (DataPersistanceManager.Instance.PlayerDataModel.lastSelectedDeck == 0)
        {
            ZenerDeckImage.color = inactiveColor;
            DefaultDeckImage.color = activeColor;
        }
        else
        {
            ZenerDeckImage.color = activeColor;
            DefaultDeckImage.color = inactiveColor;
        }
    }
}
