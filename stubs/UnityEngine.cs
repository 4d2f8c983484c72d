//Stand-in For The Unity Engine: Only The Members The Game Calls, With Engine.Step As Its Frame
using System.Collections;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable CS0660, CS0661
public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static readonly Vector2 up = new(0, 1), down = new(0, -1), left = new(-1, 0), right = new(1, 0);
    public Vector2 normalized => this == new Vector2() ? this : this * (1 / MathF.Sqrt(x * x + y * y));
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    /// <summary>
    /// Exact Comparison Here, While Unity Treats Vectors Within A Tiny Distance As Equal.
    /// </summary>
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new() { x = v.x, y = v.y };
    /// <summary>
    /// Prints Whole Numbers Plainly, Such As (0, 0), Where Unity Prints A Fixed Number Of Decimals.
    /// </summary>
    public override string ToString() => FormattableString.Invariant($"({x}, {y})");
}

public struct Vector3 { public float x, y, z; }
public struct Quaternion { public static Quaternion identity; }
public struct Color { public static Color green; }
public struct RaycastHit2D { public Collider2D collider; }
public enum KeyCode { A = 'a', D = 'd', S = 's', W = 'w' }

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public static class Input
{
    public static KeyCode held; //The Key The Host Holds This Frame
    public static bool GetKey(KeyCode key) => key == held;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Draws Nothing In This Stub, Unlike Unity, Which Draws A Line In The Scene View.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { }
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public class Object
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The Copy Keeps No Name, Tag Or Layer Here, Unlike Unity, Which Copies Them And Names It
        // After The Original With (Clone).
        GameObject copy = new();
        copy.transform.position = position;
        foreach (Component component in original.components) copy.Add((Component)component.MemberwiseClone());
        return copy;
    }
}

public class GameObject : Object
{
    public string name, tag;
    public int layer;
    public Transform transform = new();
    internal List<Component> components = new();

    public GameObject() => Engine.Scene.Add(this);

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.Scene.Find(g => g.name == name);
    /// <summary>
    /// An Undefined Tag Gives Null In This Stub, Unlike Unity, Which Throws.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Engine.Scene.Find(g => g.tag == tag);
}

public class Transform { public Vector3 position; }

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { }
public class Camera : Behaviour { }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class Animator : Behaviour
{
    public Dictionary<string, int> integers = new();
    public void SetInteger(string name, int value) => integers[name] = value;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public float size = 0.5f;

    //Boxes Overlap, Not Only Meet At An Edge
    internal bool Overlaps(Vector2 point, float reach) =>
        MathF.Abs(point.x - transform.position.x) < (size + reach) / 2 && MathF.Abs(point.y - transform.position.y) < (size + reach) / 2;
}

public static class Physics2D
{
    //The First Collider In The Mask Along The Ray, Triggers Too, In Steps Of 0.01
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        for (float travelled = 0; travelled <= distance; travelled += 0.01f)
            foreach (Collider2D collider in Engine.All<Collider2D>())
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && collider.Overlaps(origin + direction.normalized * travelled, 0))
                    return new() { collider = collider };
        return new();
    }
}

//The Engine's Frame: Start Once, Update, Coroutines, Then Trigger Messages
public static class Engine
{
    public static List<GameObject> Scene = new();
    private static List<(IEnumerator routine, float wait)> routines = new();
    private static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Clear()
    {
        Scene.Clear();
        routines.Clear();
        touching.Clear();
    }

    internal static List<T> All<T>() => Scene.SelectMany(g => g.components).OfType<T>().ToList();

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
    }

    public static void Step(float seconds)
    {
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>()) Call(behaviour, "Update");

        var waiting = routines;
        routines = new();
        foreach ((IEnumerator routine, float wait) in waiting)
            if (wait > seconds) routines.Add((routine, wait - seconds));
            else Run(routine);

        List<Collider2D> colliders = All<Collider2D>();
        // Triggers Fire Here Without Any Rigidbody2D, Which Unity Needs On One Of The Two Objects.
        HashSet<(Collider2D, Collider2D)> now = new(from a in colliders from b in colliders
            where a != b && (a.isTrigger || b.isTrigger) && a.Overlaps(b.transform.position, b.size) select (a, b));
        Send(now.Except(touching).ToList(), "OnTriggerEnter2D");
        Send(touching.Except(now).ToList(), "OnTriggerExit2D");
        touching = now;
    }

    private static void Send(List<(Collider2D, Collider2D)> pairs, string message)
    {
        foreach ((Collider2D a, Collider2D b) in pairs)
            foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(behaviour, message, b);
    }

    //Private Methods Are Called By Name, As Unity Does
    private static void Call(object behaviour, string method, params object[] arguments) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
}
