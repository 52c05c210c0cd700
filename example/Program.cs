// Plays Unity's part for the game: one GameObject with GameMgr, frames of 1/30 s stepped with
// EngineLoop.Step, and the player's touches and keys read as commands from standard input.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Commands run one at a time on the main thread: each changes input or sends an event, and then at
/// most one 1/30 s frame is stepped, so game state moves only when a command asks it to.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame lasts 1/30 s, about 0.0333 s; every EngineLoop.Step here uses this length.
    /// </summary>
    private const float Frame = 1f / 30f;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // One frame is stepped before the first prompt, so the game has run a frame before any
        // command arrives.
        new GameObject("GameMgr").AddComponent<GameMgr>();
        EngineLoop.Step(Frame);
        Console.WriteLine("Commands: tick [seconds], show, click <path>, drag <path> <dx>, key, open <WindowClass>, add <line>, quit");
        string line;
        // The loop ends when the game asks to quit, when standard input ends (ReadLine gives null)
        // or on the quit command.
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, the command word and the rest kept whole
            // with its spaces; for example "drag Root/Button 40" gives "drag" and "Root/Button
            // 40".
            string[] args = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
                continue;
            string rest = args.Length > 1 ? args[1] : string.Empty;
            try
            {
                if (args[0] == "quit")
                    break;
                Run(args[0], rest);
            }
            catch (Exception e)
            {
                // A failing command prints its error and the loop goes on; exceptions thrown
                // inside a method called by reflection (the open command) arrive wrapped in
                // TargetInvocationException, so the inner exception is printed instead.
                Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
    }

    private static void Run(string command, string rest)
    {
        switch (command)
        {
            case "tick":
                // With no argument one frame is stepped; otherwise whole frames are stepped while
                // t is below seconds minus 0.0001, which stops float rounding from adding a frame:
                // "tick 1" steps 30 frames, and "tick 0.05" steps 2 because a part frame rounds
                // up.
                float seconds = rest.Length == 0 ? Frame : float.Parse(rest, CultureInfo.InvariantCulture);
                for (float t = 0f; t < seconds - 0.0001f && !EngineLoop.quitRequested; t += Frame)
                    EngineLoop.Step(Frame);
                return;
            case "show":
                foreach (GameObject root in EngineLoop.Roots)
                    if (root.activeInHierarchy && root.GetComponent<UIPanel>() != null)
                        Show(root.transform, 0);
                return;
            case "click":
                UICamera.Notify(Touchable(rest), "OnClick", null);
                break;
            case "drag":
                // The last space splits the path from dx, so a path may contain spaces; with no
                // space, split is -1, Substring throws and Main prints the error.
                int split = rest.LastIndexOf(' ');
                GameObject dragged = Touchable(rest.Substring(0, split));
                // The drag starts at the origin and ends at (dx, 0, 0), so the handlers see a
                // horizontal move of dx.
                Input.mousePosition = Vector3.zero;
                UICamera.Notify(dragged, "OnDragStart", null);
                Input.mousePosition = new Vector3(float.Parse(rest.Substring(split + 1), CultureInfo.InvariantCulture), 0f, 0f);
                UICamera.Notify(dragged, "OnDragEnd", null);
                break;
            case "key":
                // anyKey is true for exactly one stepped frame and then released; return skips the
                // step at the end of Run.
                Input.anyKey = true;
                EngineLoop.Step(Frame);
                Input.anyKey = false;
                return;
            case "open":
                // The type needs its full name and GetType throws when it is missing;
                // FlattenHierarchy also finds a static Instance declared on a base class, and Open
                // must take no parameters.
                Type window = typeof(GameMgr).Assembly.GetType(rest, true);
                object instance = window.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
                window.GetMethod("Open", Type.EmptyTypes).Invoke(instance, null);
                break;
            case "add":
                EngineLoop.Place(rest);
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                return;
        }
        // Only click, drag, open and add reach here, so their effect is stepped for one frame;
        // tick, show, key and unknown commands return before it.
        EngineLoop.Step(Frame);
    }

    // A node can be touched when it is active and its collider, if any, is enabled.
    private static GameObject Touchable(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
            throw new ArgumentException("No active node " + path);
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider != null && !collider.enabled)
            throw new ArgumentException(path + " cannot be touched now");
        return go;
    }

    /// <summary>
    /// Each level indents two more spaces, the string of each UIRect or UIProgressBar component is
    /// added in brackets, and children whose own active flag is off are skipped with their whole
    /// subtree.
    /// </summary>
    private static void Show(Transform node, int depth)
    {
        StringBuilder text = new StringBuilder(new string(' ', depth * 2)).Append(node.name);
        foreach (Component c in node.GetComponents<Component>())
            if (c is UIRect || c is UIProgressBar)
                text.Append("  [").Append(c.ToString()).Append(']');
        Console.WriteLine(text);
        for (int i = 0; i < node.childCount; i++)
            if (node.GetChild(i).gameObject.activeSelf)
                Show(node.GetChild(i), depth + 1);
    }
}
