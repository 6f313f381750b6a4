// The player's side: each typed line is a click, a tap, a key, a wait or a look at the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// One frame at 60 per second. Every command except show and wait ends by running one such
    /// frame.
    /// </summary>
    public const float Step = 1f / 60;

    /// <summary>Runs one typed line, then a frame.</summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line returns here without running a
        // frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "show":
                    Show();
                    return;
                case "wait":
                    // Seconds are turned into frames and rounded, so "wait 0.5" gives 0.5 / (1/60)
                    // = 30 frames. A real sleep of one frame's length follows each frame so that
                    // pending HTTP requests can finish. Wait returns before the closing frame
                    // below.
                    for (int frame = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Step); frame > 0; frame--)
                    {
                        Engine.Frame(Step);
                        Thread.Sleep(TimeSpan.FromSeconds(Step));
                    }
                    return;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "toggle":
                    Toggle toggle = Named(words[1]).GetComponent<Toggle>();
                    // A disabled toggle is left unchanged. An enabled one is only set on, never
                    // flipped off.
                    if (toggle.enabled) toggle.isOn = true;
                    break;
                default:
                    Click(words);
                    break;
            }
        }
        catch (Exception e)
        {
            // Failures from method.Invoke arrive wrapped in TargetInvocationException, so the
            // inner message is printed. The frame below still runs after any error.
            Console.WriteLine("? " + (e.InnerException ?? e).Message);
        }
        Engine.Frame(Step);
    }

    /// <summary>As a button's OnClick: a public method of the component of that type, else of the object of that name or one of its components.</summary>
    static void Click(string[] words)
    {
        // These are the components whose type name is the first word, with those on active objects
        // first. OrderBy keeps creation order among equals.
        IEnumerable<object> owners = Engine.objects.OrderBy(o => !o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).Where(c => c.GetType().Name == words[0]);
        GameObject named = Engine.objects.Any(o => o.name == words[0]) ? Named(words[0]) : null;
        // The object of that name comes after those components, then its own components. A word
        // that is both a type name and an object name therefore goes to the type first.
        if (named != null) owners = owners.Append(named).Concat(named.GetComponents<Component>());
        foreach (object owner in owners)
        {
            // GetMethods gives public methods only, inherited ones included. The first one with
            // that name and as many parameters as the remaining words wins, so "panel SetActive
            // False" calls GameObject.SetActive(false).
            MethodInfo method = owner.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
            if (method != null)
            {
                method.Invoke(owner, method.GetParameters().Select((p, i) => Argument(p.ParameterType, words[i + 2])).ToArray());
                return;
            }
        }
        Console.WriteLine("? " + words[0] + " has no " + words[1] + " with " + (words.Length - 2) + " arguments");
    }

    static object Argument(Type type, string word)
    {
        if (type == typeof(GameObject)) return Named(word);
        // First throws when the named object has no component of that type, and Run prints the
        // error.
        if (typeof(Component).IsAssignableFrom(type)) return Named(word).GetComponents<Component>().First(type.IsInstanceOfType);
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The object with that name, an active one first, as a button's reference would hold it.</summary>
    public static GameObject Named(string name)
    {
        // First throws InvalidOperationException when no object has that name, and Run prints its
        // message after "? ".
        return Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.scenes[Application.loadedLevel]);
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList()) Show(root.transform, 1);
    }

    static void Show(Transform transform, int depth)
    {
        GameObject shown = transform.gameObject;
        // Recursion stops at any object whose activeSelf is false, so only the active-in-hierarchy
        // tree prints. For example, an on toggle at depth 2 prints as four spaces, then "Toggle
        // [x]".
        if (!shown.activeSelf) return;
        Text text = shown.GetComponent<Text>();
        Toggle toggle = shown.GetComponent<Toggle>();
        Console.WriteLine(new string(' ', 2 * depth) + shown.name + (text != null ? " \"" + text.text + "\"" : "") + (toggle != null ? (toggle.isOn ? " [x]" : " [ ]") : ""));
        foreach (Transform child in transform) Show(child, depth + 1);
    }
}
