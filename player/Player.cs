/*
 * Stand-in player: boots the game, runs the frames and lets a person drive it by typed commands,
 * one a line on standard input, printing the screen after each.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// A wait of one second runs 32 frames of this length.
    /// </summary>
    const float FrameTime = 1f / 32;

    public static void Main()
    {
        Scenes.Boot();
        // Boot only queues the "main" scene. This frame builds it, and the extra frame that
        // follows a load gives its scripts Start before the first screen prints.
        Console.Write(Command("wait 0"));
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
        if (!Engine.hasQuit)
            Engine.Quit();
    }

    public static string Command(string line)
    {
        // The command word, then everything after the first space with inner spaces kept: "type
        // InputField (0) hi there" gives rest "InputField (0) hi there".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        float seconds = 0;
        // An unknown word or a wait that fails to parse prints the usage and still runs one frame,
        // because TryParse leaves seconds at 0.
        if (words[0] == "click")
            Click(rest);
        else if (words[0] == "type")
            Type(rest);
        else if (words[0] == "escape")
            Engine.PressKey(KeyCode.Escape);
        else if (words[0] != "wait" || !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Console.WriteLine("commands: click NAME, type NAME TEXT, escape, wait SECONDS");

        bool loaded = false;
        // Runs ceil(seconds / FrameTime) frames, at least one: wait 0.1 gives 3.2, so 4 frames. A
        // quit stops the loop early, and loaded keeps only the last frame's result.
        for (int frame = 0; frame < Math.Max(1, Math.Ceiling(seconds / FrameTime)) && !Engine.hasQuit; frame++)
        {
            loaded = Engine.Frame(FrameTime);
        }
        // A scene loaded by the last frame has only had Awake. This frame runs its Start before
        // the screen is read.
        if (loaded)
            Engine.Frame(FrameTime);
        return Screen();
    }

    static void Click(string name)
    {
        // Only active objects match, and scene objects come before persistent ones. An object with
        // neither a Button nor a BoxCollider2D is ignored without a message.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("nothing active is named " + name);
        }
        else if (target.GetComponent<Button>() != null)
        {
            try
            {
                target.GetComponent<Button>().onClick.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        else if (target.GetComponent<BoxCollider2D>() != null)
        {
            // Stands in for a mouse press: every script on the object is sent OnMouseDown, and
            // Send skips scripts that lack it.
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                Engine.Send(behaviour, "OnMouseDown");
        }
    }

    // NAME is the shortest run of words that names an active input field.
    static void Type(string rest)
    {
        // For "InputField (0) hi there" this tries "InputField", then "InputField (0)", which
        // matches, so the text becomes "hi there". After the last space the whole rest is tried as
        // the name, with empty text.
        for (int space = rest.IndexOf(' '); ; space = rest.IndexOf(' ', space + 1))
        {
            GameObject target = GameObject.Find(space < 0 ? rest : rest.Substring(0, space));
            if (target != null && target.GetComponent<InputField>() != null)
            {
                target.GetComponent<InputField>().text = space < 0 ? "" : rest.Substring(space + 1);
                return;
            }
            if (space < 0)
                break;
        }
        Console.WriteLine("no active input field in " + rest);
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject shown in Engine.AllObjects().Where(o => o.activeInHierarchy))
        {
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            SpriteRenderer card = shown.GetComponent<SpriteRenderer>();
            InputField field = shown.GetComponent<InputField>();
            // Takes the first of these: enabled Text (quoted, with colour), enabled Image (sprite
            // name and colour), SpriteRenderer (sprite name) or InputField (text in brackets).
            // Objects with none print nothing, though their children still can.
            string what = text != null && text.enabled ? "\"" + text.text + "\" " + text.color
                : image != null && image.enabled ? image.sprite?.name + " " + image.color
                : card != null ? card.sprite?.name
                : field != null ? "[" + field.text + "]" : null;
            // Two spaces per ancestor: "Message" under YesNo and Panel is indented four.
            int depth = 0;
            for (Transform parent = shown.transform.parent; parent != null; parent = parent.parent)
                depth++;
            if (what != null)
                screen.Append(new string(' ', 2 * depth) + shown.name + ": " + what + "\n");
        }
        return screen.ToString();
    }
}
