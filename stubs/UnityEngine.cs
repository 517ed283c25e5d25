// Plain stand-in for the Unity engine: what src/ and the start call; Host, its own, runs the
// scenes and frames. No renderer, sound device (a play prints "sound NAME") or editor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Num = System.Numerics;

namespace UnityEngine;

public static class Host
{
    public static string[] Scenes;
    public static Action<int> Build;
    public static List<GameObject> Objects = new();
    public static bool Quit;

    internal static Scene sActive;
    internal static int sLoad = -1;
    internal static double sTime;
    internal static List<(MonoBehaviour owner, string method, double due, float rate)> sInvokes = new();
    static HashSet<(MonoBehaviour, string)> sCalled = new();

    public static void Load(int index)
    {
        sLoad = -1;
        Objects = new();
        sInvokes.Clear();
        sCalled.Clear();
        sActive = new Scene(Scenes[index], index);
        Build(index);
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        sTime += deltaTime;
        List<MonoBehaviour> live = Live<MonoBehaviour>().ToList();
        // Unity calls Awake as soon as a component is made; here it waits for the next Frame and
        // runs just before Start.
        foreach (string step in new[] { "Awake", "Start" })
            foreach (MonoBehaviour b in live.Where(b => sCalled.Add((b, step))).ToList()) b.Call(step);
        live.ForEach(b => b.Call("Update"));
        foreach (var call in sInvokes.Where(i => i.due <= sTime + 1e-6).ToList())
        {
            sInvokes.Remove(call);
            if (call.rate > 0f) sInvokes.Add(call with { due = call.due + call.rate });
            call.owner.Call(call.method);
        }
        Objects.RemoveAll(o => o.Destroyed);
        Input.Button = -1;
        Input.Key = KeyCode.None;
        if (sLoad >= 0) Load(sLoad);
    }

    internal static IEnumerable<T> Live<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.mComponents.OfType<T>());
}

