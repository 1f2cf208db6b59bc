// A stand-in of the frame loop that Unity runs, so that the scripts in src/ run here: frames of a
// fixed 0.02 s, each calling Start, FixedUpdate, the physics, Update and the coroutines by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        class Routine
        {
            public IEnumerator body;
            public float until;
        }

        static List<GameObject> scene = new List<GameObject>();
        static List<GameObject> doomed = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static int frame;

        internal static float Now => frame * Step;

        // Makes these objects the scene and wakes their scripts.
        public static void Load(params GameObject[] objects)
        {
            scene = new List<GameObject>();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            foreach (var o in objects)
            {
                Add(o);
            }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--)
            {
                frame++;
                foreach (var s in Scripts().Where(s => !s.started))
                {
                    s.started = true;
                    Call(s, "Start");
                }
                foreach (var s in Scripts())
                {
                    Call(s, "FixedUpdate");
                }
                // Physics runs exactly once per frame with the frame's 0.02 s; Unity steps physics
                // on its own fixed timestep, zero or several times a frame.
                Physics();
                foreach (var s in Scripts())
                {
                    Call(s, "Update");
                }
                foreach (var r in routines.Where(r => r.until <= Now).ToArray())
                {
                    Resume(r);
                }
                foreach (var o in doomed)
                {
                    o.destroyed = true;
                    scene.Remove(o);
                }
                doomed.Clear();
            }
        }

        internal static IEnumerable<GameObject> Live() => scene.Where(o => o.activeSelf).ToArray();

        internal static void Add(GameObject o)
        {
            scene.Add(o);
            Send(o, "Awake");
        }

        internal static void Destroy(GameObject o) => doomed.Add(o);

        internal static void Send(GameObject o, string method, params object[] args)
        {
            foreach (var s in o.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(s, method, args);
            }
        }

        // Runs to the first yield at once, then on in the frame where its WaitForSeconds has passed.
        internal static void StartCoroutine(IEnumerator body) => Resume(new Routine { body = body });

        static void Resume(Routine r)
        {
            routines.Remove(r);
            if (r.body.MoveNext())
            {
                // A yield of null waits no time, so a routine started in Start or Update resumes
                // later in this same frame, a frame sooner than in Unity.
                r.until = Now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0f);
                routines.Add(r);
            }
        }

        static MonoBehaviour[] Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Call(MonoBehaviour s, string method, params object[] args)
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Moves each body by its velocity, then tells both objects of each pair of circles that begin
        // to overlap, unless both are kinematic.
        static void Physics()
        {
            var bodies = Live().Where(o => o.GetComponent<Rigidbody2D>() != null).ToArray();
            foreach (var o in bodies)
            {
                // Bodies move by velocity alone: no gravity acts and overlapping bodies are not
                // pushed apart, unlike a dynamic Rigidbody2D in Unity.
                Vector3 p = o.transform.position;
                Vector2 v = o.GetComponent<Rigidbody2D>().velocity;
                o.transform.position = new Vector3(p.x + v.x * Step, p.y + v.y * Step, p.z);
            }
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Length; i++)
            {
                for (int j = i + 1; j < bodies.Length; j++)
                {
                    GameObject a = bodies[i], b = bodies[j];
                    var ca = a.GetComponent<CircleCollider2D>();
                    var cb = b.GetComponent<CircleCollider2D>();
                    if (ca == null || cb == null || a.GetComponent<Rigidbody2D>().isKinematic && b.GetComponent<Rigidbody2D>().isKinematic
                        || Vector2.Distance(a.transform.position, b.transform.position) >= ca.radius + cb.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Send(a, "OnCollisionEnter2D", new Collision2D(b));
                        Send(b, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            touching = now;
        }
    }
}
