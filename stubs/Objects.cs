// Stand-in for Unity's objects and components (UnityEngine): not Unity, only what the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool gone;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = original.Copy(map, null);
            foreach (var c in map.Values.OfType<Component>())
            {
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var to))
                    {
                        f.SetValue(c, to);
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            // The root clone is always active, unlike Unity, where a clone keeps the original's
            // active state.
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Log(copy.name + " appears at " + position);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.doomed.Add(obj);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component => Engine.Running<T>().ToArray();

        public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Hiding sends no OnDisable, and children's behaviours get no messages, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Engine.Log(transform.Path + (value ? " shown" : " hidden"));
            foreach (var b in components.OfType<Behaviour>().Where(b => value && b.started && b.enabled).ToList())
            {
                Engine.Send(b, "OnEnable");
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => Add(new T());
        public bool CompareTag(string t) => tag == t;
        public static GameObject FindGameObjectWithTag(string t) => Engine.objects.FirstOrDefault(g => g.tag == t && g.activeInHierarchy);
        /// <summary>
        /// Matches the object name only; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string n) => Engine.objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy);

        T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(name) { tag = tag, active = active };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.parent = parent;
            g.transform.position = transform.position;
            g.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1))
            {
                var k = c.Copy();
                map[c] = k;
                g.Add(k);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(map, g.transform);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal virtual Component Copy()
        {
            var c = (Component)MemberwiseClone();
            if (c is Behaviour b)
            {
                b.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public static void print(object message) => Engine.Log(message?.ToString());
    }

    /// <summary>
    /// Positions are in world space and moving a parent shifts its children, but rotation and scale
    /// never carry over to them, unlike Unity; there is no localPosition.
    /// </summary>
    public class Transform : Component
    {
        Vector3 at;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            get => at;
            set
            {
                foreach (var c in children)
                {
                    c.position += value - at;
                }
                at = value;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }

        internal string Path => (up == null ? "" : up.Path + "/") + gameObject.name;
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        /// <summary>
        /// Moves in world space, whereas Unity's Translate defaults to the object's own space.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        internal Queue<string> events = new Queue<string>();
        public Dictionary<string, string[]> clips = new Dictionary<string, string[]>();
        public string[] entry = new string[0];

        public bool GetBool(string n) => values.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) => Set(n, v);

        public void SetBool(string n, bool v)
        {
            if (Set(n, v) && v && clips.TryGetValue(n, out var clip))
            {
                Array.ForEach(clip, events.Enqueue);
            }
        }

        bool Set(string n, object v)
        {
            if (v.Equals(values.GetValueOrDefault(n) ?? (v is bool ? false : 0f)))
            {
                return false;
            }
            values[n] = v;
            Engine.Log(transform.Path + ": " + n + " = " + v);
            return true;
        }

        void Start() => Array.ForEach(entry, events.Enqueue);

        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.values = new Dictionary<string, object>(values);
            a.events = new Queue<string>();
            return a;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only logs; no sound plays.
        /// </summary>
        public void Play() => Engine.Log(transform.Path + " plays a sound");
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        /// <summary>
        /// bodyType and isKinematic are independent here; in Unity, setting isKinematic sets
        /// bodyType to Kinematic.
        /// </summary>
        public RigidbodyType2D bodyType;
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Bounds ignore scale and rotation, unlike Unity's colliders.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class SerializeField : Attribute
    {
    }
}
