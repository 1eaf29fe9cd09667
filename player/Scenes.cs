/*
 * Stand-in player, the host's part: makes the persistent objects and the objects that the scenes
 * "main", "entername" and "game" would hold, with the inspector's values as blank placeholders,
 * and wires each button to the GUIEvents method that a scene would.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Order matters: an active object awakens a script inside AddComponent. So each script is
    /// added after the parts its Awake may look for, and fields set afterwards reach it only from
    /// Start on.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.scenes["main"] = MainMenu;
        Engine.scenes["entername"] = EnterName;
        Engine.scenes["game"] = Game;

        // Only roots whose scripts call DontDestroyOnLoad outlive the first scene load, because
        // Frame removes every other root.
        new GameObject("DataPersistanceManager").AddComponent<DataPersistanceManager>();

        GameObject sound = new GameObject("SoundBase");
        // GetComponent<AudioSource> returns this first source, which has no clip. The music clip
        // is only on the second.
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        // Its Awake runs within this call, so the four clips below are assigned only after it.
        SoundBase soundBase = sound.AddComponent<SoundBase>();
        soundBase.thunder = new AudioClip { name = "thunder" };
        soundBase.reveal = new AudioClip { name = "reveal" };
        soundBase.reveal_fail = new AudioClip { name = "reveal_fail" };
        soundBase.click = new AudioClip { name = "click" };

        // Yes and No get no listener here.
        GameObject yesNo = Make("YesNo", null);
        Transform panel = Make("Panel", yesNo.transform).transform;
        Label(panel, "Message");
        ButtonObject(panel, "Yes", null);
        ButtonObject(panel, "No", null);
        for (int i = 0; i < 4; i++)
        {
            // Children named "CombatText (0)" to "(3)", each with its Animator and Text in place
            // before CombatText awakens.
            GameObject combatText = Make("CombatText (" + i + ")", yesNo.transform);
            combatText.AddComponent<Animator>();
            combatText.AddComponent<Text>();
            combatText.AddComponent<CombatText>();
        }
        // Added last so its Awake sees Panel and all four CombatText children.
        yesNo.AddComponent<YesNo>();

        // The first scene's camera, until "main" replaces it.
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<Animation>();
        GameObject effects = new GameObject("EffectsRewardHandler");
        for (int i = 0; i < 3; i++)
        {
            GameObject particles = new GameObject("Particles (" + i + ")");
            particles.transform.SetParent(effects.transform);
            particles.AddComponent<ParticleSystem>();
        }
        effects.AddComponent<EffectsRewardHandler>();

        // Only sets the pending scene; nothing is built until the next Engine.Frame.
        SceneManager.LoadScene("main");
    }

    static void MainMenu()
    {
        GUIEvents gui = Canvas();
        Transform canvas = gui.transform;
        Label(canvas, "Loading").text = "Loading...";
        // Transform.Find also reaches inactive children, so the label can be hidden right away.
        // While hidden, the click command can't find it by name.
        canvas.Find("Loading").gameObject.SetActive(false);
        // GUIEvents awoke inside Canvas(), before these buttons existed. Its Start, on the next
        // frame, is its first message that can see them.
        ButtonObject(canvas, "ManageSound", gui.ToggleSound);
        ButtonObject(canvas, "ManageMusic", gui.ToggleMusic);
        ButtonObject(canvas, "ZenerDeck", gui.ZenerDeck);
        ButtonObject(canvas, "DefaultDeck", gui.DefaultDeck);
        ButtonObject(canvas, "Play", gui.Play);
        ButtonObject(canvas, "PlayMulti", gui.PlayMulti);
        ButtonObject(canvas, "PlayEndless", gui.PlayEndless);
        ButtonObject(canvas, "Back", gui.GoBack);
    }

    static void EnterName()
    {
        GUIEvents gui = Canvas();
        Transform canvas = gui.transform;
        for (int i = 0; i < 4; i++)
        {
            Make("InputField (" + i + ")", canvas).AddComponent<InputField>();
        }
        // Both start with the unchecked sprite, which Canvas() set before returning.
        ButtonObject(canvas, "Button (2)", gui.CheckPlayer3).sprite = gui.buttonSpriteUnchecked;
        ButtonObject(canvas, "Button (3)", gui.CheckPlayer4).sprite = gui.buttonSpriteUnchecked;
        ButtonObject(canvas, "Continue", gui.SaveNameAndContinue);
        ButtonObject(canvas, "Back", gui.GoBack);
    }

    static void Game()
    {
        GUIEvents gui = Canvas();
        Transform canvas = gui.transform;
        Transform winScreen = ImageObject(canvas, "WinScreen").transform;
        Label(winScreen, "PlayerName");
        ButtonObject(winScreen, "Replay", gui.Replay);
        Transform loseScreen = ImageObject(canvas, "LoseScreen").transform;
        ButtonObject(loseScreen, "Revive", gui.Revive);
        ButtonObject(loseScreen, "Replay", gui.Replay);
        // Four of each, numbered 0 to 3. All images of one kind are made before the next kind, so
        // the screen listing groups them by kind.
        foreach (string name in new[] { "PlayerEye", "PlayerCard", "PlayerCardShine", "PlayerName", "PlayerScore" })
        {
            for (int i = 0; i < 4; i++)
            {
                if (name == "PlayerName" || name == "PlayerScore")
                    Label(canvas, name + " (" + i + ")");
                else
                    ImageObject(canvas, name + " (" + i + ")");
            }
        }
        ButtonObject(canvas, "Pause", gui.Pause);
        ButtonObject(canvas, "Back", gui.GoBack);

        // MenuPause sits under its own root CanvasGlobal and starts hidden. Resume only hides it
        // again.
        GameObject menuPause = Make("MenuPause", Make("CanvasGlobal", null).transform);
        ButtonObject(menuPause.transform, "Resume", () => menuPause.SetActive(false));
        menuPause.SetActive(false);

        // Created last. Roots keep creation order, so on the next frame the canvas's GUIEvents
        // gets Start before LevelManager does.
        new GameObject("LevelManager").AddComponent<LevelManager>();
    }

    // Each scene's camera and its canvas with GUIEvents, as the inspector would set it.
    static GUIEvents Canvas()
    {
        // Each scene brings its own camera; Camera.main is the first active one in AllObjects
        // order.
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<Animation>();
        // The sprites and colours below reach GUIEvents after its Awake, which ran inside
        // AddComponent.
        GUIEvents gui = Make("Canvas", null).AddComponent<GUIEvents>();
        gui.musicOnImage = new Sprite { name = "music on" };
        gui.musicOffImage = new Sprite { name = "music off" };
        gui.soundOnImage = new Sprite { name = "sound on" };
        gui.soundOffImage = new Sprite { name = "sound off" };
        gui.buttonSpriteChecked = new Sprite { name = "checked" };
        gui.buttonSpriteUnchecked = new Sprite { name = "unchecked" };
        gui.activeColor = Color.white;
        gui.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
        return gui;
    }

    static GameObject Make(string name, Transform parent)
    {
        // Every object built here gets a RectTransform and starts as a root. SetParent then
        // removes it from the root list.
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            gameObject.transform.SetParent(parent);
        return gameObject;
    }

    static Text Label(Transform parent, string name)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image ImageObject(Transform parent, string name)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        // The sprite takes the object's name, so the screen lists e.g. "Play: Play RGBA(1.00,
        // 1.00, 1.00, 1.00)".
        image.sprite = new Sprite { name = name };
        return image;
    }

    static Image ButtonObject(Transform parent, string name, UnityAction action)
    {
        Image image = ImageObject(parent, name);
        Button button = image.gameObject.AddComponent<Button>();
        // With a null action the button exists, but clicking it does nothing.
        if (action != null)
            button.onClick.AddListener(action);
        return image;
    }
}
