using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. Builds the scenes, then runs frames between typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.file = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
        Scenes.register();
        Engine.Build("SPLASH");
        string line;
        while ((line = Console.ReadLine()) != null && command(line)) { }
        PlayerPrefs.Save();
    }

    static Touch touch(TouchPhase phase, float dx = 0, float dy = 0)
    {
        return new Touch { phase = phase, position = new Vector2(Screen.width / 2, Screen.height / 2), deltaPosition = new Vector2(dx, dy) };
    }

    // One command; false on quit.
    public static bool command(string line)
    {
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        float f(int i) { return float.Parse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture); }
        bool bad = a.Length < (a[0] == "wait" ? 2 : a[0] == "swipe" || a[0] == "call" ? 3 : 0)
            || (a[0] == "wait" || a[0] == "swipe") && a.Skip(1).Any(s => !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
        switch (bad ? "" : a[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(f(1));
                break;
            case "tap":
                Input.Push(touch(TouchPhase.Began));
                Input.Push(touch(TouchPhase.Ended));
                Engine.Run(2 / 60f);
                break;
            case "swipe":
                Input.Push(touch(TouchPhase.Began));
                for (int i = 0; i < 5; i++) Input.Push(touch(TouchPhase.Moved, f(1) / 5, f(2) / 5));
                Input.Push(touch(TouchPhase.Ended));
                Engine.Run(7 / 60f);
                break;
            case "call":
                call(a[1], a[2], a.Length > 3 ? a[3] : null);
                break;
            case "look":
                look(a.Length > 1 ? a[1] : null);
                break;
            default:
                Console.WriteLine("commands: wait S, tap, swipe DX DY, call OBJECT METHOD [ARG], look [OBJECT], quit");
                break;
        }
        return true;
    }

    // What a button's onClick does: the method on a script of the active object so named, or else
    // of the first active script of that type.
    static void call(string target, string method, string arg)
    {
        GameObject go = GameObject.Find(target);
        Type type = typeof(pGame).Assembly.GetType(target);
        MonoBehaviour script = go != null
            ? go.GetComponents<MonoBehaviour>().FirstOrDefault(m => m.GetType().GetMethod(method) != null)
            : type != null ? Object.FindObjectsOfType(type).FirstOrDefault() as MonoBehaviour : null;
        MethodInfo mi = script == null ? null : script.GetType().GetMethod(method);
        if (mi == null)
        {
            Console.WriteLine("no " + target + "." + method);
            return;
        }
        Button button = script.GetComponent<Button>();
        if (button != null && !(button.enabled && button.interactable))
        {
            Console.WriteLine("button " + target + " is off");
            return;
        }
        try
        {
            mi.Invoke(script, mi.GetParameters().Select((p, i) => i == 0 && arg != null
                ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            Console.WriteLine("bad argument for " + target + "." + method);
        }
    }

    static void look(string target)
    {
        if (target == null)
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            foreach (Text t in Object.FindObjectsOfType(typeof(Text)))
                Console.WriteLine("  " + t.name + ": " + t.text);
            return;
        }
        GameObject go = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(o => o.name == target);
        if (go == null)
        {
            Console.WriteLine("no " + target);
            return;
        }
        Image image = go.GetComponent<Image>();
        Text text = go.GetComponent<Text>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        Renderer rend = go.GetComponent<Renderer>();
        string color = image != null ? image.color.ToString() : text != null ? text.color.ToString()
            : sprite != null ? sprite.color.ToString() : rend != null ? rend.material.color.ToString() : "-";
        Console.WriteLine(target + " position " + go.transform.position + " rotation " + go.transform.eulerAngles
            + (go.activeInHierarchy ? " active" : " inactive") + " colour " + color);
    }
}
