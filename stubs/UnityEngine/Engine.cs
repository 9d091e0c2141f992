// Stand-in for the Unity engine's player loop: scenes, the frame order, messages by name,
// coroutines and a 2D physics of axis-aligned boxes. The host registers scenes and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static List<GameObject> building;
        internal static string sceneName = "", pendingScene;
        internal static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>For the host: the scene of that name is built by calling build.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>For the host: sets a field, private ones too, as scene data would.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            target.GetType().GetField(field, AnyInstance).SetValue(target, value);
            return target;
        }

        /// <summary>For the host: ends every object, prefabs aside, and all that is pending.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            routines.Clear();
            pendingDestroy.Clear();
            contacts.Clear();
            pendingScene = null;
            frame = 0;
            Input.Clear();
        }

        /// <summary>One frame of Time.deltaTime.</summary>
        public static void Step()
        {
            frame++;
            foreach (var b in Behaviours().Where(b => !b.started && b.gameObject.active))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Each frame runs FixedUpdate and the physics exactly once, with the same 0.02 step as
            // Time.deltaTime. Unity instead runs them zero or more times a frame, as often as its
            // fixed timestep fits into the real time that passed.
            Broadcast("FixedUpdate");
            Physics();
            Broadcast("Update");
            foreach (var r in routines.Where(r => r.due <= frame).ToList())
                if (routines.Contains(r)) Advance(r);
            Broadcast("LateUpdate");
            foreach (var o in pendingDestroy.ToList()) Remove(o);
            pendingDestroy.Clear();
            if (pendingScene != null) Load();
            Input.Clear(false);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.active && !o.destroyed);

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, message);
        }

        static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || !c.gameObject.active || !c.gameObject.inScene || c.destroyed) return;
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = c.GetType().GetMethod(message, AnyInstance);
            try
            {
                method?.Invoke(c, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        static void SendAll(GameObject o, string message, object arg)
        {
            foreach (var c in o.components.ToList()) Send(c, message, arg);
        }

        /// <summary>An exception is printed as Unity logs it, and the game goes on.</summary>
        internal static void Log(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}");

        internal static void Activate(GameObject o)
        {
            foreach (var c in o.components.ToList())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject o)
        {
            foreach (var c in o.components.ToList()) Send(c, "OnDisable");
            routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, o));
        }

        internal static void Remove(GameObject o)
        {
            if (o.destroyed) return;
            if (o.active) Deactivate(o);
            o.destroyed = true;
            objects.Remove(o);
        }

        static void Load()
        {
            var name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Console.WriteLine($"Scene '{name}' couldn't be loaded.");
                return;
            }
            foreach (var o in objects.Where(o => !o.kept).ToList()) Remove(o);
            building = new List<GameObject>();
            build();
            var made = building;
            building = null;
            sceneName = name;
            foreach (var o in made) o.inScene = true;
            objects.AddRange(made);
            foreach (var o in made.Where(o => o.active)) Activate(o);
            SceneManager.Loaded(new Scene(name));
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                Log(e);
                routines.Remove(r);
                return;
            }
            var wait = r.steps.Current is WaitForSeconds w ? Math.Ceiling(w.seconds / Time.deltaTime - 1e-3) : 1;
            r.due = frame + Math.Max(1, (int)wait);
        }

        static void Physics()
        {
            var live = Live().ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
            }
            var boxes = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (bodyA == null && bodyB == null) continue;
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    float overlapX = (a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x);
                    float overlapY = (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y);
                    if (overlapX < -1e-3f || overlapY < -1e-3f) continue;
                    touching.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    // Only the first touch and continued touching are reported here.
                    // OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D, which Unity sends,
                    // are never sent.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (fresh)
                        {
                            SendAll(a.gameObject, "OnTriggerEnter2D", b);
                            SendAll(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        SendAll(a.gameObject, "OnTriggerStay2D", b);
                        SendAll(b.gameObject, "OnTriggerStay2D", a);
                        continue;
                    }
                    // Only a body touching a solid box that has no Rigidbody2D is pushed out. Two
                    // solid boxes that both have a Rigidbody2D overlap freely and just get
                    // OnCollisionEnter2D, whereas Unity separates two dynamic bodies.
                    if (bodyA == null) PushOut(bodyB, pa, overlapX, overlapY);
                    if (bodyB == null) PushOut(bodyA, pb, overlapX, overlapY);
                    if (fresh)
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            contacts = touching;
        }

        /// <summary>Moves a body out of a solid box along the axis of least overlap and stops it on that axis.</summary>
        static void PushOut(Rigidbody2D body, Vector3 wall, float overlapX, float overlapY)
        {
            var p = body.transform.position;
            if (overlapX < overlapY)
            {
                p.x += (p.x < wall.x ? -1 : 1) * Math.Max(overlapX, 0);
                body.velocity.x = 0;
            }
            else
            {
                p.y += (p.y < wall.y ? -1 : 1) * Math.Max(overlapY, 0);
                body.velocity.y = 0;
            }
            body.transform.position = p;
        }
    }
}
