// Stand-in for the Unity engine's player loop (not the engine itself): the scenes that the host
// registers, the frame loop on real time, and typed input, one command a line on standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>
        /// The builder of each scene, by its number: it creates the objects that carry scripts and sets
        /// their inspector links.
        /// </summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static int nextScene = -1;
        static List<MonoBehaviour> building;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        const string Usage = "commands: type PATH TEXT, toggle PATH on|off, click PATH, drag PATH DX DY, call PATH METHOD [ARG], show PATH, quit";

        internal static float Now
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Loads scene 0 and runs the frames until "quit" or the end of the input.
        /// </summary>
        public static void Run()
        {
            SceneManagement.SceneManager.LoadScene(0);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    typed.Enqueue(line);
                }
                typed.Enqueue("quit");
            }) { IsBackground = true }.Start();
            float fixedTime = 0;
            while (true)
            {
                if (nextScene >= 0)
                {
                    Load();
                }
                // Runs every fixed step that real time has passed, with no upper bound, unlike
                // Unity, which limits how far one frame catches up through Time.maximumDeltaTime.
                for (; fixedTime + 0.02f <= Now; fixedTime += 0.02f)
                {
                    Tick("FixedUpdate");
                    foreach (Rigidbody body in Shown(roots).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                    {
                        body.velocity.y -= 9.81f * 0.02f;
                        body.transform.localPosition = body.transform.localPosition + body.velocity * 0.02f;
                    }
                }
                Tick("Update");
                foreach (Call call in invokes.Where(c => c.time <= Now).ToList())
                {
                    if (invokes.Contains(call))
                    {
                        call.time += call.repeat;
                        if (call.repeat < 0)
                        {
                            invokes.Remove(call);
                        }
                        Message(call.target, call.method);
                    }
                }
                if (typed.TryDequeue(out string command))
                {
                    if (command.Trim() == "quit")
                    {
                        return;
                    }
                    Safely("input", () => Command(command.Split(' ', 3)));
                }
                foreach (GameObject g in doomed.ToList())
                {
                    Remove(g);
                }
                doomed.Clear();
                Thread.Sleep(10);
            }
        }

        static void Load()
        {
            int scene = nextScene;
            nextScene = -1;
            foreach (GameObject g in roots.Where(g => !g.kept).ToList())
            {
                Remove(g);
            }
            Console.WriteLine("scene " + scene);
            building = new List<MonoBehaviour>();
            Scenes[scene]();
            List<MonoBehaviour> built = building;
            building = null;
            foreach (MonoBehaviour b in built)
            {
                // Wakes every script built into the scene, including those on hidden objects,
                // unlike Unity, which holds Awake on an inactive object until it is first
                // activated.
                Message(b, "Awake");
            }
        }

        /// <summary>
        /// A script added to the scene wakes at once, or once the scene being built is complete.
        /// </summary>
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (building != null)
                {
                    building.Add(b);
                }
                else
                {
                    // Wakes even on an inactive object, unlike Unity, which delays Awake until the
                    // object is activated.
                    Message(b, "Awake");
                }
            }
        }

        static void Remove(GameObject g)
        {
            if (!g.destroyed)
            {
                (g.parent == null ? roots : g.parent.children).Remove(g);
                Mark(g);
                invokes.RemoveAll(c => c.target.destroyed);
            }
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.children.ForEach(Mark);
        }

        static IEnumerable<GameObject> Shown(IEnumerable<GameObject> level)
        {
            return level.Where(g => g.active).SelectMany(g => Shown(g.children).Prepend(g));
        }

        /// <summary>
        /// Calls a message on every script of a shown object, each started first.
        /// </summary>
        static void Tick(string message)
        {
            List<MonoBehaviour> live = Shown(roots).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Message(b, "Start");
            }
            foreach (MonoBehaviour b in live)
            {
                Message(b, message);
            }
        }

        static void Message(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Safely(b.GetType().Name + "." + method, () => m.Invoke(b, null));
            }
        }

        /// <summary>
        /// An exception is printed and the loop goes on, as Unity logs it.
        /// </summary>
        static void Safely(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.WriteLine(where + ": " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static GameObject Find(string path, bool create)
        {
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                GameObject next = (found == null ? roots : found.children).FirstOrDefault(g => g.name == part);
                if (next == null)
                {
                    if (!create)
                    {
                        return null;
                    }
                    next = new GameObject(part);
                    next.SetParent(found);
                }
                found = next;
            }
            return found;
        }

        internal static string PathOf(GameObject g)
        {
            return g.parent == null ? g.name : PathOf(g.parent) + "/" + g.name;
        }

        /// <summary>
        /// type PATH TEXT, toggle PATH on|off, click PATH, drag PATH DX DY, call PATH METHOD [ARG],
        /// show PATH. A hidden object takes no input.
        /// </summary>
        static void Command(string[] words)
        {
            GameObject g = words.Length > 1 ? Find(words[1], false) : null;
            string rest = words.Length > 2 ? words[2] : string.Empty;
            if (g == null)
            {
                Console.WriteLine(words.Length > 1 ? "no object " + words[1] : Usage);
            }
            else if (words[0] == "show")
            {
                string shown = PathOf(g) + " active=" + g.Shown + " position=" + g.transform.position + " euler=" + g.transform.localEulerAngles;
                foreach (Component c in g.components)
                {
                    shown += c is ShownText t ? " text=" + t.text : c is AudioSource a ? " mute=" + a.mute : c is Animator an ? string.Concat(an.values.Select(v => " " + v.Key + "=" + v.Value)) : string.Empty;
                }
                Console.WriteLine(shown);
            }
            else if (!g.Shown)
            {
                Console.WriteLine(PathOf(g) + " is hidden");
            }
            else if (words[0] == "type")
            {
                g.GetComponent<InputField>().text = rest;
            }
            else if (words[0] == "toggle")
            {
                g.GetComponent<Toggle>().isOn = rest == "on";
            }
            else if (words[0] == "click")
            {
                g.components.OfType<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(new PointerEventData()));
            }
            else if (words[0] == "drag")
            {
                string[] d = rest.Split(' ');
                PointerEventData to = new PointerEventData { position = new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)) };
                foreach (Component c in g.components.ToList())
                {
                    (c as IPointerDownHandler)?.OnPointerDown(new PointerEventData());
                    (c as IDragHandler)?.OnDrag(to);
                    (c as IPointerUpHandler)?.OnPointerUp(to);
                }
            }
            else if (words[0] == "call")
            {
                string[] m = rest.Split(' ', 2);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                {
                    MethodInfo method = b.GetType().GetMethods().FirstOrDefault(i => i.Name == m[0] && i.GetParameters().Length == m.Length - 1);
                    if (method != null)
                    {
                        method.Invoke(b, m.Skip(1).Select(a => Convert.ChangeType(a, method.GetParameters()[0].ParameterType)).ToArray());
                        return;
                    }
                }
                Console.WriteLine(PathOf(g) + " has no method " + m[0]);
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }
    }
}
