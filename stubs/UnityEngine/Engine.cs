// Stand-in for the Unity engine's player loop, with the hooks that the host program (the example)
// uses in the engine's place: its scene builder, running frames, keys, the mouse, and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
        internal bool done;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static string levelToLoad;
        internal static double now;
        static int frameCount;

        /// <summary>Builds the scene of that name, as Unity loads a scene from the editor.</summary>
        public static Action<string> SceneBuilder;
        public static string LastUrl { get; internal set; }
        public static bool QuitCalled { get; internal set; }
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
                Frame();
        }

        public static void HoldKey(KeyCode key)
        {
            keys.Add(key);
            Frame();
            keys.Remove(key);
        }

        public static void SetMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToArray())
                Remove(go);
            toDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            keys.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            now = 0;
            levelToLoad = Application.loadedLevelName = LastUrl = null;
            QuitCalled = false;
        }

        public static void Frame()
        {
            frameCount++;
            if (levelToLoad != null)
            {
                foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
                    Remove(go);
                StopInactive();
                Application.loadedLevelName = levelToLoad;
                levelToLoad = null;
                touching.Clear();
                SceneBuilder(Application.loadedLevelName);
            }
            // Every frame lasts exactly 1/60 s scaled by timeScale, whereas Unity measures real
            // frame time.
            Time.deltaTime = 1f / 60 * Time.timeScale;
            now += Time.deltaTime;

            var active = objects.Where(o => o.activeInHierarchy).ToArray();
            // Awake runs on the first frame an object is active, not inside AddComponent as in
            // Unity.
            foreach (var m in Behaviours(active).Where(m => !m.awoken))
            {
                m.awoken = true;
                m.Call("Awake");
            }
            foreach (var m in Behaviours(active).Where(m => !m.started && m.enabled))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (var m in Behaviours(active))
                if (m.started && m.enabled && m.gameObject.activeInHierarchy)
                    m.Call("Update");

            foreach (var invoke in invokes.Where(i => i.at <= now).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                    invoke.owner.Call(invoke.method);
            }
            foreach (var c in routines.ToArray())
                if (!c.done && c.frame < frameCount && c.wakeAt <= now)
                    Step(c);
            routines.RemoveAll(c => c.done);

            Triggers();

            foreach (var go in toDestroy.ToArray())
                Remove(go);
            toDestroy.Clear();
            StopInactive();
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] active) =>
            active.SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

        static void Remove(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                Remove(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components)
                c.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        // A coroutine ends when its object is deactivated or destroyed.
        internal static void StopInactive()
        {
            foreach (var c in routines)
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
        }

        internal static Coroutine Start(MonoBehaviour owner, string name, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, name = name, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.frame = frameCount;
            c.wakeAt = c.routine.Current is WaitForSeconds wait ? now + wait.seconds : now;
        }

        // Each pair of enabled colliders on active, awoken objects whose boxes begin to overlap.
        static void Triggers()
        {
            var colliders = objects.Where(o => o.activeInHierarchy && o.components.All(c => c.awoken || !(c is MonoBehaviour)))
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Boxes are axis-aligned and ignore rotation and scale. No Rigidbody2D is
                    // needed, unlike Unity, and only enter messages are sent, never stay or exit.
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y)
                        continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                    continue;
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                if (b.gameObject.activeInHierarchy)
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }
    }
}
