// The host: does Unity's part for the game. It builds the scenes the game loads by name, runs the
// frames, reads typed commands (standard input or a file) and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public class Options
    {
        public string Scene = "LoaderScene";
        public TitleScreenManager.StartScene Start = TitleScreenManager.StartScene.TITLE;
        public int Pack;
        public int Level;
        public int Levels = Scenes.ChallengeLevels;
        public int Seed = 1;
        public string Save;
        public string Commands;

        public static Options Parse(string[] args)
        {
            Options o = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--scene": o.Scene = v; break;
                    case "--start": o.Start = (TitleScreenManager.StartScene)Enum.Parse(typeof(TitleScreenManager.StartScene), v, true); break;
                    case "--pack": o.Pack = int.Parse(v); break;
                    case "--level": o.Level = int.Parse(v); break;
                    case "--levels": o.Levels = int.Parse(v); break;
                    case "--seed": o.Seed = int.Parse(v); break;
                    case "--save": o.Save = v; break;
                    case "--commands": o.Commands = v; break;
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
                Utilities.PlayerPrefs.FilePath = o.Save;
            }
            UnityEngine.Random.InitState(o.Seed);
            Scenes.Register(o);
            Engine.LoadScene(o.Scene);
            Engine.Frame();
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (!Commands.Execute(line))
                {
                    break;
                }
            }
            Engine.Quit();
        }
    }

    public static class Commands
    {
        static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one command; false ends the session.</summary>
        public static bool Execute(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Run(F(w[1])); break;
                    case "send":
                        Find(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w, 3, w.Length - 3)) : null);
                        Engine.Frame();
                        break;
                    case "click": Click(w.Length > 2 ? Labelled(w[1], w[2]) : Find(w[1])); break;
                    case "tap": Touch(Cell(w[1], w[2]), TouchPhase.Began); Touch(Cell(w[1], w[2]), TouchPhase.Ended); break;
                    case "swap":
                        Touch(Cell(w[1], w[2]), TouchPhase.Began);
                        Touch(Cell(w[3], w[4]), TouchPhase.Moved);
                        Touch(Cell(w[3], w[4]), TouchPhase.Ended);
                        break;
                    case "key": Input.InjectKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); break;
                    case "type":
                        Find(w[1]).GetComponent<tk2dUITextInput>().Text = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : "";
                        Engine.Frame();
                        break;
                    case "load": Engine.LoadScene(w[1]); Engine.Frame(); break;
                    case "show": Console.Write(Screen.Show()); break;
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
            if (int.TryParse(s, out i)) return i;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
            if (bool.TryParse(s, out b)) return b;
            return s;
        }

        /// <summary>The object of that name (or path a/b/c), active ones first.</summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (GameObject root in Engine.Roots())
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                {
                    if (t.name == name || (name.Contains("/") && Path(t).EndsWith("/" + name)))
                    {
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
            if ((box != null && !box.enabled) || !go.GetComponent<tk2dUIItem>().SimulateClick())
            {
                Console.WriteLine("not clickable: " + go.name);
            }
            Engine.Frame();
        }

        /// <summary>The active object of that name that shows the label (e.g. a level button's number).</summary>
        static GameObject Labelled(string name, string label)
        {
            foreach (GameObject root in Engine.Roots())
            {
                foreach (TMPro.TextMeshPro t in root.GetComponentsInChildren<TMPro.TextMeshPro>(true))
                {
                    for (Transform p = t.transform; p != null; p = p.parent)
                    {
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
            return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;
        }

        static Vector3 Cell(string x, string y)
        {
            Grid grid = UnityEngine.Object.FindObjectOfType<MapController>().GetGridAtXY(int.Parse(x), int.Parse(y));
            return Camera.main.WorldToScreenPoint(grid.transform.position);
        }

        static void Touch(Vector3 screen, TouchPhase phase)
        {
            Input.InjectTouch(screen, phase);
            Engine.Frame();
        }
    }
}
