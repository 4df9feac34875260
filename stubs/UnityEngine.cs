// Stand-in for the Unity engine (UnityEngine), not the engine: the members that the project calls.
// It runs the scene's objects as the engine does (serialized fields set before Awake, every Awake
// before any Start, destroyed objects equal to null); the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public static class EngineHost
{
    internal static readonly List<GameObject> Objects = new();
    internal static readonly List<(MonoBehaviour Owner, IEnumerator Routine)> Coroutines = new();
    internal static bool IsLoading;

    public static void BeginScene() => IsLoading = true;

    public static void EndScene()
    {
        IsLoading = false;
        Array.ForEach(Components(), component => component.Wake());
    }

    internal static Component[] Components() => Objects.SelectMany(o => o.m_Components).ToArray();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Component[] running = Components().Where(c => c.IsRunning).ToArray();
        foreach (Component component in running.Where(c => c.IsRunning && !c.m_Started))
        {
            component.m_Started = true;
            component.Send("Start");
        }
        Send(running, "Update");
        foreach (var coroutine in Coroutines.ToArray())
        {
            // Each coroutine advances one step per frame whatever it yields, whereas Unity honours
            // what is yielded, such as a nested enumerator, which runs to its end first.
            if (!coroutine.Owner.IsRunning || !coroutine.Routine.MoveNext())
            {
                Coroutines.Remove(coroutine);
            }
        }
        Send(running, "LateUpdate");
        Input.KeysDown.Clear();
    }

    private static void Send(Component[] components, string message)
    {
        foreach (Component component in components.Where(c => c.IsRunning))
        {
            component.Send(message);
        }
    }

    public static void PressKey(KeyCode key) => Input.KeysDown.Add(key);
    public static void PlugPad(string name) => Input.JoystickNames.Add(name);

    public static void Clear()
    {
        Objects.ToList().ForEach(Object.Destroy);
        Coroutines.Clear();
        Input.JoystickNames.Clear();
    }
}

public class Object
{
    public string name;
    internal bool m_Destroyed;

    public static bool operator ==(Object x, Object y)
    {
        bool xIsNull = ReferenceEquals(x, null) || x.m_Destroyed;
        bool yIsNull = ReferenceEquals(y, null) || y.m_Destroyed;
        return xIsNull || yIsNull ? xIsNull && yIsNull : ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) => !(x == y);

    /// <summary>
    /// Destruction happens at once here, and an argument that is not a GameObject (a component, for
    /// one) is ignored; Unity defers destruction to the end of the frame and removes a component
    /// passed to it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        GameObject gameObject = obj as GameObject;
        if (gameObject == null)
        {
            return;
        }
        GameObject[] tree = gameObject.Tree().ToArray();
        Component[] components = tree.SelectMany(o => o.m_Components).ToArray();
        Array.ForEach(components, c => c.Wake(false));
        Array.ForEach(components.Where(c => c.m_Awoken).ToArray(), c => c.Send("OnDestroy"));
        Array.ForEach(tree, o => o.m_Destroyed = true);
        Array.ForEach(components, c => c.m_Destroyed = true);
        EngineHost.Objects.RemoveAll(tree.Contains);
        gameObject.transform.SetParent(null);
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return EngineHost.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_Components).OfType<T>().ToArray();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        m_Components.Add(transform);
        EngineHost.Objects.Add(this);
        Array.ForEach(components, type => AddComponent(type));
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        m_Components.Add(component);
        if (!EngineHost.IsLoading)
        {
            component.Wake();
        }
        return component;
    }

    public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (activeSelf == value)
        {
            return;
        }
        activeSelf = value;
        if (!EngineHost.IsLoading)
        {
            Array.ForEach(Tree().SelectMany(o => o.m_Components).ToArray(), c => c.Wake(value));
        }
    }

    internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.m_Children.ToArray().SelectMany(child => child.gameObject.Tree()));
}

public class Component : Object
{
    internal bool m_Awoken;
    internal bool m_Started;
    private bool m_Enabled;

    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal bool IsRunning => !m_Destroyed && m_Awoken && gameObject.activeInHierarchy;

