// Stand-in for the Unity engine: the members the scripts call, the frame loop and the 2D physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class CreateAssetMenu : Attribute { public string fileName, menuName; }
public class RequireComponent(Type type) : Attribute { }
public enum KeyCode { A, D, P, R, W, Space, UpArrow, RightArrow, LeftArrow }
public struct Quaternion { public static Quaternion identity; }
public record struct Color(float r, float g, float b, float a = 1);

public static class Time { public static float deltaTime; }

public static class Input {
    internal static HashSet<string> Held = new(), HeldBefore = new();
    public static bool GetKey(object key) => Held.Contains(Name(key));
    public static bool GetKeyDown(object key) => GetKey(key) && !HeldBefore.Contains(Name(key));
    public static bool GetKeyUp(object key) => !GetKey(key) && HeldBefore.Contains(Name(key));
    internal static string Name(object key) => $"{key}".ToLower();
}

public record struct Vector2(float x, float y) {
    public static readonly Vector2 zero = new(), up = new(0, 1), down = new(0, -1), right = new(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    /// <summary>
    /// Moves linearly at (target − current) / smoothTime and ignores the velocity passed in, unlike
    /// Unity's spring-like SmoothDamp.
    /// </summary>
    public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 velocity, float smoothTime) {
        velocity = (target - current) * (1 / smoothTime);
        return current + velocity * Time.deltaTime;
    }
}

public record struct Vector3(float x, float y, float z) {
    public static readonly Vector3 forward = new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public record struct Bounds(Vector2 min, Vector2 size) {
    internal bool Overlaps(Bounds o) => min.x < o.min.x + o.size.x && o.min.x < min.x + size.x && min.y < o.min.y + o.size.y && o.min.y < min.y + size.y;
}

public struct LayerMask {
    private static readonly Dictionary<string, int> Layers = new() { ["Default"] = 0 };
    internal int Value;
    public static LayerMask GetMask(params string[] names) => new() { Value = names.Sum(name => 1 << NameToLayer(name)) };

    /// <summary>
    /// An unknown name gets the next free index in this stub, unlike Unity, which returns -1.
    /// </summary>
    public static int NameToLayer(string name) {
        Layers.TryAdd(name, Layers.Count);
        return Layers[name];
    }
}

public class Object {
    public string name;
    internal bool Destroyed;

    public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    private static bool Alive(Object o) => o?.Destroyed == false;

    /// <summary>
    /// Components are copied shallowly, so their references to other components still point at the
    /// original's, where Unity remaps them to the copy. The copy is also active whatever the
    /// original's state, where Unity keeps that state.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, scene = parent.gameObject.scene };
        copy.Components = original.Components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.Components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        copy.transform.parent = parent;
        return copy;
    }

    /// <summary>
    /// Takes effect at once here, unlike Unity, which destroys objects after the current frame's
    /// update loop.
    /// </summary>
    public static void Destroy(Object o) {
        o.Destroyed = true;
        if (o is GameObject gameObject) {
            gameObject.Components.ForEach(Destroy);
            Engine.Objects.Remove(gameObject);
        }
    }
}

public class GameObject : Object {
    public string tag, scene = SceneManagement.SceneManager.Loading;
    public int layer;
    public bool activeSelf = true;
    internal List<Component> Components = new();

