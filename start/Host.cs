// The host's side of the engine: it loads a scene, runs frames at 30 a second of game time, turns
// typed commands into input, UI events, trigger contacts and scene-wired calls, and prints the
// screen as text (what changed after each command, all of it on `show`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Start
{
    public class Host
    {
        /// <summary>
        /// Seconds are turned into frames with this step: "wait 0.5" runs 0.5 / (1/30) = 15 frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// This holds the screen as last printed, keyed by screen name and component type, with the
        /// printed line as the value. PrintChanges compares against it.
        /// </summary>
        Dictionary<string, string> m_screen = new Dictionary<string, string>();

        /// <summary>
        /// Quit is set by the quit command or by Application.quitting. Once it is set, Frames stops
        /// early.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>Loads the scene with its save folder and runs its first half second.</summary>
        public Host(string scene, string dataPath)
        {
            // The data path and the 720 by 1280 screen size are set before the scene loads, so
            // anything that reads them during loading sees these values.
            Application.persistentDataPath = dataPath;
            UnityEngine.Screen.width = 720;
            UnityEngine.Screen.height = 1280;
            Application.quitting += () => Quit = true;
            Scenes.Load(scene);
            // The m_screen map is still empty here, so this first wait prints every visible line
            // as new.
            Run("wait 0.5");
        }

        /// <summary>Runs one command; what it printed is also returned.</summary>
        public string Run(string command)
        {
            // The output is captured so that it can be both echoed to the real console and
            // returned. The finally block restores the console even when an exception is not one
            // of the three kinds caught.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // A blank command splits into no words, so words[0] throws
                // IndexOutOfRangeException and is reported as a "? " line. A missing argument, as
                // in "tap 5", is reported the same way.
                Execute(command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
            finally
            {
                Console.SetOut(console);
            }
            Console.Write(output.ToString());
            return output.ToString();
        }

        public void Frames(int count)
        {
            // Each frame advances the engine by a fixed FrameTime, no matter how much real time
            // passes.
            for (int i = 0; i < count && !Quit; i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        void Execute(string[] words)
        {
            // Commands that act on the game fall through to one frame and a print of the changes.
            // The wait, show and quit commands return early.
            switch (words[0])
            {
                case "tap":
                    Input.Tap(Number(words[1]), Number(words[2]));
                    break;
                case "button":
                    Input.PressButton(words[1]);
                    break;
                case "axis":
                    Input.SetAxis(words[1], Number(words[2]));
                    break;
                case "click":
                    // As NGUI does, pressing an object gives it focus before it hears the click.
                    UICamera.selectedObject = Find(words[1]);
                    // DontRequireReceiver lets clicking an object that has no OnClick handler pass
                    // without an error.
                    UICamera.selectedObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    break;
                case "select":
                    UICamera.selectedObject = Find(words[1]);
                    break;
                case "touch":
                    Touch(Find(words[1]), Find(words[2]));
                    break;
                case "send":
                    // Every word after the method name becomes an argument of the call.
                    Send(Find(words[1]), words[2], words[3..]);
                    break;
                case "wait":
                    // The frame count is rounded: "wait 1" runs 30 frames, while "wait 0.01"
                    // rounds to 0 frames and only prints.
                    Frames((int)Math.Round(Number(words[1]) / FrameTime));
                    PrintChanges(false);
                    return;
                case "show":
                    PrintChanges(true);
                    return;
                case "quit":
                    Quit = true;
                    return;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            Frames(1);
            PrintChanges(false);
        }

        static float Number(string word)
        {
            // The invariant culture makes "0.5" parse the same way under any locale.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The object of that name; NAME#N is the Nth of several of that name (clones made while the
        /// game runs share their prefab's name), as the screen names them.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The first object in Engine.Objects order whose screen name or plain name matches is
            // returned. A plain name shared by several objects therefore finds the first of them,
            // and NAME#2 finds the second. Because ScreenName scans every object, each lookup
            // costs time quadratic in the object count.
            foreach (GameObject go in Engine.Objects)
            {
                if (ScreenName(go) == name || go.name == name)
                {
                    return go;
                }
            }
            throw new ArgumentException("no object named " + name);
        }

        /// <summary>
        /// Index is the 1-based position of go among the objects sharing its name. With three
        /// objects named "Food", the second is "Food#2", while an object with a unique name keeps
        /// its plain name.
        /// </summary>
        static string ScreenName(GameObject go)
        {
            int index = 0, count = 0;
            foreach (GameObject other in Engine.Objects)
            {
                if (other.name == go.name)
                {
                    count++;
                    index = other == go ? count : index;
                }
            }
            return count > 1 ? go.name + "#" + index : go.name;
        }

        /// <summary>A trigger contact: each side hears of the other's enabled collider.</summary>
        static void Touch(GameObject a, GameObject b)
        {
            // 2D colliders are tried first. If one side has only a 2D collider and the other only
            // a 3D one, or a collider is disabled, no message is sent. Each object receives the
            // other object's collider.
            Collider2D a2 = a.GetComponent<Collider2D>(), b2 = b.GetComponent<Collider2D>();
            Collider a3 = a.GetComponent<Collider>(), b3 = b.GetComponent<Collider>();
            if (a2 != null && b2 != null && a2.enabled && b2.enabled)
            {
                a.SendMessage("OnTriggerEnter2D", b2, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnTriggerEnter2D", a2, SendMessageOptions.DontRequireReceiver);
            }
            else if (a3 != null && b3 != null && a3.enabled && b3.enabled)
            {
                a.SendMessage("OnTriggerEnter", b3, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnTriggerEnter", a3, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Console.WriteLine("? no contact: " + a.name + " and " + b.name + " have no enabled colliders of one kind");
            }
        }

        /// <summary>
        /// Calls the method of that name and argument count on a component of the object; an array
        /// argument is written with commas (1,2,3).
        /// </summary>
        static void Send(GameObject go, string method, string[] args)
        {
            // Components are searched in order, and each one's type chain is walked up to
            // Component, taking only methods declared at each level. The first method that matches
            // both the name and the argument count is used, so same-count overloads are not told
            // apart. Parse errors surface before the call. An exception thrown inside the method
            // is logged and not rethrown, and a non-void result is printed.
            foreach (Component c in go.GetComponents<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] parameters = m.GetParameters();
                        if (m.Name != method || parameters.Length != args.Length)
                        {
                            continue;
                        }
                        object[] values = new object[args.Length];
                        for (int i = 0; i < args.Length; i++)
                        {
                            values[i] = Parse(args[i], parameters[i].ParameterType);
                        }
                        object result;
                        try
                        {
                            result = m.Invoke(m.IsStatic ? null : c, values);
                        }
                        catch (TargetInvocationException e)
                        {
                            UnityEngine.Debug.LogError(e.InnerException.ToString());
                            return;
                        }
                        if (m.ReturnType != typeof(void))
                        {
                            Console.WriteLine(method + " returned " + Convert.ToString(result, CultureInfo.InvariantCulture));
                        }
                        return;
                    }
                }
            }
            throw new ArgumentException(go.name + " has no method " + method + " taking " + args.Length + " arguments");
        }

        /// <summary>
        /// Enums parse by member name. Arrays are split on commas and parsed element by element, so
        /// "1,2,3" becomes an int array, and nested arrays cannot be written. GameObject and
        /// component arguments are found by object name. Anything else goes through
        /// Convert.ChangeType with the invariant culture.
        /// </summary>
        static object Parse(string word, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, word);
            }
            if (type.IsArray)
            {
                string[] items = word.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Parse(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (type == typeof(GameObject))
            {
                return Find(word);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return FindComponent(Find(word), type);
            }
            return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This returns the first component on the object that is an instance of the requested
        /// type, so a base type matches a derived component.
        /// </summary>
        static Component FindComponent(GameObject go, Type type)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            throw new ArgumentException(go.name + " has no " + type.Name);
        }

        #region Screen

        /// <summary>What the screen shows, a line for each thing drawn, in scene order.</summary>
        public static List<KeyValuePair<string, string>> ScreenLines()
        {
            // Inactive objects, and objects more than 5000 units from the origin on either axis,
            // are left out. Each describable component gets its own line keyed by screen name and
            // type. When a second object of the same name appears, the first one's key changes
            // from "Food" to "Food#1", so the next print shows it as removed and added.
            List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();
            foreach (GameObject go in Engine.Objects)
            {
                Vector3 p = go.transform.position;
                if (!go.activeInHierarchy || Math.Abs(p.x) > 5000f || Math.Abs(p.y) > 5000f)
                {
                    continue;
                }
                foreach (Component c in go.GetComponents<Component>())
                {
                    string text = Describe(c);
                    if (text != null)
                    {
                        string name = ScreenName(go);
                        lines.Add(new KeyValuePair<string, string>(name + "/" + c.GetType().Name, name + ": " + text));
                    }
                }
            }
            return lines;
        }

        static string Describe(Component c)
        {
            // Positions are printed with at most one decimal, so 12.34 is shown as 12.3.
            Vector3 p = c.transform.position;
            string at = " at (" + p.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.#", CultureInfo.InvariantCulture) + ")";
            switch (c)
            {
                // Labels and sprites are shown only while enabled and with alpha above zero. Label
                // newlines become spaces, and a sprite's alpha appears only when it is below 1.
                case UILabel label when label.enabled && label.alpha > 0f:
                    return "\"" + label.text.Replace("\n", " ") + "\"";
                case UISprite sprite when sprite.enabled && sprite.alpha > 0f:
                    return "sprite " + sprite.spriteName + (sprite.flip == UIBasicSprite.Flip.Horizontally ? " flipped" : "") +
                        (sprite.alpha < 1f ? " alpha " + sprite.alpha.ToString("0.##", CultureInfo.InvariantCulture) : "") +
                        " width " + sprite.width + at;
                // Sliders and text meshes are described without any enabled or alpha check, and
                // their positions are not printed.
                case UISlider slider:
                    return "slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
                case TextMesh mesh:
                    return "text \"" + mesh.text + "\"";
                case SpriteRenderer spriteRenderer:
                    return "sprite " + (spriteRenderer.sprite != null ? spriteRenderer.sprite.name : "none");
                case Renderer renderer when renderer.sharedMaterial != null:
                    return "colour " + renderer.sharedMaterial.color + " offset " + renderer.sharedMaterial.GetTextureOffset("_MainTex") + at;
            }
            return null;
        }

        /// <summary>Prints the lines that are new or changed, and the ones gone, since the last print.</summary>
        void PrintChanges(bool all)
        {
            // The comparison is made against m_screen. When all is false, only new or changed
            // lines are printed, followed by removed lines marked with "- ". When all is true,
            // every line is printed and no removals are listed.
            Dictionary<string, string> now = new Dictionary<string, string>();
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> line in ScreenLines())
            {
                now[line.Key] = line.Value;
                if (all || !m_screen.TryGetValue(line.Key, out string before) || before != line.Value)
                {
                    text.AppendLine("  " + line.Value);
                }
            }
            foreach (KeyValuePair<string, string> line in m_screen)
            {
                if (!all && !now.ContainsKey(line.Key))
                {
                    text.AppendLine("  - " + line.Value);
                }
            }
            // The printed state is replaced on every call, so a change is reported only once. A
            // label going from "0" to "10" prints once and then stays quiet until it changes
            // again.
            m_screen = now;
            // Only a show with nothing visible prints "(nothing shown)". A wait or other command
            // that changes nothing prints nothing.
            Console.Write(text.Length > 0 || !all ? text.ToString() : "  (nothing shown)\n");
        }

        #endregion
    }
}