    internal void Wake(bool alive = true)
    {
        alive &= !m_Destroyed && gameObject.activeInHierarchy;
        if (alive && !m_Awoken)
        {
            m_Awoken = true;
            Send("Awake");
        }
        if (alive != m_Enabled)
        {
            m_Enabled = alive;
            Send(alive ? "OnEnable" : "OnDisable");
        }
    }

    internal void Send(string message)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            EngineHost.Coroutines.Add((this, routine));
        }
    }
}

public class Transform : Component
{
    internal readonly List<Transform> m_Children = new();

    public Vector3 localPosition;

    public Transform parent { get; private set; }

    /// <summary>
    /// World position is only the sum of the local positions up the parents; Unity's also applies
    /// each parent's rotation and scale.
    /// </summary>
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent)
    {
        Vector3 worldPosition = position;
        parent?.m_Children.Remove(this);
        parent = newParent;
        newParent?.m_Children.Add(this);
        position = worldPosition;
    }

    public Transform Find(string path)
    {
        Transform found = this;
        foreach (string childName in path.Split('/'))
        {
            found = found?.m_Children.FirstOrDefault(child => child.gameObject.name == childName);
        }
        return found;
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

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public override string ToString() => string.Format("({0}, {1}, {2})", x, y, z);
}

public struct Color
{
    public float r, g, b, a;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Resources
{
    public static T Load<T>(string path) where T : Object
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (!File.Exists(file))
        {
            return null;
        }
        T asset = (T)Activator.CreateInstance(typeof(T));
        asset.name = Path.GetFileName(path);
        JsonConvert.PopulateObject(File.ReadAllText(file), asset, new JsonSerializerSettings { ContractResolver = new SerializedFieldResolver() });
        return asset;
    }

    private class SerializedFieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(field => field.IsPublic || field.IsDefined(typeof(SerializeField), false)).ToList<MemberInfo>();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = property.Writable = true;
            return property;
        }
    }
}

public static class Application
{
    public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
}

public enum KeyCode { Space, JoystickButton1 }

public static class Input
{
    internal static readonly HashSet<KeyCode> KeysDown = new();
    internal static readonly List<string> JoystickNames = new();

    public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    public static string[] GetJoystickNames() => JoystickNames.ToArray();
}

public static class Screen
{
    public static int width { get; private set; } = 1920;
    public static int height { get; private set; } = 1080;

    /// <summary>
    /// The new size is visible at once here; in Unity the switch happens only when the current
    /// frame finishes.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen)
    {
        Screen.width = width;
        Screen.height = height;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    private static readonly System.Random s_Random = new();

    public static int Range(int minInclusive, int maxExclusive) => s_Random.Next(minInclusive, maxExclusive);
}

public class ScriptableObject : Object { }
public class AudioClip : Object { }
public class Material : Object { }

public class Texture : Object
{
    public int width, height;
}

public enum RenderTextureFormat { ARGB32 }
public enum RenderTextureReadWrite { Default }
public enum RenderTextureMemoryless { None }
public enum TextureWrapMode { Clamp }
public enum FilterMode { Bilinear }

public class RenderTexture : Texture
{
    /// <summary>
    /// A new texture reports IsCreated as true here, and depth, format and read-write arguments are
    /// ignored; Unity's constructor does not create the hardware texture, so IsCreated stays false
    /// until Create is called or the texture is first used.
    /// </summary>
    private bool m_Created = true;

    public int antiAliasing;
    public bool useMipMap, useDynamicScale;
    public TextureWrapMode wrapMode;
    public FilterMode filterMode;
    public RenderTextureMemoryless memorylessMode;

    public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
    {
        this.width = width;
        this.height = height;
    }

    public bool IsCreated() => m_Created;
    public void Release() => m_Created = false;
    public void DiscardContents() { }
}

public class Camera : Component
{
    public RenderTexture targetTexture;
    public float fieldOfView = 60;
}

public class Animator : Component
{
    private readonly Dictionary<string, bool> m_Bools = new();

    public void SetBool(string name, bool value) => m_Bools[name] = value;
    public bool GetBool(string name) => m_Bools.GetValueOrDefault(name);
}
