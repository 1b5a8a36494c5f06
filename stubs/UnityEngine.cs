// Stands in for Unity's UnityEngine: a plain form of the types the game's scripts use, in Unity's
// names, so that they build and run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Takes effect at once and sends no OnDisable or OnDestroy, while Unity finishes destroying
    /// after the current Update loop and sends both. A destroyed GameObject here stays in the
    /// loop's list, only flagged.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is Component component) component.gameObject.components.Remove(component);
        else ((GameObject)obj).destroyed = true;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool destroyed;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        PlayerLoop.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public bool CompareTag(string tag) => this.tag == tag;
    /// <summary>
    /// Only flips the flag, while Unity also sends OnEnable or OnDisable to the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// Awake and OnEnable wait for the next PlayerLoop.Update, while Unity runs them inside
    /// AddComponent on an active object. Fields set right after adding are therefore in place
    /// before they run.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() =>
        GetComponent<T>() is T found ? found : transform.parent == null ? default : transform.parent.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    private bool isEnabled = true;

    // Turning a script on or off tells it, once it has woken.
    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled == value) return;
            isEnabled = value;
            if (this is MonoBehaviour script && script.awoken && gameObject.activeInHierarchy)
                PlayerLoop.Send(script, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    /// <summary>
    /// Returns nothing, and the routine keeps running after its object is deactivated or destroyed.
    /// Unity returns a Coroutine and stops the routine with its object.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Advance(routine);
}

public class Transform : Component
{
    public Transform parent { get; private set; }
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Vector3 forward = new Vector3(0, 0, 1);
    public Vector3 up = new Vector3(0, 1, 0);

    // No rotation or scale is passed down: a child sits at its parent's position plus its own.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    /// <summary>
    /// Ignores the value and resets forward and up to the identity directions, while Unity applies
    /// the given rotation.
    /// </summary>
    public Quaternion localRotation { set => (forward, up) = (new Vector3(0, 0, 1), new Vector3(0, 1, 0)); }

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent = newParent;
        position = world;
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

    public static Vector3 zero => default;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public float this[int index]
    {
        get => index == 0 ? x : index == 1 ? y : z;
        set => (x, y, z) = (index == 0 ? value : x, index == 1 ? value : y, index == 2 ? value : z);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Mathf
{
    public static float Sin(float f) => MathF.Sin(f);
}

public static class Time
{
    public static int frameCount { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 s, while Unity's deltaTime is the real length of the last frame. Time here is
    /// frames times this step, not real time.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time => frameCount * deltaTime;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute
{
}

public class Camera : Behaviour
{
    public static Camera main => PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag("MainCamera"))?.GetComponent<Camera>();

    // A 1920x1080 screen, 60 degrees of vertical view, looking along +z.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float unitsPerPixel = position.z * MathF.Tan(MathF.PI / 6) / 540;
        return transform.position + new Vector3((position.x - 960) * unitsPerPixel, (position.y - 540) * unitsPerPixel, position.z);
    }
}

public class LineRenderer : Component
{
    public bool enabled = true;
    private readonly Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
    internal Vector3 min => transform.position - size / 2;
    internal Vector3 max => transform.position + size / 2;
}

public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeAll = 126 }

public enum ForceMode { Force = 0, Acceleration = 5 }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public RigidbodyConstraints constraints;

    public Vector3 position { get => transform.position; set => transform.position = value; }

    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
        velocity += (mode == ForceMode.Acceleration ? force : force / mass) * Time.deltaTime;

    // Pushes away from the point, the force falling to nothing at the radius.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Vector3 away = position - explosionPosition;
        float share = 1 - away.magnitude / explosionRadius;
        if (share > 0) AddForce(away.normalized * explosionForce * share);
    }
}

// Keeps what is set on it; the rope is not simulated.
public class SpringJoint : Component
{
    public bool autoConfigureConnectedAnchor = true, enableCollision;
    public Vector3 connectedAnchor;
    public float spring, damper, minDistance, maxDistance;
}

public struct RaycastHit
{
    public Vector3 point;
    public Collider collider;
}

public struct LayerMask
{
    // Filled by the host, as the project's Tags and Layers settings would be.
    public static readonly string[] names = new string[32];
    private int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    public static string LayerToName(int layer) => names[layer] ?? "";
}

public static class Physics
{
    // The nearest box on the mask that the ray enters within maxDistance; a box it starts in is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        Vector3 dir = direction.normalized;
        foreach (BoxCollider box in PlayerLoop.Boxes(layerMask))
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0)
                {
                    if (origin[i] < box.min[i] || origin[i] > box.max[i]) enter = float.PositiveInfinity;
                    continue;
                }
                float near = (box.min[i] - origin[i]) / dir[i], far = (box.max[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(near, far));
                exit = Math.Min(exit, Math.Max(near, far));
            }
            if (enter >= 0 && enter <= exit && enter <= maxDistance)
            {
                maxDistance = enter;
                hitInfo = new RaycastHit { point = origin + dir * enter, collider = box };
            }
        }
        return hitInfo.collider != null;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
        PlayerLoop.Boxes(layerMask).Any(box => Vector3.Distance(position, new Vector3(
            Math.Clamp(position.x, box.min.x, box.max.x),
            Math.Clamp(position.y, box.min.y, box.max.y),
            Math.Clamp(position.z, box.min.z, box.max.z))) <= radius);
}

public static class Input
{
    // What the host holds: key names as the input bindings give them, and mouse0, mouse1.
    public static readonly HashSet<string> held = new();
    public static Vector3 mousePosition;
    private static HashSet<string> last = new(), down = new(), up = new();

    public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
    public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);

    internal static void Clear()
    {
        held.Clear();
        last.Clear();
        mousePosition = Vector3.zero;
    }

    internal static void Read()
    {
        down = new(held.Except(last));
        up = new(last.Except(held));
        last = new(held);
    }
}
