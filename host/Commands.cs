/*
 * Turns one typed line into engine input and frame steps. Run splits the line into words, hands
 * them to Execute, and reports whether the host should keep reading. Execute maps each command
 * onto key presses through Input, direct calls on scene objects found by Engine.Find, or plain
 * waiting. It then advances the engine with Frames, so the effect has happened before the next
 * line is read. Bad words, missing objects or missing arguments are logged as one error line and
 * still cost a frame, so the command stream keeps its timing.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: load, key, hold, wait, click, hover, leave, swipe, select, send, show, exit.
/// Each runs at least one frame; an unknown command or object prints an error line.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line; false once the host should end.</summary>
    public static bool Run(string line)
    {
        // Repeated spaces give no empty words, so "key  A" still has the key at w[1].
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (w.Length == 0) return true;
        // exit ends the host before anything is executed or any frame runs.
        if (w[0] == "exit") return false;
        try
        {
            Execute(w);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // ArgumentException messages are written for the user and are printed as they are. The
            // other caught types come from a missing word ("hold A" has no w[2] and gives
            // IndexOutOfRangeException), a bad number or a missing component, and print the whole
            // line instead. Exception types not listed are not caught.
            Debug.LogError(e is ArgumentException ? e.Message : $"cannot run '{line}'");
            Frames(1);
        }
        // A command that makes the game quit also ends the host, just as exit does.
        return !Engine.QuitRequested;
    }

    private static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "load":
                // The scene is built at the end of the first frame and starts in the second.
                SceneManager.LoadScene(w[1]);
                Frames(2);
                break;
            case "key":
            case "hold":
                // The key is checked before pressing, so an unknown key name leaves nothing held.
                CheckKey(w[1]);
                Input.Press(w[1]);
                // key holds for one frame, while hold converts seconds to frames: "hold A 0.5"
                // keeps A held for 25 frames. One more frame runs after the release so scripts can
                // see the key go up.
                Frames(w[0] == "key" ? 1 : FramesFor(w[2]));
                Input.Release(w[1]);
                Frames(1);
                break;
            case "wait":
                Frames(FramesFor(w[1]));
                break;
            case "click":
                Click(Active(w[1]));
                Frames(1);
                break;
            case "hover":
                Active(w[1]).GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
                Frames(1);
                break;
            case "leave":
                Active(w[1]).GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
                Frames(1);
                break;
            case "swipe":
                // The pointer goes down at the origin for one frame, then jumps to the given point
                // as the button is released. So "swipe 3 0" reads as a drag from (0, 0) to (3, 0).
                Input.pointer = Vector2.zero;
                Input.Press("Mouse0");
                Frames(1);
                Input.pointer = new Vector2(Number(w[1]), Number(w[2]));
                Input.Release("Mouse0");
                Frames(1);
                break;
            case "select":
                // This uses Any rather than Active, so an inactive dropdown can still be set.
                Any(w[1]).GetComponent<TMP_Dropdown>().value = int.Parse(w[2], CultureInfo.InvariantCulture);
                Frames(1);
                break;
            case "send":
                // What a scene's events would call; they reach inactive objects too.
                Any(w[1]).SendMessage(w[2], w.Length > 3 ? Number(w[3]) : null);
                Frames(1);
                break;
            case "show":
                Frames(1);
                // The frame runs first, so the printed state includes this frame's updates.
                Show();
                break;
            default:
                throw new ArgumentException($"unknown command '{w[0]}'");
        }
    }

    /// <summary>Runs frames until the count is done or the game has quit.</summary>
    public static void Frames(int count)
    {
        // The loop stops early once the game quits, so a long wait after quitting runs no further
        // frames.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>
    /// Rounds to the nearest whole frame, with a minimum of one. "0.5" gives 0.5 / 0.02 = 25
    /// frames, and "0.001" rounds to 0 and becomes 1.
    /// </summary>
    private static int FramesFor(string seconds) => Math.Max(1, (int)Math.Round(Number(seconds) / Engine.FrameTime));

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static void CheckKey(string key)
    {
        // A name is accepted if either the input system's Key or the legacy KeyCode defines it, so
        // a key read through either API can be pressed.
        if (!Enum.IsDefined(typeof(Key), key) && !Enum.IsDefined(typeof(KeyCode), key)) throw new ArgumentException($"unknown key '{key}'");
    }

    private static GameObject Any(string name) => Engine.Find(name) ?? throw new ArgumentException($"no object '{name}'");

    private static GameObject Active(string name)
    {
        GameObject go = Any(name);
        // click, hover and leave refuse inactive objects, while select and send reach any object
        // found by name.
        return go.activeInHierarchy ? go : throw new ArgumentException($"object '{name}' is not active");
    }

    /// <summary>A button's onClick, else OnMouseDown of an object with a collider.</summary>
    private static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        // A Button wins if there is one. Otherwise an object with a Collider2D is sent OnMouseDown
        // as a message, so every script on it with that method runs.
        if (button) button.onClick.Invoke();
        else if (go.GetComponent<Collider2D>()) go.SendMessage("OnMouseDown");
        else throw new ArgumentException($"nothing to click on '{go.name}'");
    }

    private static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // Prints the scene name, then every Text, TextMeshProUGUI and Slider value and every
        // Rigidbody2D position as "name: value", grouped by type. Within a type the order is
        // whatever the unsorted FindObjectsByType gives.
        foreach (Text t in UnityEngine.Object.FindObjectsByType<Text>(FindObjectsSortMode.None)) Console.WriteLine($"{t.name}: {t.text}");
        foreach (TextMeshProUGUI t in UnityEngine.Object.FindObjectsByType<TextMeshProUGUI>(FindObjectsSortMode.None)) Console.WriteLine($"{t.name}: {t.text}");
        foreach (Slider s in UnityEngine.Object.FindObjectsByType<Slider>(FindObjectsSortMode.None))
            Console.WriteLine($"{s.name}: {s.value.ToString(CultureInfo.InvariantCulture)}");
        foreach (Rigidbody2D rb in UnityEngine.Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None))
            Console.WriteLine($"{rb.name}: {(Vector2)rb.transform.position}");
    }
}
