// A stand-in for the parts of the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement)
// that the game's scripts call. It is not Unity and draws nothing: it keeps the scene's objects and runs
// the scripts' Start, FixedUpdate, Update and coroutines, a little 2D physics, Destroy and scene loads in
// the order Unity does, for the example host that plays the game in a console. Rotations are about z
// only, as this 2D game uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public enum KeyCode { Q, W, Space, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        /// <summary>Scaled seconds played, counted at each frame's start.</summary>
        internal static double now;
    }

    public static class Application
    {
        /// <summary>
        /// This is only a stored value here: frames always last 1/60 second scaled by timeScale,
        /// while Unity honours targetFrameRate.
        /// </summary>
        public static int targetFrameRate = -1;
    }

#pragma warning disable CS0660, CS0661 // compared as Unity compares: a destroyed object equals null
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Gone => destroyed;
        internal Object Copy() => (Object)MemberwiseClone();
        static bool Dead(Object o) => o is null || o.Gone;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public static GameObject Instantiate(GameObject original) => Host.Clone(original);
        /// <summary>
        /// The cast accepts only a GameObject, so passing a component throws InvalidCastException
        /// here. Unity's Destroy also accepts a component and removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Host.doomed.Add(((GameObject)obj, Time.now + t));
        public override string ToString() => name;
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Host.roots.Add(this);
            foreach (Type type in components.Prepend(typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This only sets the flag. Unity also sends OnEnable or OnDisable to the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>A Transform type replaces the object's transform, as RectTransform does in Unity.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        /// <summary>
        /// Only an exact name matches here. Unity also reads a name containing a slash as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        internal override bool Gone => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 angles;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Transform GetChild(int index) => children[index];

        /// <summary>Each angle in [0, 360), as Unity hands them out.</summary>
        public Vector3 localEulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? angles : new Vector3(angles.x, angles.y, Wrap(angles.z + parent.eulerAngles.z));
            set => localEulerAngles = parent == null ? value : new Vector3(value.x, value.y, value.z - parent.eulerAngles.z);
        }

        Vector3 lossyScale => parent == null ? localScale : Scaled(localScale, parent.lossyScale, false);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(Scaled(localPosition, parent.lossyScale, false), parent.eulerAngles.z);
            set => localPosition = parent == null ? value : Scaled(Turn(value - parent.position, -parent.eulerAngles.z), parent.lossyScale, true);
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. A null
        /// parent throws. Unity's SetParent keeps the world position by default and accepts null to
        /// make the object a root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Detach();
            parent = newParent;
            newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (parent == null) Host.roots.Remove(gameObject); else parent.children.Remove(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles = angles + new Vector3(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
        public void Translate(Vector3 translation) => position = position + Turn(translation, eulerAngles.z);

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        static Vector3 Scaled(Vector3 v, Vector3 s, bool inverse) =>
            inverse ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public static void print(object message) => Host.Out.WriteLine(message);
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public class WaitForSeconds : YieldInstruction
    {
        readonly double end;
        public WaitForSeconds(float seconds) => end = Time.now + seconds;
        internal override bool KeepWaiting => Time.now < end - 1e-5;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        internal Vector2 force;
        internal bool grounded;
        public void AddForce(Vector2 f) => force = force + f;
    }

    /// <summary>A collider that is not a trigger, on an object without a Rigidbody2D, is ground: a
    /// level surface at its object's height.</summary>
    public class Collider2D : Component
    {
        /// <summary>
        /// Collider2D is concrete here and can be added directly. In Unity it is abstract, and only
        /// subclasses such as BoxCollider2D can be added.
        /// </summary>
        public bool isTrigger;
    }

    /// <summary>
    /// This carries no contact data at all, unlike Unity's Collision2D.
    /// </summary>
    public class Collision2D { }

    public class Animator : Component
    {
        public float speed = 1;
        public string state { get; private set; }
        /// <summary>
        /// This only records the state name; no animation runs, and the layer and normalizedTime
        /// arguments are ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        /// <summary>
        /// This writes "sound" and the clip's name to the output instead of playing audio. With no
        /// clip, it writes just "sound ".
        /// </summary>
        public void Play() => Host.Out.WriteLine("sound " + clip);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>The player loop that Unity would run: the example builds scenes and plays frames through it.</summary>
    public static class Host
    {
        public static TextWriter Out = Console.Out;
        /// <summary>Builds the named scene's objects; called on each scene load.</summary>
        public static Action<string> Build;
        const float FrameTime = 1f / 60;
        const float Gravity = -9.81f;
        internal static string scene, pending;
        internal static int frame;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(GameObject obj, double at)> doomed = new List<(GameObject, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
        }

        /// <summary>Clears the engine's static state and loads the first scene.</summary>
        public static void Reset(string firstScene)
        {
            Load(null);
            routines.Clear();
            doomed.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Time.timeScale = 1;
            Time.now = fixedTime = 0;
            Application.targetFrameRate = -1;
            Load(firstScene);
        }

        /// <summary>Takes an object out of the scene, to be handed to fields as a prefab.</summary>
        public static void Prefab(GameObject obj) => roots.Remove(obj);

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key)) Input.up.Add(key);
        }

        /// <summary>The active objects of the loaded scene, parents before children.</summary>
        public static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy);

        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(g);

        /// <summary>Plays one frame; <paramref name="input"/> runs before the scripts' Update, as a UI event does.</summary>
        public static void Frame(Action input = null)
        {
            float delta = FrameTime * Time.timeScale;
            frame++;
            Time.now += delta;
            Time.deltaTime = delta;
            foreach (Component c in Components().Where(c => !c.started).ToList())
            {
                c.started = true;
                Send(c, "Start");
            }
            for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics();
                Time.deltaTime = delta;
            }
            if (input != null) Safe(input);
            Broadcast("Update");
            DG.Tweening.DOTween.Step(delta);
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame != frame && !((r.body.Current as YieldInstruction)?.KeepWaiting ?? false)) Resume(r);
            }
            Input.down.Clear();
            Input.up.Clear();
            foreach (var d in doomed.Where(d => d.at <= Time.now + 1e-5).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            if (pending != null) Load(pending);
        }

        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Out.WriteLine($"exception {e.GetType().Name}: {e.Message}");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            r.frame = frame;
            bool more = false;
            Safe(() => more = r.body.MoveNext());
            if (!more) routines.Remove(r);
        }

        static IEnumerable<Component> Components() => Active().SelectMany(g => g.components.ToList());

        static void Broadcast(string method)
        {
            foreach (Component c in Components().Where(c => c.started).ToList())
            {
                if (c && c.gameObject.activeInHierarchy) Send(c, method);
            }
        }

        static void Send(Component c, string method, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null) Safe(() => m.Invoke(c, args));
        }

        /// <summary>One fixed step of each body: its forces and gravity, then a landing on the highest ground
        /// below it, with OnCollisionEnter2D on landing and OnTriggerStay2D for its triggers while it stands.</summary>
        static void Physics()
        {
            List<GameObject> active = Active().ToList();
            List<Collider2D> grounds = active.SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                float step = Time.fixedDeltaTime;
                Vector3 p = body.transform.position;
                Collider2D ground = grounds.Where(c => c.transform.position.y <= p.y + 1e-4f)
                    .OrderByDescending(c => c.transform.position.y).FirstOrDefault();
                body.velocity = body.velocity + body.force * (step / body.mass) + new Vector2(0, Gravity * body.gravityScale * step);
                body.force = Vector2.zero;
                p = p + (Vector3)(body.velocity * step);
                bool standing = ground != null && p.y <= ground.transform.position.y;
                if (standing)
                {
                    p.y = ground.transform.position.y;
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
                body.transform.position = p;
                bool landed = standing && !body.grounded;
                body.grounded = standing;
                if (landed)
                {
                    foreach (Component c in body.gameObject.components.ToList()) Send(c, "OnCollisionEnter2D", new Collision2D());
                }
                if (!standing) continue;
                foreach (Collider2D trigger in Tree(body.gameObject).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.isTrigger))
                {
                    foreach (Component c in trigger.gameObject.components.ToList()) Send(c, "OnTriggerStay2D", ground);
                }
            }
        }

        /// <summary>Copies an object with its children and components; a field of the copy that points
        /// into the original points at the copy's part.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name += "(Clone)";
            copy.transform.parent = null;
            roots.Add(copy);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.Copy();
            map[original] = copy;
            copy.components = original.components.Select(c =>
            {
                var k = (Component)c.Copy();
                k.gameObject = copy;
                k.started = false;
                map[c] = k;
                return k;
            }).ToList();
            copy.transform = (Transform)map[original.transform];
            copy.transform.children = new List<Transform>();
            foreach (Transform child in original.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static void Kill(GameObject obj)
        {
            if (obj.destroyed) return;
            obj.transform.Detach();
            foreach (GameObject g in Tree(obj)) g.destroyed = true;
        }

        static void Load(string name)
        {
            foreach (GameObject g in roots.ToList()) Kill(g);
            pending = null;
            if (name == null) return;
            scene = name;
            Out.WriteLine("scene " + name);
            Build?.Invoke(name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the end of the current frame, once that frame's scripts, tweens,
        /// coroutines and Destroy calls have run.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}
