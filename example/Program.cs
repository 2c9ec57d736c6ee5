/*
 * Runs the game's scenes from text commands: Main registers the scenes and prefabs, shows the
 * menu, then hands each input line, split into words, to Run. Run turns each command into a
 * StandIn call or a SceneManager call. Call runs a public component method through reflection,
 * converting each word with Convert, and Show prints every object with the text or sprite it
 * displays. PlayerPrefs are saved once, after input ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes and prefabs, loads Scenes/Menu, runs a frame, then reads one
/// command a line from standard input (see README). Saved prefs go to the file named by the first
/// argument, prefs.json by default.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        StandIn.PrefsFile = args.Length > 0 ? args[0] : "prefs.json";
        Scenes.Register();
        StandIn.Load("Scenes/Menu");
        StandIn.Step(1 / 60f);
        string line;
        // The loop ends at end of input or on a line that is exactly quit once trimmed; "quit now"
        // does not end it and is reported as an unknown command.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        // A blank or all-space line splits into no words, because empty entries are removed, so it
        // is ignored.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                StandIn.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                // The coordinates are used only when both are given: "tap 100" has two words, so
                // it taps the default 480, 540 and ignores 100.
                StandIn.Tap(words.Length > 2 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 480,
                    words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 540);
                // One 1/60 s step follows the tap, so its effects can show before the next
                // command.
                StandIn.Step(1 / 60f);
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "load":
                // No frame is stepped here; the new scene runs only on a later wait, tap or hit.
                SceneManager.LoadScene(words[1]);
                break;
            case "hit":
                GameObject a = Find(words[1]), b = Find(words[2]);
                // Find has already printed the missing name; no contact is made and no frame is
                // stepped.
                if (!a || !b) return;
                StandIn.Contact(a, b);
                StandIn.Step(1 / 60f);
                break;
            case "show":
                Show();
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value);
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static GameObject Find(string name)
    {
        GameObject o = GameObject.Find(name);
        if (!o) Console.WriteLine("no object " + name);
        return o;
    }

    /// <summary>What a button's click does: a public method of a component of the object.</summary>
    static void Call(string objectName, string methodName, string[] args)
    {
        GameObject o = Find(objectName);
        if (!o) return;
        foreach (Component component in o.Components)
        {
            // Matching is by name and parameter count only, over the public methods GetMethods
            // returns, inherited ones included, so overloads with the same count are not told
            // apart.
            MethodInfo method = component.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) continue;
            // Each word is converted to its parameter's type in order, e.g. "call Dragon setSpeed
            // 3" passes the int 3 to a method whose one parameter is an int.
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try
            {
                object result = method.Invoke(component, values);
                // Only non-void results are printed; a null result prints an empty line.
                if (method.ReturnType != typeof(void)) Console.WriteLine(result);
            }
            catch (TargetInvocationException e)
            {
                // Only exceptions thrown inside the invoked method arrive wrapped like this; the
                // type name and message of the inner one are printed.
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            // The search stops at the first component that has a match, even if later components
            // also have one.
            return;
        }
        Console.WriteLine("no method " + methodName + " on " + objectName);
    }

    /// <summary>
    /// Enums are parsed by name, bool accepts True or false in any case, and int and float use the
    /// invariant culture. Any other parameter type receives the word as a string.
    /// </summary>
    static object Convert(string value, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, value);
        if (type == typeof(bool)) return bool.Parse(value);
        if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
        return value;
    }

    static void Show()
    {
        Console.WriteLine(StandIn.SceneName);
        foreach (GameObject o in StandIn.Objects)
        {
            Text text = o.GetComponent<Text>();
            TMP_Text textPro = o.GetComponent<TMP_Text>();
            // An Image's sprite is used first; the SpriteRenderer's sprite only if there is no
            // Image or its sprite is null.
            Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            // An enabled Text wins over an enabled TMP_Text, which wins over a sprite. For
            // TMP_Text "Hello" with maxVisibleCharacters 3 it prints "(3 visible)"; with the
            // default 99999 it prints 5.
            string what = text && text.enabled ? " \"" + text.text + "\""
                : textPro && textPro.enabled ? " \"" + textPro.text + "\" (" + Math.Min(textPro.maxVisibleCharacters, textPro.text.Length) + " visible)"
                : sprite ? " [" + sprite.name + "]" : "";
            Console.WriteLine("  " + o.name + what);
        }
    }
}
