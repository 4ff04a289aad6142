// Stand-in for the Unity player: the game in one process, driven by typed commands (the Player's console and the tests use it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Starts the engine at scene 0 on a data folder and answers the Player's commands:
    /// screen, tap NAME|PATH, type NAME TEXT, drag NAME TARGET, wait SECONDS, scene, quit.
    /// </summary>
    public class Game
    {
        /// <summary>Game time run after each command at least (seconds).</summary>
        public const float SettleSeconds = 0.5f;
        /// <summary>Game time a command may run at most while waiting for the network.</summary>
        public const float MaxSettleSeconds = 120f;

        public bool Quit { get; private set; }

        public Game(string dataDir, string sceneTable = null)
        {
            Engine.Start(dataDir, sceneTable ?? Path.Combine(AppContext.BaseDirectory, "scenes.json"));
            Settle();
        }

        static void Settle() { Engine.RunUntilIdle(SettleSeconds, MaxSettleSeconds); }

        public string Run(string command)
        {
            command = (command ?? "").Trim();
            if (command.Length == 0) return "";
            var parts = command.Split(new[] { ' ' }, 2);
            string verb = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "screen": return Screen();
                case "scene": return Engine.SceneName;
                case "quit":
                    Quit = true;
                    Engine.Shutdown();
                    return "bye";
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0)
                        return "wait needs a number of seconds";
                    Engine.RunFor(s);
                    Settle();
                    return "waited " + s.ToString(CultureInfo.InvariantCulture) + " s";
                case "pause":
                case "resume":
                    // the phone sends the app to the background and brings it back
                    Engine.ApplicationPause(verb == "pause");
                    Settle();
                    return verb == "pause" ? "paused" : "resumed";
                case "tap":
                {
                    if (rest.Length == 0) return "tap needs NAME or PATH";
                    var go = Resolve(rest);
                    if (go == null) return "not found: " + rest;
                    string path = PathOf(UICamera.Hit(go));   // what the touch lands on, before the tap: it may close the scene
                    UICamera.Tap(go);
                    Input.Touch();
                    Settle();
                    return "tapped " + path;
                }
                case "type":
                {
                    var a = rest.Split(new[] { ' ' }, 2);
                    if (a.Length < 2 || a[0].Length == 0) return "type needs NAME TEXT";
                    var keyboard = TouchScreenKeyboard.Current;
                    var go = Resolve(a[0]);
                    if (keyboard != null && (go == null || Engine.ExistingComponent<UIInput>(go) == null))
                    {
                        // the on-screen keyboard is up: the text goes there
                        keyboard.Enter(a[1]);
                        Settle();
                        return "typed into the keyboard";
                    }
                    if (go == null) return "not found: " + a[0];
                    UICamera.Type(go, a[1]);
                    Settle();
                    return "typed into " + PathOf(go);
                }
                case "drag":
                {
                    var a = rest.Split(new[] { ' ' }, 2);
                    if (a.Length < 2) return "drag needs NAME TARGET";
                    var from = Resolve(a[0]);
                    if (from == null) return "not found: " + a[0];
                    // the target may be one that pressing the dragged object shows (a lit cell)
                    var to = Resolve(a[1].Trim()) ?? Resolve(a[1].Trim(), true);
                    if (to == null) return "not found: " + a[1].Trim();
                    string given = "dragged " + PathOf(from) + " onto " + PathOf(to);
                    bool landed = UICamera.Drag(from, to);
                    Settle();
                    return landed ? given : given + ": the drop landed on nothing";
                }
                default:
                    return "unknown command: " + verb;
            }
        }

        /// <summary>The active objects as an indented tree, with what a player sees on each.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            sb.Append("scene ").Append(Engine.SceneName).Append('\n');
            // the battle's cells, lit or not: a unit (an object holding something) standing on one says which
            var cells = new List<GameObject>();
            foreach (var root in Engine.RootObjects()) Collect(root.transform, cells, true);
            cells.RemoveAll(g => g.tag != "Highlight");
            foreach (var root in Engine.RootObjects())
                if (root.activeInHierarchy) Write(sb, root.transform, 0, cells);
            return sb.ToString().TrimEnd('\n');
        }

        static void Write(StringBuilder sb, Transform t, int depth, List<GameObject> cells)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            string d = UICamera.Describe(t.gameObject);
            // a widget switched off is not seen (a badge, a new mark), though its children are
            var widgets = t.GetComponents<UIWidget>();
            if (widgets.Length > 0 && widgets.All(w => !w.enabled)) d = And(d, "[hidden]");
            var cell = t.parent == null || !t.Cast<Transform>().Any(c => c.gameObject.activeSelf) || t.gameObject.tag == "Highlight" ? null
                : cells.FirstOrDefault(c => At(c.transform, t) && !At(c.transform, t.parent));
            if (cell != null) d = And(d, "on " + PathOf(cell));
            if (d != null) sb.Append(" : ").Append(d);
            sb.Append('\n');
            foreach (Transform c in t)
                if (c.gameObject.activeInHierarchy) Write(sb, c, depth + 1, cells);
        }

        static bool At(Transform a, Transform b) { return (a.position - b.position).sqrMagnitude < 1f; }

        static string And(string d, string more) { return d == null ? more : d + " " + more; }

        /// <summary>An active object by path (from a root, or from any object) or by name; what a player can see comes first.</summary>
        public static GameObject Resolve(string nameOrPath, bool inactive = false)
        {
            var all = new List<GameObject>();
            foreach (var root in Engine.RootObjects()) Collect(root.transform, all, inactive);
            IEnumerable<GameObject> hits;
            if (nameOrPath.Contains("/"))
            {
                string p = nameOrPath.Trim('/');
                hits = all.Where(g => PathOf(g) == p || PathOf(g).EndsWith("/" + p));
            }
            else hits = all.Where(g => g.name == nameOrPath);
            var list = hits.ToList();
            return list.FirstOrDefault(g => UICamera.Describe(g) != null) ?? list.FirstOrDefault();
        }

        static void Collect(Transform t, List<GameObject> into, bool inactive = false)
        {
            if (!t.gameObject.activeInHierarchy && !inactive) return;
            into.Add(t.gameObject);
            foreach (Transform c in t) Collect(c, into, inactive);
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Add(t.name);
            names.Reverse();
            return string.Join("/", names);
        }
    }
}
