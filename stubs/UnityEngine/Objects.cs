// Stand-in for the Unity engine: objects, components and values that the level's scripts use.
// No renderer, no real physics, no navigation mesh and no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destroys at once; a destroyed GameObject takes its components with it. As in Unity, a
        /// destroyed object compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity delays the actual destruction until after the current Update loop, while here
            // the object is gone before the next line runs.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Host.objects.Remove(gameObject);
                gameObject.components.ForEach(component => component.destroyed = true);
            }
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        static object Live(Object obj) => obj is { destroyed: false } ? obj : null;
        public static bool operator ==(Object a, Object b) => Live(a) == Live(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>As in Unity, a destroyed GameObject throws when a script still uses it.</summary>
        public void SetActive(bool value) =>
            activeSelf = destroyed ? throw new InvalidOperationException($"{name} was destroyed but is still used") : value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Host.Start(this, routine);
    }

    /// <summary>
    /// Turns about the vertical axis only: forward stays level.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        Vector3 facing = new Vector3(0, 0, 1);

        public Vector3 forward
        {
            get => facing;
            set => facing = new Vector3(value.x, 0, value.z).normalized;
        }

        public Vector3 right => new Vector3(facing.z, 0, -facing.x);

        public void Translate(float x, float y, float z) => position = position + right * x + Vector3.up * y + forward * z;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        readonly float r, g, b;

        Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color cyan => new Color(0, 1, 1);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Light : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The state last asked to play (the stand-in runs no animation).</summary>
        public string state { get; private set; }

        /// <summary>
        /// Any name is stored here; Unity's Animator only holds parameters defined in its
        /// controller and warns about others.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => state = stateName;
    }

    /// <summary>
    /// Makes no sound: it keeps every clip started, in order, and plays while it is enabled.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// Stays true from the first Play or PlayOneShot for as long as the source is enabled; in
        /// Unity it turns false once playback has ended.
        /// </summary>
        public bool isPlaying => enabled && played.Count > 0;

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void PlayDelayed(float delay) => Host.Start(this, Delayed(delay));

        IEnumerator Delayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            Play();
        }
    }

    /// <summary>A blank placeholder: the level ships no sound files.</summary>
    public class AudioClip : Object
    {
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight toward its destination (no navigation mesh), facing where it walks.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;
        public float remainingDistance => destination is Vector3 target ? Vector3.Distance(transform.position, target) : 0;

        /// <summary>
        /// Moves at full speed from the first frame and stops exactly on the target, unlike Unity's
        /// agent, which accelerates and slows down near its destination.
        /// </summary>
        internal void Walk(float seconds)
        {
            if (destination is not Vector3 target)
            {
                return;
            }
            Vector3 way = target - transform.position;
            float step = speed * seconds;
            transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
            if (way.x != 0 || way.z != 0)
            {
                transform.forward = way;
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI text element; the stand-in draws no UI.</summary>
    public class Text : Behaviour
    {
    }
}
