// Stands in for Unity's player loop and physics: the host calls Update once a frame, 0.02 s a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine;

public static class PlayerLoop
{
    public static readonly List<GameObject> objects = new();
    private static readonly List<(IEnumerator routine, int frame, float until)> coroutines = new();
    private static readonly HashSet<(Collider, Collider)> inside = new();

    // Empties the scene, as before a level is built.
    public static void Clear()
    {
        objects.Clear();
        coroutines.Clear();
        inside.Clear();
        Input.Clear();
        InputAction.enabledActions.Clear();
        Time.frameCount = 0;
    }

    /// <summary>
    /// This stub runs FixedUpdate exactly once per frame, followed by its physics step and then
    /// Update. Unity may run FixedUpdate zero or several times a frame at its fixed step.
    /// </summary>
    public static void Update()
    {
        foreach (MonoBehaviour script in Active<MonoBehaviour>().Where(s => !s.awoken))
        {
            script.awoken = true;
            Send(script, "Awake");
            if (script.enabled) Send(script, "OnEnable");
        }
        foreach (MonoBehaviour script in Active<MonoBehaviour>().Where(s => s.enabled && !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        Input.Read();
        InputAction.Read();
        SendAll("FixedUpdate");
        Step();
        SendAll("Update");
        foreach (var c in coroutines.ToList().Where(c => c.frame < Time.frameCount && Time.time >= c.until))
        {
            coroutines.Remove(c);
            Advance(c.routine);
        }
        Time.frameCount++;
    }

    // Unity calls a script's messages by name, private ones too.
    internal static void Send(MonoBehaviour script, string message, params object[] args) =>
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

    internal static void Advance(IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((routine, Time.frameCount, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    internal static IEnumerable<BoxCollider> Boxes(int layerMask) => Active<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0);

    private static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    private static void SendAll(string message, GameObject only = null, params object[] args)
    {
        foreach (MonoBehaviour script in only?.components.OfType<MonoBehaviour>().ToList() ?? Active<MonoBehaviour>())
        {
            if (script.enabled && script.gameObject.activeInHierarchy)
                Send(script, message, args);
        }
    }

    // Bodies fall and move by their velocity on the axes left free, are pushed out of solid boxes
    // and tell the triggers they enter.
    private static void Step()
    {
        List<BoxCollider> boxes = Active<BoxCollider>();
        List<BoxCollider> solids = boxes.Where(b => !b.isTrigger && b.GetComponent<Rigidbody>() == null).ToList();
        foreach (Rigidbody body in Active<Rigidbody>())
        {
            Vector3 velocity = body.velocity + new Vector3(0, -9.81f * Time.deltaTime, 0);
            for (int axis = 0; axis < 3; axis++)
            {
                if (((int)body.constraints & 2 << axis) != 0) velocity[axis] = 0;
            }
            body.velocity = velocity;
            body.position += velocity * Time.deltaTime;
            BoxCollider own = body.GetComponent<BoxCollider>();
            if (own == null) continue;
            foreach (BoxCollider solid in solids) PushOut(body, own, solid);
        }
        foreach (BoxCollider box in boxes.Where(b => !b.isTrigger && b.GetComponent<Rigidbody>() != null))
        {
            foreach (BoxCollider trigger in boxes.Where(b => b.isTrigger))
            {
                if (Overlap(box, trigger, out _) == null) inside.Remove((box, trigger));
                else if (inside.Add((box, trigger))) SendAll("OnTriggerEnter", trigger.gameObject, box);
            }
        }
    }

    // The axis of least overlap, or null where the boxes do not overlap.
    private static int? Overlap(BoxCollider a, BoxCollider b, out float depth)
    {
        int? axis = null;
        depth = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float overlap = System.Math.Min(a.max[i], b.max[i]) - System.Math.Max(a.min[i], b.min[i]);
            if (overlap <= 0) return null;
            if (overlap < depth) (axis, depth) = (i, overlap);
        }
        return axis;
    }

    private static void PushOut(Rigidbody body, BoxCollider own, BoxCollider solid)
    {
        if (!(Overlap(own, solid, out float depth) is int axis)) return;
        float side = own.transform.position[axis] < solid.transform.position[axis] ? -1 : 1;
        Vector3 position = body.position, velocity = body.velocity;
        position[axis] += side * depth;
        if (velocity[axis] * side < 0) velocity[axis] = 0;
        body.position = position;
        body.velocity = velocity;
    }
}
