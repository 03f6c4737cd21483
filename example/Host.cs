/*
 * Drives the game from standard input, one command per line. "wait" runs frames and "mouse" moves
 * the pointer at once. "click", "scroll" and "key" queue input that Input.Next hands to scripts on
 * the next frame. "press" calls a named button's listeners between frames, and "show" prints the
 * active object tree. Start registers the scene builders and boots scene 0, and Main reads
 * commands until input ends or a script calls Application.Quit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the Unity player: builds the scenes, runs the frames, feeds the input devices
/// from typed commands and prints what the screen shows.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
        if (Engine.quit) Console.WriteLine("the game has quit");
    }

    /// <summary>Registers the scenes and builds the menu.</summary>
    public static void Start()
    {
        // Makes number parsing and the F2 output in show use a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes.Clear();
        // Indices 1 and 2 run the same builder, so both levels start with identical contents.
        Engine.scenes.AddRange(new Action[] { Scenes.Menu, Scenes.Level, Scenes.Level });
        // Boot discards whatever an earlier Start built, so Start can be called again for a fresh
        // game.
        Engine.Boot(0);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        // This is how many numeric words each command needs, and extra words are ignored. "click
        // 400" yields one number, fails the length check below and is rejected.
        int count = words[0] switch { "wait" or "scroll" => 1, "mouse" or "click" => 2, _ => 0 };
        // A word that does not parse becomes NaN, so the check below catches it.
        float[] numbers = words.Skip(1).Take(count).Select(w => float.TryParse(w, out float f) ? f : float.NaN).ToArray();
        if (numbers.Length < count || numbers.Any(float.IsNaN))
        {
            Console.WriteLine($"bad number in: {line}");
            return;
        }
        switch (words[0])
        {
            case "wait":
                // Runs seconds / fixedDeltaTime frames, so "wait 1" runs 50 frames, and it stops
                // early once a script quits.
                for (int i = 0; i < Math.Round(numbers[0] / Time.fixedDeltaTime) && !Engine.quit; i++) Engine.Frame();
                break;
            case "mouse":
                Engine.Point(numbers[0], numbers[1]);
                break;
            case "click":
                Engine.Point(numbers[0], numbers[1]);
                Engine.Click();
                break;
            case "scroll":
                Engine.Scroll(numbers[0]);
                break;
            case "key" when Enum.TryParse(rest, out KeyCode key):
                Engine.Press(key);
                break;
            case "key":
                Console.WriteLine($"unknown key: {rest}");
                break;
            case "press":
                // Calls the listeners directly, without pointer or frame. A button built with
                // usable false, such as Next Level, is refused until something makes it
                // interactable.
                if (!Engine.ClickButton(rest)) Console.WriteLine($"no usable button named {rest}");
                break;
            case "show":
                Console.WriteLine($"level {Application.loadedLevel}");
                foreach (GameObject root in Engine.roots) Show(root.transform, "");
                break;
            default:
                Console.WriteLine($"unknown command: {line}");
                break;
        }
    }

    static void Show(Transform t, string indent)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeSelf) return;
        var line = new StringBuilder($"{indent}{t.gameObject.name} {t.position}");
        if (t.localScale != Vector3.one) line.Append($" scale {t.localScale}");
        // The identity rotation has |w| = 1. The level camera, turned 90° about x, has w ≈ 0.71,
        // so its angles are printed.
        if (Math.Abs(t.rotation.w) < 0.99999f) line.Append($" turned {t.rotation.eulerAngles}");
        if (t.GetComponent<Text>() is Text text) line.Append($" text \"{text.text}\"");
        if (t.GetComponent<CanvasGroup>() is CanvasGroup group) line.Append($" alpha {group.alpha:F2}");
        if (t.GetComponent<Button>() is Button button) line.Append(button.interactable ? " usable" : " not usable");
        if (t.GetComponent<AudioSource>() is AudioSource source) line.Append($" volume {source.volume:F2}");
        if (t.GetComponent<ParticleSystem>() is ParticleSystem particles) line.Append($" particles {particles.particleCount}");
        if (t.GetComponent<Rigidbody>() is Rigidbody body && body.isKinematic) line.Append(" kinematic");
        if (t.GetComponent<Renderer>() is Renderer renderer) line.Append($" material alpha {renderer.material.color.a:F2}");
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