    public GameObject(string name) {
        this.name = name;
        AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public Transform transform => (Transform)Components[0];
    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

    public T AddComponent<T>() where T : Component, new() {
        var component = new T { gameObject = this };
        Components.Add(component);
        return component;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component { public Vector3 position; public Transform parent; }

public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { internal int Stage; }
public class ScriptableObject : Object { }

public class Texture2D(int width, int height) : Object {
    public readonly int width = width, height = height;
    private readonly Color[,] Pixels = new Color[width, height];
    /// <summary>
    /// Out-of-range coordinates throw here, unlike Unity, which clamps or repeats them by wrap
    /// mode.
    /// </summary>
    public Color GetPixel(int x, int y) => Pixels[x, y];
    public void SetPixel(int x, int y, Color color) => Pixels[x, y] = color;
}

public class Material : Object {
    private readonly Dictionary<string, float> Floats = new();
    public void SetFloat(string name, float value) => Floats[name] = value;
    public float GetFloat(string name) => Floats[name];
}

public class Animator : Behaviour {
    private readonly Dictionary<string, bool> Bools = new();
    public void SetBool(string name, bool value) => Bools[name] = value;
    public bool GetBool(string name) => Bools.GetValueOrDefault(name);
}

public class AudioSource : Behaviour {
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Rigidbody2D : Component { public Vector2 velocity; }

public class Collider2D : Component {
    public bool isTrigger;
    /// <summary>
    /// Always a 1×1 box centred on the position in this stub; Unity sizes it from the collider's
    /// size and offset.
    /// </summary>
    public Bounds bounds => new((Vector2)transform.position - new Vector2(0.5f, 0.5f), new(1, 1));
}

public class BoxCollider2D : Collider2D { }

public static class Physics2D {
    public static Vector2 gravity = new(0, -9.81f);

    public static Collider2D OverlapArea(Vector2 a, Vector2 b, LayerMask mask) {
        var area = new Bounds(new(Math.Min(a.x, b.x), Math.Min(a.y, b.y)), new(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y)));
        return Engine.Active<Collider2D>().FirstOrDefault(c => (mask.Value >> c.gameObject.layer & 1) == 1 && c.bounds.Overlaps(area));
    }
}

public static class Engine {
    public static readonly List<GameObject> Objects = new();

    internal static List<T> Active<T>() => Objects.Where(o => o.activeSelf).SelectMany(o => o.Components).OfType<T>().ToList();

    public static void Clear() {
        Objects.ToList().ForEach(Object.Destroy);
        SceneManagement.SceneManager.Loaded.Clear();
    }

    public static void Frame(float deltaTime, params object[] held) {
        Time.deltaTime = deltaTime;
        Input.HeldBefore = Input.Held;
        Input.Held = held.Select(Input.Name).ToHashSet();
        for (var stage = 1; stage <= 2; stage++) {
            while (Active<MonoBehaviour>().FirstOrDefault(s => s.Stage < stage) is { } script) {
                // Start is sent to disabled scripts too in this stub, unlike Unity, which calls it
                // only once a script is enabled.
                Send(script, ++script.Stage == 1 ? "Awake" : "Start");
            }
        }
        foreach (var body in Active<Rigidbody2D>()) {
            var box = body.GetComponent<Collider2D>();
            var touched = Touching(box);
            body.velocity += Physics2D.gravity * deltaTime;
            Move(body, box, Vector2.right);
            Move(body, box, Vector2.up);
            foreach (var trigger in Touching(box).Except(touched).Where(c => c.isTrigger)) {
                trigger.gameObject.Components.ForEach(s => Send(s, "OnTriggerEnter2D", box));
            }
        }
        Active<MonoBehaviour>().FindAll(s => s.Stage == 2 && s.enabled).ForEach(s => Send(s, "Update"));
    }

    private static List<Collider2D> Touching(Collider2D box) => Active<Collider2D>().FindAll(c => c != box && c.bounds.Overlaps(box.bounds));

    private static void Move(Rigidbody2D body, Collider2D box, Vector2 axis) {
        var before = body.transform.position;
        body.transform.position += (Vector3)(axis * body.velocity * Time.deltaTime);
        if (Touching(box).Any(c => !c.isTrigger)) {
            body.transform.position = before;
            body.velocity -= axis * body.velocity;
        }
    }

    private static void Send(object script, string message, params object[] args) {
        for (var type = script.GetType(); type != null; type = type.BaseType) {
            if (type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) is { } method) {
                method.Invoke(script, args);
                return;
            }
        }
    }
}
