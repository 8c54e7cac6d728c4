// Stand-in for the Unity engine: the host's frame loop, keyboard, scene requests, trigger
// volumes and rays, and the static services the level's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: what Unity's player does with a loaded scene.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(BoxCollider trigger, BoxCollider other)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The keys held down, as Input.GetKey reports them.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>Every scene index asked for by LoadScene or LoadLevel, in order.</summary>
        public static readonly List<int> sceneRequests = new List<int>();

        /// <summary>Unloads the scene: its objects, coroutines and contacts; releases all keys.</summary>
        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            keys.Clear();
        }

        /// <summary>Sets a field, public or private, as scene loading sets serialized fields.</summary>
        public static void Set(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// Runs one frame: Start for new scripts, trigger messages, Update, coroutines, then the
        /// agents walk.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            List<MonoBehaviour> scripts = Live<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(script => !script.started))
            {
                script.started = true;
                Send(script, "Start", null);
            }

            List<BoxCollider> colliders = Live<BoxCollider>();
            var now = new HashSet<(BoxCollider trigger, BoxCollider other)>(
                from trigger in colliders where trigger.isTrigger
                from other in colliders where other.gameObject != trigger.gameObject && Overlap(trigger, other)
                select (trigger, other));
            foreach (var pair in touching.Except(now))
            {
                Message(pair, "OnTriggerExit");
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Message(pair, "OnTriggerEnter");
                }
                Message(pair, "OnTriggerStay");
            }
            touching = now;

            foreach (MonoBehaviour script in scripts.Where(Alive))
            {
                Send(script, "Update", null);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                // A coroutine is dropped as soon as its owner is disabled; Unity keeps a coroutine
                // running when only its behaviour is disabled, and stops it when the object is
                // deactivated or destroyed.
                if (!Alive(coroutine.owner))
                {
                    coroutines.Remove(coroutine);
                }
                else if ((coroutine.wait -= seconds) <= 0)
                {
                    Step(coroutine);
                }
            }
            Live<AI.NavMeshAgent>().ForEach(agent => agent.Walk(seconds));
        }

        internal static void Start(Behaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        static void Step(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.wait = (coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        static bool Alive(Behaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeSelf;

        internal static List<T> Live<T>() where T : Behaviour =>
            objects.SelectMany(gameObject => gameObject.components.OfType<T>()).Where(Alive).ToList();

        static bool Overlap(BoxCollider a, BoxCollider b) =>
            Enumerable.Range(0, 3).All(axis => a.min[axis] <= b.max[axis] && b.min[axis] <= a.max[axis]);

        /// <summary>
        /// Messages go only to scripts on the trigger's object and need no Rigidbody; Unity also
        /// messages the other collider's scripts and sends trigger messages only when one of the
        /// two has a Rigidbody.
        /// </summary>
        static void Message((BoxCollider trigger, BoxCollider other) pair, string message)
        {
            foreach (MonoBehaviour script in pair.trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (Alive(script))
                {
                    Send(script, message, pair.other);
                }
            }
        }

        static void Send(MonoBehaviour script, string message, Collider other)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { other });
        }
    }

    sealed class Coroutine
    {
        internal Behaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space = 32,
        E = 101
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Random
    {
        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * System.Random.Shared.Next(0x1000001) / 0x1000000f;

        /// <summary>The upper end excluded.</summary>
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static int loadedLevel => Host.sceneRequests.Count == 0 ? 0 : Host.sceneRequests[^1];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);

        /// <summary>Editor drawing: the stand-in has no renderer and draws nothing.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>Editor drawing: the stand-in has no renderer and draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box centred on the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest live box the ray enters within maxDistance; a box the ray starts inside is
        /// not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in Host.Live<BoxCollider>())
            {
                float enter = 0, leave = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (direction[axis] == 0)
                    {
                        enter = origin[axis] < box.min[axis] || origin[axis] > box.max[axis] ? float.PositiveInfinity : enter;
                        continue;
                    }
                    float a = (box.min[axis] - origin[axis]) / direction[axis];
                    float b = (box.max[axis] - origin[axis]) / direction[axis];
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter > 0 && enter <= leave && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the index and loads or unloads nothing, unlike Unity, which replaces the
        /// open scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.sceneRequests.Add(sceneBuildIndex);
    }
}
