// A plain stand-in for the Unity engine, not Unity: the members that the game's scripts call, a frame
// loop, plain physics and the few hooks that the example needs to play Unity's part (Engine,
// AddComponent, SendMessage, FindObjectsOfType, Collider.radius, the Camera's size).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

    /// <summary>
    /// Copies a prefab with all its components and their field values into the scene.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.components.Clear();
        foreach (Component component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Add(copy);
        return copy;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.live.SelectMany(go => go.components).OfType<T>().ToArray();

    public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((GameObject)target);
}

public class GameObject : Object
{
    public string tag;
    internal readonly List<Component> components = new();

    /// <summary>
    /// Makes a prefab, outside the scene; Engine.Add puts it in.
    /// </summary>
    public GameObject(string name)
    {
        this.name = name;
        AddComponent(typeof(Transform));
    }

    public Transform transform => (Transform)components[0];

    public static GameObject Find(string name) => Engine.live.FirstOrDefault(go => go.name == name);

    public Component AddComponent(Type componentType)
    {
        var component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() => GetComponent<T>();

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>
    /// Calls the method of that name, private or public, on each script of the object.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            Engine.Send(behaviour, methodName, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public bool IsInvoking(string methodName) => Engine.invokes.Any(c => c.target == this && c.method == methodName);

    /// <summary>
    /// Calls the method after time seconds, then every repeatRate seconds if that is above 0.
    /// </summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Vector3 eulerAngles;
    public Quaternion rotation;

    public void Rotate(float xAngle, float yAngle, float zAngle)
    {
        eulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

/// <summary>
/// A sphere of radius world units around the object's position.
/// </summary>
public class Collider : Component
{
    public bool isTrigger;
    public float radius;
}

public class Material
{
    public Color color;
}

public class MeshRenderer : Component
{
    public Material sharedMaterial;
    bool ownMaterial;

    /// <summary>
    /// On first use, gives this renderer its own copy of the shared material.
    /// </summary>
    public Material material
    {
        get
        {
            if (!ownMaterial)
            {
                sharedMaterial = new Material { color = sharedMaterial.color };
                ownMaterial = true;
            }
            return sharedMaterial;
        }
    }
}

public class AudioSource : Component
{
    public float pitch = 1;
    public bool isPlaying;

    public void Play() => isPlaying = true;
}

/// <summary>
/// Sees orthographicSize world units from its position up and down, over pixelHeight pixels.
/// </summary>
public class Camera : Component
{
    public float orthographicSize;
    public int pixelWidth, pixelHeight;

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unit = 2 * orthographicSize / pixelHeight;
        Vector3 eye = transform.position;
        return new Vector3(eye.x + (position.x - pixelWidth / 2f) * unit, eye.y + (position.y - pixelHeight / 2f) * unit, eye.z + position.z);
    }
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color blue => new Color(0, 0, 1);
}

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);

    public static float Distance(Vector3 a, Vector3 b)
    {
        return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }
}

public record struct Quaternion(float x, float y, float z, float w)
{
    /// <summary>
    /// The rotation by angle degrees around axis; a zero axis gives no rotation.
    /// </summary>
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float length = Vector3.Distance(axis, Vector3.zero);
        if (length == 0)
        {
            return new Quaternion(0, 0, 0, 1);
        }
        float half = angle * MathF.PI / 360, scale = MathF.Sin(half) / length;
        return new Quaternion(axis.x * scale, axis.y * scale, axis.z * scale, MathF.Cos(half));
    }
}

public static class Input
{
    public static Vector3 mousePosition;
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeSinceLevelLoad { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// Both bounds inclusive.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive)
    {
        return minInclusive + (maxInclusive - minInclusive) * random.Next((1 << 24) + 1) / (float)(1 << 24);
    }

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

/// <summary>
/// Keeps ints in memory; a missing key reads 0.
/// </summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> values = new();

    public static int GetInt(string key) => values.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => values[key] = value;
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

/// <summary>
/// What Unity's player does between the scripts: the scenes by name, the objects in the loaded one
/// and the frame loop. The example registers the scenes and runs the frames.
/// </summary>
public static class Engine
{
    public const float Step = 0.02f;
    public static readonly Dictionary<string, Action> Scenes = new();
    internal static readonly List<GameObject> live = new(), kept = new(), doomed = new();
    internal static readonly List<Call> invokes = new();
    internal static string nextScene;
    static HashSet<(Collider, Collider)> touching = new();

    internal class Call
    {
        internal MonoBehaviour target;
        internal string method;
        internal float due, repeat;
    }

    public static string Scene { get; private set; }

    public static void Add(GameObject gameObject)
    {
        live.Add(gameObject);
        gameObject.SendMessage("Awake");
    }

    public static void Run(float seconds)
    {
        for (int frames = (int)MathF.Round(seconds / Step); frames > 0; frames--)
        {
            Frame();
        }
    }

    /// <summary>
    /// Start for new scripts, FixedUpdate, physics, due invokes, Update; then a scene load and
    /// the destroys.
    /// </summary>
    public static void Frame()
    {
        Time.deltaTime = Step;
        Time.time += Step;
        Time.timeSinceLevelLoad += Step;
        var behaviours = live.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        behaviours.ForEach(b => Send(b, "FixedUpdate"));
        Physics();
        foreach (Call call in invokes.Where(c => c.due <= Time.time + Step / 2).OrderBy(c => c.due).ToList())
        {
            if (call.repeat > 0)
            {
                call.due += call.repeat;
            }
            else
            {
                invokes.Remove(call);
            }
            Send(call.target, call.method);
        }
        behaviours.ForEach(b => Send(b, "Update"));
        if (nextScene != null)
        {
            live.Except(kept).ToList().ForEach(Remove);
            Scene = nextScene;
            nextScene = null;
            Time.timeSinceLevelLoad = 0;
            Scenes[Scene]();
        }
        doomed.ForEach(Remove);
        doomed.Clear();
    }

    internal static void Send(MonoBehaviour behaviour, string methodName, object value = null)
    {
        MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
    }

    static void Remove(GameObject gameObject)
    {
        live.Remove(gameObject);
        kept.Remove(gameObject);
        invokes.RemoveAll(c => c.target.gameObject == gameObject);
    }

    /// <summary>
    /// Moves each body by its velocity; two colliders that start to overlap, one of them a
    /// trigger, both get OnTriggerEnter with the other.
    /// </summary>
    static void Physics()
    {
        foreach (Rigidbody body in live.Select(go => go.GetComponent<Rigidbody>()).Where(b => b != null))
        {
            Vector3 p = body.transform.position, v = body.velocity;
            body.transform.position = new Vector3(p.x + v.x * Step, p.y + v.y * Step, p.z + v.z * Step);
        }
        var colliders = live.Select(go => go.GetComponent<Collider>()).Where(c => c != null).ToList();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                    && now.Add((a, b)) && !touching.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
        }
        touching = now;
    }
}