public class Object
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Copy(null, position, rotation);

    public static void Destroy(GameObject obj) { obj.mDestroyed = true; }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal List<Component> mComponents = new();
    internal bool mDestroyed;
    bool mActive = true;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.Objects.Add(this);
        foreach (Type type in components) AddComponent(type);
    }

    public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal bool Destroyed => mDestroyed || transform.parent?.gameObject.Destroyed == true;

    public void SetActive(bool value) { mActive = value; }

    public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();

    public Component AddComponent(Type componentType)
    {
        Component component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        mComponents.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>
    /// A tag that was never defined gives an empty array here, where Unity throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

    internal GameObject Copy(Transform parent, Vector3 localPosition, Quaternion localRotation)
    {
        GameObject copy = new(name) { tag = tag, layer = layer, mActive = mActive };
        copy.transform.parent = parent;
        copy.transform.mLocalPosition = localPosition;
        copy.transform.mLocalRotation = localRotation;
        copy.mComponents.AddRange(mComponents.Skip(1).Select(c => c.Clone(copy)));
        transform.mChildren.ForEach(c => c.gameObject.Copy(copy.transform, c.mLocalPosition, c.mLocalRotation));
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Clone(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    Transform mParent;
    internal List<Transform> mChildren = new();
    internal Vector3 mLocalPosition;
    internal Quaternion mLocalRotation = Quaternion.identity;

    // Unlike Unity's, the setter keeps the local position and rotation.
    public Transform parent
    {
        get => mParent;
        set
        {
            mParent?.mChildren.Remove(this);
            mParent = value;
            mParent?.mChildren.Add(this);
        }
    }

    public Vector3 position
    {
        get => mParent == null ? mLocalPosition : mParent.position + mParent.rotation * mLocalPosition;
        set => mLocalPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
    }

    public Quaternion rotation
    {
        get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
        set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
    }

    public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

    public void Rotate(float x, float y, float z) { mLocalRotation *= Quaternion.Euler(x, y, z); }
}

public class MonoBehaviour : Component
{
    public void Invoke(string method, float time) { InvokeRepeating(method, time, 0f); }

    public void InvokeRepeating(string method, float time, float rate) { Host.sInvokes.Add((this, method, Host.sTime + time, rate)); }

    public bool IsInvoking() => Host.sInvokes.Any(i => i.owner == this);

    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Camera : Component
{
    /// <summary>
    /// Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub ignores
    /// the tag and returns the first camera on any active object.
    /// </summary>
    public static Camera main => Host.Live<Camera>().FirstOrDefault();

    // Perspective, 60 degrees of vertical view on a 640 x 480 screen.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float perPixel = (float)Math.Tan(Math.PI / 6.0) / 240f;
        return new Ray(transform.position, (transform.rotation * new Vector3((pos.x - 320f) * perPixel, (pos.y - 240f) * perPixel, 1f)).normalized);
    }
}

public class Material
{
    public Color color = new(1f, 1f, 1f, 1f);
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new();
}

public class LineRenderer : Renderer
{
    public Vector3[] Points = { };

    public void SetVertexCount(int count) { Array.Resize(ref Points, count); }

    public void SetPositions(Vector3[] positions) { Array.Copy(positions, Points, Points.Length); }
}

public class TextMesh : Component
{
    public Color color = new(1f, 1f, 1f, 1f);
}

public class AudioClip(string name) : Object
{
    public string name = name;
}

public class AudioSource : Component
{
    public AudioClip clip;

    public void Play() { PlayOneShot(clip); }

    public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
}

public static class Time
{
    public static float deltaTime;
}

public enum KeyCode { None, Escape }

public static class Input
{
    public static int Button = -1;
    public static KeyCode Key;
    public static Vector3 mousePosition;

    public static bool GetMouseButtonDown(int button) => Button == button;

    public static bool GetKeyDown(KeyCode key) => Key == key;
}

public static class Application
{
    /// <summary>
    /// Unity's Quit shuts the player down; here it only sets Host.Quit, which Program.Main's loop
    /// checks before reading the next line.
    /// </summary>
    public static void Quit() { Host.Quit = true; }
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }

    /// <summary>
    /// These bodies are empty here, while Unity draws the lines in the editor's Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Vector3 point, Vector3 normal, Transform transform);

public abstract class Collider : Component
{
    // Distance along the unit direction to the entry, or -1; a ray from inside or on it misses.
    internal abstract float Cast(Vector3 origin, Vector3 direction, out Vector3 normal);
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;

    internal override float Cast(Vector3 origin, Vector3 direction, out Vector3 normal)
    {
        Vector3 rel = origin - transform.position;
        float b = Vector3.Dot(rel, direction), c = Vector3.Dot(rel, rel) - radius * radius;
        float t = -b - (float)Math.Sqrt(Math.Max(b * b - c, 0f));
        normal = (rel + direction * t).normalized;
        return b * b >= c && t > 1e-4f ? t : -1f;
    }
}

public class BoxCollider : Collider
{
    public Vector3 size = new(1f, 1f, 1f);

    internal override float Cast(Vector3 origin, Vector3 direction, out Vector3 normal)
    {
        Quaternion toLocal = Quaternion.Inverse(transform.rotation);
        Vector3 o = toLocal * (origin - transform.position), d = toLocal * direction;
        float[] p = { o.x, o.y, o.z }, v = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f }, n = new float[3];
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        int axis = 0;
        for (int i = 0; i < 3; i++)
        {
            float t1 = (-half[i] - p[i]) / v[i], t2 = (half[i] - p[i]) / v[i];
            if (Math.Min(t1, t2) > near) (near, axis) = (Math.Min(t1, t2), i);
            far = Math.Min(far, Math.Max(t1, t2));
        }
        n[axis] = -Math.Sign(v[axis]);
        normal = transform.rotation * new Vector3(n[0], n[1], n[2]);
        return near <= far && near > 1e-4f ? near : -1f;
    }
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = default;
        foreach (Collider c in Host.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            float t = c.Cast(origin, direction, out Vector3 normal);
            if (t >= 0f && t <= maxDistance)
            {
                maxDistance = t;
                hit = new RaycastHit(origin + direction * t, normal, c.transform);
            }
        }
        return hit.transform != null;
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 back => new(0f, 0f, -1f);
    public Vector3 normalized => this * (1f / (float)Math.Sqrt(Dot(this, this)));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 Reflect(Vector3 d, Vector3 n) => d - n * (2f * Dot(d, n));

    public override string ToString() => Mathf.Format(x, y, z);
}

public record struct Vector2(float x, float y);

public struct Quaternion
{
    internal Num.Quaternion q;

    public static Quaternion identity => new() { q = Num.Quaternion.Identity };

    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new() { q = Num.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg) };

    const float Deg = (float)(Math.PI / 180.0);

    public static Quaternion Inverse(Quaternion r) => new() { q = Num.Quaternion.Inverse(r.q) };

    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };

    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        Num.Vector3 t = Num.Vector3.Transform(new(v.x, v.y, v.z), r.q);
        return new(t.X, t.Y, t.Z);
    }
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color red => new(1f, 0f, 0f, 1f);
    public static Color green => new(0f, 1f, 0f, 1f);

    public static Color Lerp(Color p, Color q, float t)
    {
        t = Mathf.Clamp01(t);
        return new(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
    }

    public override string ToString() => "RGBA" + Mathf.Format(r, g, b, a);
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;

    public static float Clamp01(float value) => Math.Max(0f, Math.Min(1f, value));

    internal static string Format(params float[] values) =>
        "(" + string.Join(", ", values.Select(v => (Math.Round(v, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture))) + ")";
}

public static class Random
{
    static System.Random sRandom = new();

    public static float Range(float min, float max) => min + (float)sRandom.NextDouble() * (max - min);
}
