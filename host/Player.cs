// The host's command reader: what a player does (buttons, pointer, keys, contacts, waiting) and what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Runs the command lines one at a time. Commands that change input advance exactly one frame,
    /// wait advances many frames, and the rest do not advance time.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// One Tick advances one sixtieth of a second.
        /// </summary>
        public const float Frame = 1f / 60f;
        public const string FirstScene = "ScreenIntro";
        /// <summary>
        /// Set only by the quit command; Program stops reading input once it is true.
        /// </summary>
        public bool Quit;
        /// <summary>
        /// Counts the commands that threw. Program adds this to Engine.Errors to get its exit code.
        /// </summary>
        public int Failures;

        public void Start()
        {
            // Both hooks must be set before the first Load, so the first scene's build and any
            // Resources.Load during it are served by Scenes and Assets.
            Engine.SceneBuilder = Scenes.Build;
            Resources.Provider = Assets.Load;
            Load(FirstScene);
        }

        /// <summary>Builds the scene and shows its first frame.</summary>
        public void Load(string scene)
        {
            Engine.LoadScene(scene);
            // One tick after loading, so Awake, Start and the first Update have run before the
            // next command.
            Engine.Tick(Frame);
        }

        public void Run(string line)
        {
            // Splits on single spaces and drops empty entries. A blank line or a line starting
            // with "#" is skipped without being echoed.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Any exception is counted and printed, and reading goes on with the next line. A
                // TargetInvocationException from Click's reflective call is unwrapped to show the
                // game's own exception.
                Command(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                Failures++;
                Console.WriteLine("Exception: " + (e is TargetInvocationException t ? t.InnerException : e));
            }
        }

        void Command(string name, string[] args)
        {
            switch (name)
            {
                case "click":
                    // The target is the first word, in the form "Type.Method" or
                    // "objectName/Type.Method"; the words after it are the method's arguments.
                    Click(args[0], args.Skip(1).ToArray());
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same on every machine.
                    Wait(float.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "load":
                    Load(args[0]);
                    break;
                case "look":
                    Console.Write(Look());
                    break;
                case "prefs":
                    foreach (var pair in PlayerPrefs.All().OrderBy(p => p.Key))
                    {
                        Console.WriteLine("  " + pair.Key + " = " + pair.Value);
                    }
                    break;
                case "pause":
                case "resume":
                    // Pause and resume only send the message to all objects with true or false; no
                    // frame passes.
                    Engine.SendToAll("OnApplicationPause", name == "pause");
                    break;
                case "set":
                    Set(args[0], args[1]);
                    break;
                case "key":
                    // KeyCode names are parsed with case sensitivity, such as "Escape". The press
                    // is seen during the one tick that follows.
                    Input.Press(Enum.Parse<KeyCode>(args[0]));
                    Engine.Tick(Frame);
                    break;
                case "down":
                case "move":
                case "up":
                    // The coordinates are world units, turned into screen points in Pointer.
                    Pointer(name, Number(args[0]), Number(args[1]));
                    break;
                case "contact":
                    Contact(args[0], args[1]);
                    break;
                case "quit":
                    // Objects hear OnApplicationQuit before the prefs are saved, so anything they
                    // store while quitting is written.
                    Engine.SendToAll("OnApplicationQuit");
                    PlayerPrefs.Save();
                    Quit = true;
                    break;
                default:
                    throw new ArgumentException("unknown command " + name);
            }
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        public void Wait(float seconds)
        {
            // Rounds to whole frames: 0.5 seconds is 30 frames and 0.01 seconds rounds 0.6 up to
            // 1. The loop stops early if the game asks to quit.
            int frames = (int)Math.Round(seconds / Frame);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Tick(Frame);
            }
        }

        /// <summary>What a Button's OnClick would do: call the public method on the scene's active instance.</summary>
        public object Click(string target, params string[] args)
        {
            // For "Shop/ShopManager.X", path is ["Shop", "ShopManager"], so the last segment is
            // the type and the first is the object's name. Only parts[1] is used as the method
            // name.
            string[] parts = target.Split('.'), path = parts[0].Split('/');
            // Picks the first matching component that FindObjectsOfType returns without including
            // inactive objects, which is why the error calls it active.
            Component instance = Engine.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == path[^1] && (path.Length == 1 || c.name == path[0]))
                ?? throw new ArgumentException("no active " + parts[0] + " in the scene");
            // Matches by name and argument count only. When overloads share a count, the first one
            // reflection returns is used.
            MethodInfo method = instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length)
                ?? throw new ArgumentException("no public " + target + " taking " + args.Length + " argument(s)");
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            return method.Invoke(instance, values);
        }

        static object Convert(string arg, Type type)
        {
            // Arguments convert by parameter type: strings as they are, enums by member name,
            // primitives with the invariant culture, and objects by name.
            if (type == typeof(string))
            {
                return arg;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, arg);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            }
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                throw new ArgumentException("a button cannot pass a " + type.Name);
            }
            // Unlike Named, this search does not require the object to be active. GetComponent
            // returns null when the object lacks that component.
            GameObject go = Engine.LiveObjects().FirstOrDefault(g => g.name == arg)
                ?? throw new ArgumentException("no object named " + arg);
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }

        /// <summary>What a player's drag or tap does to the named slider or toggle: its value changes.</summary>
        static void Set(string name, string value)
        {
            // A slider wins when there is one. Otherwise the object must have a Toggle, or the
            // null component throws and the command counts as a failure.
            GameObject g = Named(name);
            if (g.GetComponent<Slider>() != null)
            {
                // Setting the value fires onValueChanged, which runs the listeners that
                // Scenes.Settings wired up. No frame passes.
                g.GetComponent<Slider>().value = Number(value);
            }
            else
            {
                g.GetComponent<Toggle>().isOn = bool.Parse(value);
            }
        }

        void Pointer(string phase, float x, float y)
        {
            // Without a main camera, the numbers are passed on as screen coordinates unchanged.
            Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0);
            // down presses, up releases, and move passes null, which keeps the button state and
            // only moves the pointer.
            Input.Pointer(screen, phase == "down" ? true : phase == "up" ? false : (bool?)null);
            Engine.Tick(Frame);
        }

        /// <summary>The physics stand-in reports that A and B touched: a trigger contact or a collision, on both.</summary>
        void Contact(string a, string b)
        {
            GameObject ga = Named(a), gb = Named(b);
            Collider2D ca = ga.GetComponent<Collider2D>(), cb = gb.GetComponent<Collider2D>();
            // If either side is a trigger, both sides get a trigger enter; otherwise both get a
            // collision. For example, the dog meeting the star (a trigger) gets OnTriggerEnter2D,
            // while the dog meeting the ground gets OnCollisionEnter2D.
            if (ca != null && ca.isTrigger || cb != null && cb.isTrigger)
            {
                // Each side receives the other side's collider.
                Engine.SendToObject(ga, "OnTriggerEnter2D", cb);
                Engine.SendToObject(gb, "OnTriggerEnter2D", ca);
            }
            else
            {
                // collider is the other body and otherCollider is the receiver's own, as in
                // Unity's Collision2D.
                Engine.SendToObject(ga, "OnCollisionEnter2D", new Collision2D { collider = cb, otherCollider = ca });
                Engine.SendToObject(gb, "OnCollisionEnter2D", new Collision2D { collider = ca, otherCollider = cb });
            }
        }

        static GameObject Named(string name)
        {
            // Only objects active in the hierarchy are found, and the first with that name wins.
            return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy)
                ?? throw new ArgumentException("no active object named " + name);
        }

        /// <summary>The active scene, and each active object that shows something, with what it shows.</summary>
        public string Look()
        {
            StringBuilder sb = new StringBuilder("Scene: " + Engine.ActiveScene + "\n");
            // Roots are listed in live-list order. An inactive root hides its whole tree.
            foreach (GameObject root in Engine.LiveObjects().Where(g => g.transform.parent == null && g.activeSelf))
            {
                Describe(root.transform, 1, sb);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Children are described first into their own buffer, so a parent is printed only when it
        /// shows something, has a child that does, or is a bare panel. Roots are indented two
        /// spaces and each level adds two more.
        /// </summary>
        static bool Describe(Transform t, int depth, StringBuilder sb)
        {
            StringBuilder inner = new StringBuilder();
            foreach (Transform child in t)
            {
                if (child.gameObject.activeSelf)
                {
                    Describe(child, depth + 1, inner);
                }
            }
            string details = Details(t.gameObject);
            // A bare panel is an empty object that holds only its Transform, such as the objects
            // Scenes.Panel makes.
            bool panel = t.gameObject.GetComponents<Component>().Length == 1 && t.childCount == 0;
            if (details.Length == 0 && inner.Length == 0 && !panel)
            {
                return false;
            }
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(details).Append('\n').Append(inner);
            return true;
        }

        static string Details(GameObject g)
        {
            StringBuilder d = new StringBuilder();
            foreach (Component c in g.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text text:
                        d.Append(" \"" + text.text + "\"");
                        break;
                    case Image image:
                        d.Append(image.sprite != null ? " [" + image.sprite.name + "]" : "");
                        // Fill is shown only when an image is partly filled, for example
                        // "fill=0.25".
                        d.Append(image.fillAmount < 1f ? " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "");
                        break;
                    case Slider slider:
                        d.Append(" slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                        break;
                    case Toggle toggle:
                        d.Append(toggle.isOn ? " [on]" : " [off]");
                        break;
                    case Button _:
                        d.Append(" [button]");
                        break;
                    case CanvasGroup group:
                        d.Append(" alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
                        break;
                    case Spine.Unity.SkeletonAnimation skeleton:
                        d.Append(" anim=" + skeleton.AnimationName);
                        break;
                    case LineRenderer line:
                        d.Append(" line of " + line.positionCount + " points");
                        break;
                }
            }
            Vector3 p = g.transform.localPosition;
            // The position is added only to lines that already show something, and only when local
            // x or y is non-zero. Local z is ignored.
            if (d.Length > 0 && (p.x != 0 || p.y != 0))
            {
                d.Append(" at " + ((Vector2)p).ToString());
            }
            return d.ToString();
        }
    }
}
