// The host's part: starts the game at the Loading scene and delivers the typed commands (the
// user's taps and button presses, the Android layer's messages) to the stand-in's player loop.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The seed goes in first so that with the same GAME_SEED every random draw repeats, and
    /// Register must run before LoadScene so the name "Loading" has a builder.
    /// </summary>
    public static void Start(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        SceneManager.LoadScene("Loading");
    }

    /// <summary>Runs one command line; false after quit.</summary>
    public static bool Execute(string line)
    {
        // At most four parts, so the last keeps its spaces: "send X M a b" gives ["send", "X",
        // "M", "a b"]; a blank line gives an empty array, whose FirstOrDefault is null.
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // The invariant culture makes "0.5" parse as half a second whatever the machine's
                // locale.
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                // "tap X Y" presses the tile at numObjArr[X, Y]; an empty cell reaches Press as
                // null and prints "no tile there".
                Press(GameMgr._Instance.numObjArr[int.Parse(words[1]), int.Parse(words[2])]);
                break;
            case "star":
                StarObj star = DestroyStarGameMgr._Instance.starObjArr[int.Parse(words[1]), int.Parse(words[2])];
                // The grid holds StarObj components, so a filled slot is turned into its
                // GameObject and an empty slot into null for Press.
                Press(star == null ? null : star.gameObject);
                break;
            case "send":
                GameObject target = GameObject.Find(words[1]);
                // A Button that is not interactable refuses the message, just as it refuses a tap.
                if (target == null) Console.WriteLine("no active object " + words[1]);
                else if (target.GetComponent<Button>() != null && !target.GetComponent<Button>().interactable) Console.WriteLine(words[1] + " is not interactable");
                else target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "pause":
            case "resume":
                // Every script receives OnApplicationPause with true for "pause" and false for
                // "resume".
                PlayerLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "offline":
            case "online":
                Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "screen":
                Print(GameObject.Find("Canvas").transform, 0);
                break;
            case "quit":
                // Scripts see OnApplicationQuit before PlayerPrefs is written to its file; false
                // then ends Program's read loop.
                PlayerLoop.Broadcast("OnApplicationQuit");
                PlayerPrefs.Save();
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    /// <summary>A tap on a tile or star: its Button calls OnClickEvent.</summary>
    static void Press(GameObject button)
    {
        // A disabled button ignores the tap without a message, like a real Button.
        if (button == null) Console.WriteLine("no tile there");
        else if (button.GetComponent<Button>().interactable) button.SendMessage("OnClickEvent");
    }

    /// <summary>The visible UI: each active object with its sprite, text, slider or sound.</summary>
    static void Print(Transform t, int depth)
    {
        // The check sits before the children loop, so an inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        Image image = t.GetComponent<Image>();
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        AudioSource audio = t.GetComponent<AudioSource>();
        // Two spaces per depth, then the name and any parts: a Text "0%" at depth 2 prints as '
        // ProgressText "0%"'.
        Console.WriteLine(new string(' ', depth * 2) + t.name
            + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "")
            + (text != null ? " \"" + text.text + "\"" : "")
            + (slider != null ? " slider " + slider.value.ToString(CultureInfo.InvariantCulture) : "")
            + (audio != null && audio.clip != null ? " sound " + audio.clip.name + (audio.mute ? " (mute)" : "") : ""));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
