/*
 * Turns text lines into simulated player input. Execute splits a line into words and dispatches on
 * the first one: pointer, key, wait and show go through Host, and button presses go to Click.
 * Click finds a script by object name among the active components Host reports and invokes its
 * public method by reflection. Show prints an object's state and texts through Host.Print. Input
 * commands are followed by one Host.Step, and lines that fail to parse are reported and skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One typed command a line: what a player's taps, keys and eyes do. Tests call Execute too.
/// </summary>
public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line, then a frame; false on "quit".</summary>
    public static bool Execute(string line)
    {
        // Runs of spaces between words are harmless because empty entries are dropped; tabs are
        // not separators.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are treated as comments and return true without a
        // step.
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "click": Click(w[1], w[2], w.Skip(3).ToArray()); break;
                case "down": Host.PointerDown(new Vector2(F(w[1]), F(w[2]))); break;
                case "move": Host.PointerMove(new Vector2(F(w[1]), F(w[2]))); break;
                case "up": Host.PointerUp(); break;
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                // wait and show return at once, so they skip the Host.Step that input commands get
                // at the end.
                case "wait": Host.Run(F(w[1])); return true;
                case "show": Show(w[1]); return true;
                default: Console.WriteLine("unknown command: " + w[0]); return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException
            || e is InvalidCastException || e is OverflowException)
        {
            // Only the listed parse and argument failures land here, and any other exception
            // propagates out of Execute. A bad line does not step the host.
            Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            return true;
        }
        Host.Step();
        return true;
    }

    /// <summary>
    /// A comma decimal such as 1,5 throws FormatException, which Execute reports as a bad command.
    /// </summary>
    static float F(string s) { return float.Parse(s, Inv); }

    /// <summary>A UI button press: the public method on a script of the named active object.</summary>
    public static void Click(string objectName, string method, params string[] args)
    {
        foreach (MonoBehaviour mb in Host.ActiveComponents<MonoBehaviour>())
        {
            if (mb.gameObject.name != objectName) continue;
            Button button = mb.GetComponent<Button>();
            // A disabled Button on the first matching object ends the click outright, even if
            // another object with the same name exists.
            if (button != null && !button.enabled) { Console.WriteLine(objectName + " is disabled"); return; }
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Methods match by name and parameter count only. With equal-count overloads, the
                // first one reflection lists is taken, and a failed conversion is not retried on
                // the next.
                if (m.Name != method || ps.Length != args.Length) continue;
                object[] values = new object[args.Length];
                // Conversion uses the invariant culture, e.g. "click Shop Buy 3" passes the int 3
                // to Buy(int). A bad value throws into Execute's handler.
                for (int i = 0; i < args.Length; i++) values[i] = Convert.ChangeType(args[i], ps[i].ParameterType, Inv);
                // Exceptions thrown inside the invoked method arrive wrapped and are printed, not
                // rethrown, so Execute still steps afterwards.
                try { m.Invoke(mb, values); }
                catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
                return;
            }
        }
        // A button can also switch an object on or off (GameObject.SetActive), e.g. a popup's close.
        GameObject go = Host.Find(objectName);
        // Handles buttons wired to GameObject.SetActive. Host.Find can reach an object that no
        // active script matched, e.g. "click QuitPopup SetActive false".
        if (method == "SetActive" && go != null && args.Length == 1) { go.SetActive(bool.Parse(args[0])); return; }
        Console.WriteLine("no active object " + objectName + " with a button method " + method);
    }

    /// <summary>Prints the object (each active one of that name, else the first), whether it is active, and its active texts.</summary>
    public static void Show(string objectName)
    {
        List<GameObject> found = Host.ActiveComponents<Transform>().Where(t => t.name == objectName).Select(t => t.gameObject).ToList();
        // With no active match, it falls back to what Host.Find returns, so an inactive object can
        // still be reported.
        if (found.Count == 0 && Host.Find(objectName) != null) found.Add(Host.Find(objectName));
        if (found.Count == 0) Host.Print(objectName + ": none");
        foreach (GameObject go in found)
        {
            Vector3 p = go.transform.position;
            Host.Print(string.Format(Inv, "{0}: {1} at ({2:F2}, {3:F2})", objectName,
                go.activeInHierarchy ? "active" : go.activeSelf ? "under an inactive parent" : "inactive", p.x, p.y));
            SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer>();
            if (sr != null && sr.sprite != null) Host.Print("  sprite: " + sr.sprite.name);
            // The tint line appears only when the RGB differs from white; alpha is not checked.
            if (sr != null && (sr.color.r != 1f || sr.color.g != 1f || sr.color.b != 1f))
                Host.Print(string.Format(Inv, "  tint: ({0:F2}, {1:F2}, {2:F2})", sr.color.r, sr.color.g, sr.color.b));
            foreach (Image i in go.GetComponentsInChildren<Image>())
                if (i.sprite != null) Host.Print("  " + i.gameObject.name + ": image " + i.sprite.name);
            foreach (Text t in go.GetComponentsInChildren<Text>())
                if (!string.IsNullOrEmpty(t.text)) Host.Print("  " + t.gameObject.name + ": " + t.text.Replace("\n", " "));
            foreach (Button b in go.GetComponentsInChildren<Button>())
                if (!b.enabled) Host.Print("  " + b.gameObject.name + ": disabled");
            foreach (TextMesh t in go.GetComponentsInChildren<TextMesh>())
                if (!string.IsNullOrEmpty(t.text)) Host.Print("  " + t.gameObject.name + ": " + t.text.Replace("\n", " "));
        }
    }
}
