// The host's part, as the Unity player does it: loads "Menu" first, then runs frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
// Engine.Start runs the builder stored under "Menu" in SceneManager.builders; a missing key throws
// KeyNotFoundException.
Engine.Start("Menu");
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // The rest of the line after the command word, so "press Left Shift" gives the name "Left
    // Shift".
    string name = string.Join(" ", words.Skip(1));
    switch (words[0])
    {
        case "frames":
            // words[1] has to be an integer; 0 or less runs no frame, and a quit request ends the
            // run early.
            for (int i = int.Parse(words[1]); i > 0 && !Application.quitRequested; i--) Engine.Frame();
            break;
        case "press":
            Input.Press(name);
            break;
        case "release":
            Input.Release(name);
            break;
        case "axis":
            // The last word is the value and the words before it are the name: "axis Move X 0.5"
            // sets "Move X" to 0.5, read with a dot in any locale.
            Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), float.Parse(words[^1], CultureInfo.InvariantCulture));
            break;
        case "show":
            Show();
            break;
        default:
            Console.WriteLine("commands: frames N, press NAME, release NAME, axis NAME VALUE, show");
            break;
    }
}
if (Application.quitRequested) Console.WriteLine("quit");

// Each active object as the renderer would draw it.
static void Show()
{
    foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject>())
    {
        Vector3 p = o.transform.position, scale = o.transform.localScale;
        string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text;
        string sprite = o.GetComponent<SpriteRenderer>()?.sprite?.name;
        // Scale is printed only when x or y differs from 1, e.g. "Ship (1.50, -2.00) scale (2.00,
        // 2.00)".
        Console.WriteLine(FormattableString.Invariant($"{o.name} ({p.x:0.00}, {p.y:0.00})")
            + (text != null ? $" text \"{text}\"" : "") + (sprite != null ? $" sprite {sprite}" : "")
            + (scale.x != 1 || scale.y != 1 ? FormattableString.Invariant($" scale ({scale.x:0.00}, {scale.y:0.00})") : ""));
    }
}
