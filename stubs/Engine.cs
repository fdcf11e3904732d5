// Stand-in for Unity's player loop, 2D physics, input, time, scenes and prefs: not Unity, the plainest real thing the scripts need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int scene, next = -1;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static bool building;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public int from;
            public float left;
        }

        public static void Load(int n)
        {
            objects.ToList().ForEach(Remove);
            routines.Clear();
            touching.Clear();
            doomed.Clear();
            scene = n;
            next = -1;
            Log("scene " + n + " loads");
            building = true;
            Scenes[n]();
            building = false;
        }

        /// <summary>
        /// Awake is never sent, unlike Unity. OnEnable and Start both arrive on the first frame a
        /// behaviour is active and enabled, not when it is added.
        /// </summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.keys = keys;
            frame++;
            foreach (var b in Running<Behaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "OnEnable");
                Send(b, "Start");
            }
            foreach (var r in Running<Rigidbody2D>().Where(r => r.bodyType == RigidbodyType2D.Dynamic && !r.isKinematic))
            {
                // Bodies move only by their velocity, with no gravity and no push-back from
                // colliders, unlike Unity's physics.
                r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
            }
            var cols = Running<BoxCollider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider2D a = cols[i], b = cols[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                        && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Solid contacts only get OnCollisionEnter2D; the Stay and Exit collision messages
            // that Unity sends never come.
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                {
                    Pair(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                }
                if (trigger)
                {
                    Pair(a, b, "OnTriggerStay2D");
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Pair(a, b, "OnTriggerExit2D");
            }
            touching = now;
            foreach (var b in Running<Behaviour>().Where(b => b.started))
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (var r in routines.ToList().Where(r => r.from < frame))
            {
                try
                {
                    if (r.it.Current is WaitUntil u ? !u.test() : r.it.Current is WaitForSeconds && (r.left -= Time.deltaTime) > 1e-4f)
                    {
                        continue;
                    }
                }
                catch (Exception e)
                {
                    routines.Remove(r);
                    Error(e);
                    continue;
                }
                Step(r);
            }
            // Animator events fire here one per frame, in queue order, to every behaviour on the
            // object, rather than at points in clips as in Unity.
            foreach (var a in Running<Animator>().Where(a => a.started && a.events.Count > 0))
            {
                var m = a.events.Dequeue();
                a.gameObject.components.OfType<Behaviour>().ToList().ForEach(b => Send(b, m));
            }
            foreach (var o in doomed.Where(o => !o.gone).ToList())
            {
                if (o is GameObject g)
                {
                    Log(g.transform.Path + " goes");
                    Remove(g);
                    g.transform.parent = null;
                }
                else if (o is Component c)
                {
                    c.gone = true;
                    c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
            routines.RemoveAll(r => r.owner.gone);
            if (next >= 0)
            {
                Load(next);
            }
        }

        static void Remove(GameObject g)
        {
            g.transform.children.ForEach(t => Remove(t.gameObject));
            g.gone = true;
            g.components.ForEach(c => c.gone = true);
            objects.Remove(g);
        }

        static void Pair(Collider2D a, Collider2D b, string message)
        {
            Tell(a.gameObject, message, b);
            Tell(b.gameObject, message, a);
        }

        static void Tell(GameObject g, string message, Collider2D other)
        {
            object arg = message == "OnCollisionEnter2D" ? new Collision2D { gameObject = other.gameObject } : other;
            foreach (var b in g.components.OfType<Behaviour>().Where(b => !g.gone).ToList())
            {
                Send(b, message, arg);
            }
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message + args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
            }
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it, from = frame };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.it.MoveNext())
                {
                    routines.Remove(r);
                }
                r.left = (r.it.Current as WaitForSeconds)?.seconds ?? 0;
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Error(e);
            }
        }

        internal static List<T> Running<T>() where T : Component =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c is not Behaviour b || b.enabled).ToList();

        static void Error(Exception e) => Log(e.GetType().Name + ": " + e.Message);

        internal static void Log(string line)
        {
            if (!building)
            {
                Console.WriteLine(line);
            }
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            var hit = new RaycastHit2D();
            float nearest = 2;
            // Takes no layer mask, and a box that contains the start point is skipped, whereas
            // Unity reports it by default; the hit carries only the collider.
            foreach (var c in Engine.Running<BoxCollider2D>().Where(c => !c.isTrigger))
            {
                Vector2 min = c.min, max = c.max;
                float t0 = 0, t1 = 1;
                bool inside = start.x > min.x && start.x < max.x && start.y > min.y && start.y < max.y;
                if (!inside && Clip(start.x, end.x, min.x, max.x, ref t0, ref t1) && Clip(start.y, end.y, min.y, max.y, ref t0, ref t1) && t0 < nearest)
                {
                    nearest = t0;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Clip(float a, float b, float min, float max, ref float t0, ref float t1)
        {
            if (a == b)
            {
                return a >= min && a <= max;
            }
            float u = (min - a) / (b - a), v = (max - a) / (b - a);
            t0 = Math.Max(t0, Math.Min(u, v));
            t1 = Math.Min(t1, Math.Max(u, v));
            return t0 <= t1;
        }
    }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];
        public static bool anyKeyDown => keys.Length > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    /// <summary>
    /// Only five keys exist, unlike Unity's full list, so parsing any other key name fails.
    /// </summary>
    public enum KeyCode { E, R, Tab, KeypadEnter, Escape }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds per frame, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only; unlike in Unity, nothing persists between runs.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag the example loop checks; it ends nothing itself.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
            Engine.Log("the game quits");
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal Func<bool> test;
        public WaitUntil(Func<bool> predicate) => test = predicate;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}
