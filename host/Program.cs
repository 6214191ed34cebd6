// The console host: plays the phone's part for the game scene that the start builds. It runs
// frames, turns typed commands into touches, the back key, app pauses and button clicks, and
// prints one line for `look`. Commands are listed in README.md.
using System;
using System.Globalization;
using System.Linq;
using CoinRush.Components;
using CoinRush.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        GameScene.Load();
        Engine.Run(1.5f);
        Console.WriteLine("> ready: type `tap` to start, `look` to see the game, `quit` to leave");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                Execute(words[0], words.Length > 1 ? string.Join(" ", words.Skip(1)) : "");
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException)
            {
                Console.WriteLine("> " + e.Message);
            }
        }
        Engine.Quit();
    }

    static void Execute(string command, string argument)
    {
        // Touches made with `touch` take their x from the argument, and their y is always the
        // vertical middle of the screen.
        var middle = Screen.height / 2f;
        switch (command)
        {
            // `wait` and `look` return before the trailing Engine.Frame. Every other command runs
            // one more frame after its input, so the game reads that input before the next prompt.
            case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); return;
            case "touch": Engine.SetPointer(true, new Vector3(float.Parse(argument, CultureInfo.InvariantCulture), middle, 0)); break;
            // Releasing keeps the pointer wherever the last press put it, so only the button state
            // changes.
            case "release": Engine.SetPointer(false, Input.mousePosition); break;
            // Press at the screen centre, run one frame, then release. The frame at the end of
            // Execute lets the game see the press and the release in separate frames.
            case "tap":
                Engine.SetPointer(true, new Vector3(Screen.width / 2f, middle, 0));
                Engine.Frame();
                Engine.SetPointer(false, Input.mousePosition);
                break;
            // Escape is held for exactly one frame, as a single back-key press.
            case "back":
                Engine.SetKey(KeyCode.Escape, true);
                Engine.Frame();
                Engine.SetKey(KeyCode.Escape, false);
                break;
            // Any argument other than "on", including none, unpauses.
            case "pause": Engine.ApplicationPause(argument == "on"); break;
            case "click": Click(argument); break;
            case "type": Type(argument); break;
            case "look": Console.WriteLine("> " + Look()); return;
            default: throw new FormatException("unknown command: " + command);
        }
        Engine.Frame();
    }

    // The button on the top screen wins when several active objects share the name.
    static void Click(string name)
    {
        // Only active objects count, so a button on a hidden screen is never clicked even when its
        // name matches.
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>()
            .Where(b => b.name == name && b.gameObject.activeInHierarchy).ToList();
        var screens = LevelInterfaceManager.Instance.activeScreens;
        // FindLastIndex gives the highest stack index among the screens that contain the button,
        // or -1 when none does, so such buttons sort last. For example, with activeScreens [Menu,
        // Settings], a "Close" under Settings (1) beats one under Menu (0). OrderByDescending is
        // stable, so ties keep FindObjectsOfType's order.
        var button = buttons.OrderByDescending(b => screens.FindLastIndex(s => s != null && Under(b.transform, s.transform)))
            .FirstOrDefault() ?? throw new InvalidOperationException("no active button named " + name);
        try
        {
            // The event data has no EventSystem behind it; only the button's own click handling
            // runs.
            button.OnPointerClick(new PointerEventData(null));
        }
        catch (Exception e)
        {
            // As the engine's event system does: a fault in a click handler is logged.
            Debug.LogException(e);
        }
    }

    // `type NAME TEXT`: the InputField on the active object named NAME gets TEXT.
    static void Type(string argument)
    {
        // Splitting into at most two parts keeps every space inside TEXT. With no TEXT, the field
        // is cleared to "".
        var words = argument.Split(' ', 2);
        var field = UnityEngine.Object.FindObjectsOfType<InputField>()
            .FirstOrDefault(f => f.name == words[0] && f.gameObject.activeInHierarchy)
            ?? throw new InvalidOperationException("no active input field named " + words[0]);
        field.text = words.Length > 1 ? words[1] : "";
    }

    /// <summary>
    /// The walk starts at the child itself, so a transform counts as under itself. It stops when it
    /// passes the root, whose parent is null.
    /// </summary>
    static bool Under(Transform child, Transform parent)
    {
        for (var t = child; t != null; t = t.parent)
        {
            if (t == parent) return true;
        }
        return false;
    }

    static string Look()
    {
        var coin = Coin.Instance;
        var ui = LevelInterfaceManager.Instance;
        // The start menu and the tutorial HUD are listed even when they are not on the screen
        // stack. Distinct drops them once when they are also stacked, and only objects that are
        // active themselves are named.
        var open = new[] { ui.StartRunMenu, ui.TutorialHud }.Where(s => s != null && s.activeSelf)
            .Concat(ui.activeScreens.Where(s => s != null && s.activeSelf)).Distinct().Select(s => s.name);
        var p = coin.transform.position;
        // InvariantCulture keeps '.' as the decimal point whatever the machine's locale. The level
        // shown is LevelFunnelManager.CurrentLevel plus one.
        return string.Format(CultureInfo.InvariantCulture,
            "coin ({0:0.00}, {1:0.00}, {2:0.00}) heading {3:0} | screens [{4}] | level {5} | time scale {6} | alive {7}",
            p.x, p.y, p.z, coin.transform.eulerAngles.y, string.Join(", ", open),
            RunManager.Instance.GetComponent<LevelFunnelManager>().CurrentLevel + 1, Time.timeScale, coin.alive);
    }
}
