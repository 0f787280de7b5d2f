// Stand-in for the Unity engine, not Unity itself: the members that the scripts call, and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine;

public class Object
{
    public string name;

    // The object and its children leave the scene at the end of the frame.
    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
        obj.children.ForEach(Destroy);
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var made = new List<GameObject>();
        var copy = original.CopyTo(made);
        copy.transform.localPosition = position;
        copy.transform.rotation = rotation;
        PlayerLoop.objects.AddRange(made);
        made.SelectMany(o => o.components).ToList().ForEach(c => PlayerLoop.Send(c, "Awake"));
        return copy;
    }

    public static T FindObjectOfType<T>() => PlayerLoop.All<T>().FirstOrDefault();
}

// A prefab is kept out of the scene, with its children, until it is instantiated.
public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new List<Component>();
    internal List<GameObject> children = new List<GameObject>();
    internal bool destroyed;

    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        AddComponent<Transform>();
        if (!prefab)
        {
            PlayerLoop.objects.Add(this);
        }
    }

    public Transform transform => (Transform)components[0];

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        if (PlayerLoop.objects.Contains(this))
        {
            PlayerLoop.Send(component, "Awake");
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() where T : class
    {
        return GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// A tag that no object has gives null here; Unity throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(o => o.CompareTag(tag));

    public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

    internal GameObject CopyTo(List<GameObject> made)
    {
        var copy = new GameObject(name, true) { tag = tag };
        copy.components = components.Select(c => c.CopyTo(copy)).ToList();
        made.Add(copy);
        children.ForEach(child => child.CopyTo(made).transform.SetParent(copy.transform));
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        float next = Time.time + time;
        PlayerLoop.invokes.Add(() =>
        {
            if (Time.time >= next && PlayerLoop.objects.Contains(gameObject))
            {
                next += repeatRate;
                PlayerLoop.Send(this, methodName);
            }
        });
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion rotation;
    internal Transform parent;

    public Vector3 position
    {
        // Only the parent's position is added; Unity also applies the parent's rotation and scale.
        get => (parent?.position ?? default) + localPosition;
        set => localPosition = value - (parent?.position ?? default);
    }

    public void SetParent(Transform parent)
    {
        // The local position is kept, so the world position shifts, unlike Unity's default of
        // keeping the world position. A previous parent keeps the child in its list.
        this.parent = parent;
        parent.gameObject.children.Add(gameObject);
    }

    /// <summary>
    /// The angle is simply added to the Euler angles and never wrapped into 0 to 360, unlike Unity.
    /// </summary>
    public void Rotate(Vector3 axis, float angle) => rotation.eulerAngles += axis * angle;
}

public static class PlayerLoop
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Action> invokes = new List<Action>();
    private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static void RunFrame()
    {
        var behaviours = All<MonoBehaviour>().Where(b => b.enabled).ToList();
        foreach (var behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        behaviours.ForEach(b => Send(b, "Update"));
        invokes.ToList().ForEach(invoke => invoke());
        All<NavMeshAgent>().ForEach(agent => agent.Step());
        All<Animator>().ForEach(animator => animator.Step());
        var colliders = All<Collider>();
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(a.Touches).Select(b => (a, b))).ToHashSet();
        now.Except(touching).ToList().ForEach(pair => Tell(pair.Item1, pair.Item2, "Enter"));
        touching.Except(now).ToList().ForEach(pair => Tell(pair.Item1, pair.Item2, "Exit"));
        touching = now;
        objects.RemoveAll(o => o.destroyed);
        Time.frameCount++;
        Input.buttonDown = -1;
        Input.keyDown = default;
    }

    internal static void Clear()
    {
        objects.Clear();
        invokes.Clear();
        touching.Clear();
    }

    public static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

    internal static void Send(Component target, string method, params object[] args)
    {
        // Only non-public methods are found, so a public Start or Update is never called, where
        // Unity calls either.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(target, args);
    }

    private static void Tell(Collider a, Collider b, string change)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            self.gameObject.components.ToList().ForEach(c => Send(c, (trigger ? "OnTrigger" : "OnCollision") + change, trigger ? other : new Collision()));
        }
    }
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

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>
    /// Prints up to two decimals with trailing zeros dropped, unlike Unity's fixed decimals.
    /// </summary>
    public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
}

public struct Quaternion
{
    public Vector3 eulerAngles;
}

public struct Color
{
    public float r, g, b, a;

    public static Color green => new Color { g = 1, a = 1 };

    public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };

    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Vector3 point;
}

public enum KeyCode
{
    Escape = 27,
}

public enum ForceMode
{
    Impulse = 1,
}

public class SerializeField : Attribute
{
}

public class ContextMenu : Attribute
{
    public ContextMenu(string itemName)
    {
    }
}

public static class Time
{
    internal static int frameCount;

    /// <summary>
    /// Every frame lasts 0.02 s, unlike Unity's varying frame time.
    /// </summary>
    public const float deltaTime = 0.02f;

    public static float time => frameCount * deltaTime;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static int buttonDown = -1;
    public static KeyCode keyDown;

    public static bool GetMouseButtonDown(int button) => button == buttonDown;

    public static bool GetKeyDown(KeyCode key) => key == keyDown;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool hasQuit { get; private set; }

    public static void Quit() => hasQuit = true;
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
}

// A top-down camera: one pixel is one unit of the world.
public class Camera : Behaviour
{
    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

    public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = transform.position + new Vector3(pos.x, 0, pos.y) };
}

public static class Physics
{
    // The camera's rays point straight down to the ground, y = 0.
    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results)
    {
        results[0].point = new Vector3(ray.origin.x, 0, ray.origin.z);
        return 1;
    }
}

public class Collider : Component
{
    public bool isTrigger;

    internal bool Touches(Collider other)
    {
        var d = transform.position - other.transform.position;
        return gameObject != other.gameObject && (GetComponent<Rigidbody>() ?? other.GetComponent<Rigidbody>()) != null
            && Math.Abs(d.x) < 1 && Math.Abs(d.y) < 1 && Math.Abs(d.z) < 1;
    }
}

public class Collision
{
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    /// <summary>
    /// The mode and mass are ignored, and the velocity is only stored: nothing in this stub moves a
    /// body by it.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

// A trigger enters the state of its name; a state's clip poses for the time in it.
public class Animator : Behaviour
{
    public Dictionary<string, object> parameters = new Dictionary<string, object>();
    public Dictionary<string, Action<float>> clips = new Dictionary<string, Action<float>>();
    public string state;
    private float stateTime;

    public void SetBool(string name, bool value) => parameters[name] = value;

    public void SetTrigger(string name)
    {
        parameters[name] = true;
        Play(name);
    }

    public void Play(string stateName)
    {
        state = stateName;
        stateTime = 0;
    }

    internal void Step()
    {
        clips.GetValueOrDefault(state ?? "")?.Invoke(stateTime);
        stateTime += Time.deltaTime;
    }
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    private float playEnd;

    public bool isPlaying => Time.time < playEnd;

    /// <summary>
    /// The delay is ignored and the sound is only printed.
    /// </summary>
    public void Play(ulong delay = 0)
    {
        PlayOneShot(clip, 1);
        playEnd = Time.time + clip.length;
    }

    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("Sound: " + clip.name);
}

public class Material
{
    public Color color = Color.white;
}

public class Renderer : Component
{
    public Material material = new Material();
}
