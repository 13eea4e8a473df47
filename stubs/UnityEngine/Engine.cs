// Stand-in for Unity's frame loop, coroutines, scenes and key input, written from what the
// scripts in src/ rely on; it is not Unity's code. The host (the example, the tests) drives it
// with Engine.Step and Engine.PressKey.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int steps;

        /// <summary>Game time in seconds: 50 fixed steps a second.</summary>
        static double time => steps * 0.02;

        /// <summary>Host: the key counts as pressed down during the next step's Update.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Host: runs fixed steps. Each one: Start on new behaviours, FixedUpdate,
        /// 0.02 s of game time, Update, then the coroutines whose wait is over.</summary>
        public static void Step(int fixedSteps = 1)
        {
            for (int s = 0; s != fixedSteps; s++)
            {
                down.UnionWith(pressed);
                pressed.Clear();
                foreach (MonoBehaviour b in unstarted.ToArray())
                {
                    unstarted.Remove(b);
                    Send(b, "Start");
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                    Send(b, "FixedUpdate");
                steps++;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    Send(b, "Update");
                down.Clear();
                foreach (Routine r in routines.ToArray())
                    if (!r.owner.gameObject.destroyed && r.ready())
                        Advance(r);
            }
        }

        internal static void Add(MonoBehaviour b)
        {
            behaviours.Add(b);
            unstarted.Add(b);
        }

        internal static void DestroyAll()
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            unstarted.Clear();
            routines.Clear();
        }

        static void Send(MonoBehaviour b, string message)
        {
            if (b.gameObject.destroyed)
                return;
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, body = routine };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            if (r.body.Current is WaitForSeconds w)
            {
                double until = time + w.seconds - 1e-9;
                r.ready = () => time >= until;
            }
            else if (r.body.Current is CustomYieldInstruction c)
                r.ready = () => !c.keepWaiting;
            else
                r.ready = () => true;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Func<bool> ready;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>What a coroutine can wait on until keepWaiting turns false.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> loaded = new List<string>();
        static Scene active = new Scene { name = "", buildIndex = -1 };

        /// <summary>Destroys every object of the active scene and makes the named scene active;
        /// its build index is its place in the order scenes were first loaded.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.DestroyAll();
            if (!loaded.Contains(sceneName))
                loaded.Add(sceneName);
            active = new Scene { name = sceneName, buildIndex = loaded.IndexOf(sceneName) };
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(loaded[sceneBuildIndex]);

        public static Scene GetActiveScene() => active;
    }
}
