// Stand-in for the Unity engine's player loop and its static services (UnityEngine, UnityEngine.SceneManagement):
// frames with a fixed step, scene loading, Application, Time, Debug, Random, JsonUtility.
// Written from the game's calls, not from Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DG.Tweening;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the host program drives: one call of Step is one frame.
    public static class Engine
    {
        public const float step = 0.02f;
        public static int frame;
        internal static bool loading;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(GameObject target, float time)> doomed = new List<(GameObject, float)>();

        // Runs one frame; false once the application has quit.
        public static bool Step()
        {
            frame++;
            InputAction.Poll();
            Each(b => !b.started, b =>
            {
                b.started = true;
                b.Send("Start");
            });
            // Unlike Unity, which runs FixedUpdate zero or more times a frame to keep pace with
            // real time, each frame here runs it exactly once, and Time.deltaTime is always the
            // fixed step.
            Each(b => b.started, b => b.Send("FixedUpdate"));
            Physics2D.Simulate();
            Each(b => b.started, b => b.Send("Update"));
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame < frame && Time.time >= c.wake) c.Step();
            }
            foreach (Animator animator in Object.FindObjectsByType<Animator>(FindObjectsSortMode.None))
            {
                if (animator.enabled) animator.Tick();
            }
            Tween.Tick();
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToArray())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            Physics2D.Simulate(0);
            Input.pressed.Clear();
            if (!Application.quit) return true;
            // Once Quit has been called, the frame ends by sending OnApplicationQuit, destroying
            // every object and clearing coroutines, tweens and held keys, then resets the flag so
            // the host can load again; in Unity a built player exits instead.
            Each(b => true, b => b.Send("OnApplicationQuit"));
            foreach (GameObject g in objects.ToArray()) Kill(g);
            coroutines.Clear();
            doomed.Clear();
            Tween.Tick(true);
            Input.held.Clear();
            Application.quit = false;
            return false;
        }

        static void Each(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> act)
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                {
                    if (g.activeInHierarchy && b.enabled && b.awoken && which(b)) act(b);
                }
            }
        }

        internal static void Safe(Action act, Action failed = null)
        {
            try
            {
                act();
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Debug.LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
                failed?.Invoke();
            }
        }

        // Awake for each, in order, then OnEnable: what a scene load, an Instantiate or a SetActive(true) does.
        internal static void Wake(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken || !g.activeInHierarchy) continue;
                    c.awoken = true;
                    c.Send("Awake");
                }
            }
            foreach (GameObject g in list)
            {
                foreach (Behaviour b in g.GetComponents<Behaviour>())
                {
                    if (b.enabled && g.activeInHierarchy) b.Send("OnEnable");
                }
            }
        }

        internal static void Disable(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                foreach (Behaviour b in g.GetComponents<Behaviour>())
                {
                    if (b.enabled && b.awoken) b.Send("OnDisable");
                }
            }
        }

        internal static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeSelf && (g.transform.parent is null || g.transform.parent.gameObject.activeInHierarchy)) Disable(g.Active().ToList());
            // Destroying here marks the whole subtree gone after OnDisable but sends no OnDestroy,
            // which Unity sends to each destroyed component.
            foreach (Transform t in g.transform.Tree())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(t.gameObject);
            }
            g.transform.SetParent(null);
        }

        internal static IEnumerable<Transform> Tree(this Transform t) => t.children.ToArray().SelectMany(Tree).Prepend(t);

        internal static void Load(Action build)
        {
            int first = objects.Count;
            loading = true;
            build();
            loading = false;
            Wake(objects.Skip(first).ToList());
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "TopDownArena");
        internal static bool quit;

        public static void Quit() => quit = true;
    }

    public static class Time
    {
        public static float deltaTime => Engine.step;
        public static float time => Engine.frame * Engine.step;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        // How each scene is built, as its scene file would hold it: the host registers them.
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene is torn down and the new one built and woken inside this call, whereas
            // Unity's LoadScene completes in the next frame.
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent is null && !g.keep).ToArray()) Engine.Kill(g);
            active = sceneBuildIndex;
            Engine.Load(scenes[sceneBuildIndex]);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
