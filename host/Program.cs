// The host: does Unity's part for the game. It builds the scenes the game loads by name, runs the
// frames, reads typed commands (standard input or a file) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Settings for one run, each field keeping its default when its option is not given on the
    /// command line.
    /// </summary>
    public class Options
    {
        public string Scene = "LoaderScene";
        public TitleScreenManager.StartScene Start = TitleScreenManager.StartScene.TITLE;
        public int Pack;
        public int Level;
        /// <summary>
        /// Passed to UnityEngine.Random.InitState before any scene is built, so the same seed and
        /// commands give the same run.
        /// </summary>
        public int Seed = 1;
        public string Save;
        public string Commands;
        /// <summary>
        /// The Resources folder beside the executable, unless --dir is given; Run makes this the
        /// working directory.
        /// </summary>
        public string Dir = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Options Parse(string[] args)
        {
            Options o = new Options();
            // Options come in name/value pairs, and the loop stops when no value follows, so a
            // last option without a value is dropped: for ["--pack", "2", "--level"], Pack becomes
            // 2 and --level is not read.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--scene": o.Scene = v; break;
                    // Ignores case, so "title" and "TITLE" both parse; a name that is not in
                    // StartScene throws here.
                    case "--start": o.Start = (TitleScreenManager.StartScene)Enum.Parse(typeof(TitleScreenManager.StartScene), v, true); break;
                    // int.Parse throws on text that is not a number, and nothing here catches it,
                    // so Main ends with that exception.
                    case "--pack": o.Pack = int.Parse(v); break;
                    case "--level": o.Level = int.Parse(v); break;
                    case "--seed": o.Seed = int.Parse(v); break;
                    case "--save": o.Save = v; break;
                    case "--commands": o.Commands = v; break;
                    case "--dir": o.Dir = v; break;
                    // An unknown option stops the parse with an exception instead of being
                    // skipped.
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Options o = Options.Parse(args);
            // Commands come from the file named by --commands if it is set, otherwise from
            // standard input.
            using (TextReader input = o.Commands != null ? File.OpenText(o.Commands) : Console.In)
            {
                Run(o, input);
            }
            return 0;
        }

        public static void Run(Options o, TextReader input)
        {
            if (o.Save != null)
            {
                // Made absolute before SetCurrentDirectory below, so a relative --save path is
                // still read from the directory the host was started in.
                Utilities.PlayerPrefs.FilePath = Path.GetFullPath(o.Save);
            }
            // The game writes maps to Maps/<name>.txt under the working directory (MapSerializer);
            // by default that is where Resources.Load reads them, so a saved map plays as a level.
            Directory.CreateDirectory(Path.Combine(o.Dir, "Maps"));
            // Set after the Maps folder exists, so both saving and loading a map resolve
            // Maps/<name>.txt under Dir.
            Directory.SetCurrentDirectory(o.Dir);
            UnityEngine.Random.InitState(o.Seed);
            // Scenes must be registered before LoadScene asks for one by name.
            Scenes.Register(o);
            Engine.LoadScene(o.Scene);
            // One frame runs before any command, so the first scene's start-up has already
            // happened when the first command runs.
            Engine.Frame();
            string line;
            // The session ends on a quit request from the game, at the end of the input, or when
            // Execute returns false.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // The command is echoed before it runs, so the output pairs each command with what
                // it printed.
                Console.WriteLine("> " + line);
                if (!Commands.Execute(line))
                {
                    break;
                }
            }
            // Reached on every way out of the loop.
            Engine.Quit();
        }
    }

    public static class Commands
    {
        static float F(string s)
        {
            // The invariant culture makes "0.5" parse as a half whatever the machine's locale is.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one command; false ends the session.</summary>
        public static bool Execute(string line)
        {
            // A null separator splits on any whitespace, and empty entries are removed. Run never
            // passes a blank line, so w[0] always exists.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Any exception is printed as "command failed" and the session goes on, including a
            // missing word (index out of range) or a name that is not found.
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Run(F(w[1])); break;
                    case "send":
                        // The words after the method name are joined and typed by Arg: "send Game
                        // SetLevel 3" sends SetLevel with the int 3, and no extra words sends
                        // null.
                        Find(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w, 3, w.Length - 3)) : null);
                        Engine.Frame();
                        break;
                    // With a third word, the object is picked by the label it shows, e.g. "click
                    // LevelItem 12".
                    case "click": Click(w.Length > 2 ? Labelled(w[1], w[2]) : Find(w[1])); break;
                    case "tap":
                        // An optional fourth word names an object whose MapController holds the
                        // cell; without it, Cell uses the first MapController it finds.
                        Vector3 at = Cell(w[1], w[2], w.Length > 3 ? Find(w[3]).GetComponent<MapController>() : null);
                        Touch(at, TouchPhase.Began);
                        Touch(at, TouchPhase.Ended);
                        break;
                    case "swap":
                        // A swap is a touch that begins on the first cell and moves to and ends on
                        // the second, with one frame after each phase.
                        Touch(Cell(w[1], w[2]), TouchPhase.Began);
                        Touch(Cell(w[3], w[4]), TouchPhase.Moved);
                        Touch(Cell(w[3], w[4]), TouchPhase.Ended);
                        break;
                    case "key": Input.InjectKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); break;
                    case "type":
                        // With no words after the name, the field is set to the empty string.
                        Find(w[1]).GetComponent<tk2dUITextInput>().Text = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : "";
                        Engine.Frame();
                        break;
                    case "load": Engine.LoadScene(w[1]); Engine.Frame(); break;
                    case "show": Console.Write(Screen.Show()); break;
                    // Returning false ends Run's read loop.
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
            return true;
        }

        static object Arg(string s)
        {
            int i;
            float f;
            bool b;
            // The order decides the type: "3" gives int 3, "3.0" and "0.5" give floats, "true"
            // gives a bool, and anything else stays a string.
            if (int.TryParse(s, out i)) return i;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
            if (bool.TryParse(s, out b)) return b;
            return s;
        }

        /// <summary>
        /// The object of that name (or path a/b/c), active ones first; NAME#N: the N-th (from 0) active
        /// object of that name or its clones, top row first, left to right (e.g. a list's items).
        /// </summary>
        public static GameObject Find(string name)
        {
            // The last '#' is used, and only when it is not the first character, so "#2" is looked
            // up as a plain name.
            int hash = name.LastIndexOf('#');
            if (hash > 0)
            {
                string bare = name.Substring(0, hash);
                List<Transform> shown = new List<Transform>();
                foreach (GameObject root in Engine.Roots())
                {
                    // GetComponentsInChildren without true returns only active objects here;
                    // clones are matched by the "(Clone)" suffix Unity gives instantiated copies.
                    shown.AddRange(Array.FindAll(root.GetComponentsInChildren<Transform>(), t => t.name == bare || t.name == bare + "(Clone)"));
                }
                // Rows run top to bottom and each row left to right: objects at (0,2), (1,2) and
                // (0,1) become #0, #1 and #2.
                shown.Sort((a, b) => a.position.y != b.position.y ? b.position.y.CompareTo(a.position.y) : a.position.x.CompareTo(b.position.x));
                // An index past the end throws, and Execute reports it.
                return shown[int.Parse(name.Substring(hash + 1))].gameObject;
            }
            GameObject found = null;
            foreach (GameObject root in Engine.Roots())
            {
                // This search includes inactive objects, so a hidden popup can still be found.
                foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                {
                    // A name with '/' matches on the end of the full path: "Popups/Shop" matches
                    // the transform whose path ends in "/Popups/Shop".
                    if (t.name == name || (name.Contains("/") && Path(t).EndsWith("/" + name)))
                    {
                        // The first active match wins at once; otherwise the first inactive match
                        // seen is kept and returned.
                        if (t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                        found = found ?? t.gameObject;
                    }
                }
            }
            if (found == null)
            {
                throw new ArgumentException("no object named " + name);
            }
            return found;
        }

        /// <summary>A click reaches the item through its collider, so a disabled collider takes none.</summary>
        static void Click(GameObject go)
        {
            Collider2D box = go.GetComponent<Collider2D>();
            // Either a disabled collider or a refused SimulateClick prints the message. An object
            // without a tk2dUIItem throws here, and Execute reports that as a failed command.
            if ((box != null && !box.enabled) || !go.GetComponent<tk2dUIItem>().SimulateClick())
            {
                Console.WriteLine("not clickable: " + go.name);
            }
            // The frame runs even when the click was not taken.
            Engine.Frame();
        }

        /// <summary>The active object of that name that shows the label (e.g. a level button's number).</summary>
        static GameObject Labelled(string name, string label)
        {
            foreach (GameObject root in Engine.Roots())
            {
                foreach (TMPro.TextMeshPro t in root.GetComponentsInChildren<TMPro.TextMeshPro>(true))
                {
                    // Walks up from each text to its ancestors, so the label may be nested at any
                    // depth below the object it names.
                    for (Transform p = t.transform; p != null; p = p.parent)
                    {
                        // The label must equal the text exactly.
                        if (p.name == name && p.gameObject.activeInHierarchy && t.text == label)
                        {
                            return p.gameObject;
                        }
                    }
                }
            }
            throw new ArgumentException("no " + name + " showing " + label);
        }

        static string Path(Transform t)
        {
            // Builds "/root/child/…" recursively, in the form Find compares with "/" + name.
            return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;
        }

        /// <summary>The cell's screen point on the board, or on the grids of another MapController.</summary>
        static Vector3 Cell(string x, string y, MapController map = null)
        {
            // Without a map argument, the first MapController found is used.
            map = map ?? UnityEngine.Object.FindObjectOfType<MapController>();
            // Coordinates are matched against the grids' PositionX and PositionY; if no grid
            // matches, grid is null and the next line throws, which Execute reports.
            Grid grid = map.GridList.Find(g => g.PositionX == int.Parse(x) && g.PositionY == int.Parse(y));
            return Camera.main.WorldToScreenPoint(grid.transform.position);
        }

        static void Touch(Vector3 screen, TouchPhase phase)
        {
            // A frame follows each injected phase, so the game reads that phase before the next
            // one is injected.
            Input.InjectTouch(screen, phase);
            Engine.Frame();
        }
    }
}
