// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts, the example
// and the tests call, with Unity's lifecycle. Engine (at the end) is the host's side: the frame loop and the scene's objects.
using System.Buffers.Binary;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        float d = Distance(current, target);
        if (d <= maxDistanceDelta) return target;
        return new Vector2(current.x + (target.x - current.x) / d * maxDistanceDelta, current.y + (target.y - current.y) / d * maxDistanceDelta);
    }
    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x}, {y})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public static class Time { public static float time, deltaTime; }

public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

public enum RuntimePlatform { Android, WindowsEditor }

/// <summary>Keys that the host holds; a key is "down" in the first frame it is held.</summary>
public static class Input
{
    internal static readonly HashSet<KeyCode> Held = new(), Down = new();
    public static bool GetKey(KeyCode key) => Held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
    public static void Hold(KeyCode key) { if (Held.Add(key)) Down.Add(key); }
    public static void Release(KeyCode key) => Held.Remove(key);
}

public static class Application
{
    public static RuntimePlatform platform;
    /// <summary>What LoadLevel and OpenURL asked for, for the host.</summary>
    public static string LevelToLoad, URL;
    /// <summary>
    /// Only records the name, which Scenes.Run loads after the frame; Unity's LoadLevel loads the
    /// scene itself.
    /// </summary>
    public static void LoadLevel(string name) => LevelToLoad = name;
    /// <summary>
    /// Records and prints the address instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL(string url) { URL = url; Console.WriteLine("OpenURL " + url); }
    /// <summary>
    /// Sends OnApplicationQuit to every behaviour, inactive ones too, and the program goes on; a
    /// Unity player quits.
    /// </summary>
    public static void Quit() { foreach (var b in Engine.Find<MonoBehaviour>(true)) Engine.Call(b, "OnApplicationQuit"); }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live in memory only and are lost when the process ends; Unity keeps PlayerPrefs
    /// between runs.
    /// </summary>
    static readonly Dictionary<string, object> Values = new();
    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => Values[key] = value;
    public static void SetString(string key, string value) => Values[key] = value;
    public static void DeleteAll() => Values.Clear();
}

public static class AudioListener { public static bool pause; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public class Object
{
    public string name;
    /// <summary>
    /// Only a GameObject can be copied here, and a component fails the cast; Unity's Instantiate
    /// also copies a component together with its object.
    /// </summary>
    public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);
}

public class Sprite : Object { }
public class AudioClip : Object { }
public class TextAsset : Object { public string text; }
public class Texture2D : Object { public int width, height; }

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> Components = new();
    internal bool Active = true;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public bool activeSelf => Active;
    public bool activeInHierarchy => Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        // Switching an object off sends no OnDisable here, though Unity sends it.
        if (Active == value) return;
        Active = value;
        if (activeInHierarchy) Engine.Enable(this);
    }

    public T AddComponent<T>() where T : Component, new() => (T)Engine.Attach(this, new T());
    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => Components.OfType<T>().ToArray();
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Copy() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position, localScale = Vector3.one;
    internal List<Transform> Children = new();
    public Transform parent { get; private set; }
    public void SetParent(Transform p) { parent?.Children.Remove(this); parent = p; p?.Children.Add(this); }
    /// <summary>
    /// Only direct children match a name here; Unity's Find also takes a path such as a/b.
    /// </summary>
    public Transform Find(string n) => Children.FirstOrDefault(c => c.gameObject.name == n);
    public Transform FindChild(string n) => Find(n);
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool Started;
    /// <summary>Runs the routine to its end at once; a yielded IEnumerator runs nested, a yielded WWW is already done.</summary>
    public void StartCoroutine(System.Collections.IEnumerator routine)
    {
        while (routine.MoveNext())
            if (routine.Current is System.Collections.IEnumerator inner) StartCoroutine(inner);
    }
    public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
    public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.Item1 == this && i.Item2 == methodName);
    public static void print(object message) => Console.WriteLine(message);
}

/// <summary>A circle: it touches another when the distance between them is below the sum of their radii.</summary>
public class Collider2D : Behaviour { public float radius = 20; }

public class Animator : Behaviour
{
    public string State;
    public int Triggers;
    /// <summary>The trigger parameters of its controller; as in Unity, a trigger that names none of them is dropped.</summary>
    public readonly List<string> Parameters = new();
    public void Play(string stateName) => State = stateName;
    public void SetTrigger(string name) { if (gameObject.activeInHierarchy && Parameters.Contains(name)) Triggers++; }
}

/// <summary>Records what it plays; nothing sounds.</summary>
public class AudioSource : Behaviour
{
    public readonly List<AudioClip> Played = new();
    public bool isPlaying;
    /// <summary>
    /// isPlaying stays true until Stop; in Unity it turns false when a clip that does not loop
    /// ends.
    /// </summary>
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) => Played.Add(clip);
}

public class TextMesh : Component { public Color color = Color.white; }

public static class Resources
{
    /// <summary>Prefabs that the host registers with Engine.Prefab.</summary>
    internal static readonly Dictionary<string, GameObject> Prefabs = new();

    /// <summary>A registered prefab, or a text asset from the output's Resources folder.</summary>
    public static Object Load(string path)
    {
        if (Prefabs.TryGetValue(path, out var prefab)) return prefab;
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
        return file == null ? null : new TextAsset { text = File.ReadAllText(file), name = path };
    }

    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

/// <summary>An HTTP GET, done when the constructor returns.</summary>
public class WWW
{
    public string text, error;
    public byte[] bytes;

    public WWW(string url)
    {
        try
        {
            using var client = new HttpClient();
            var response = client.GetAsync(url).Result;
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            else text = Encoding.UTF8.GetString(bytes = response.Content.ReadAsByteArrayAsync().Result);
        }
        catch (Exception e) { error = e.GetBaseException().Message; }
    }

    /// <summary>Width and height come from the PNG header.</summary>
    public Texture2D texture => new Texture2D { width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)) };
}

/// <summary>The host's side of the engine: the scene's objects and the frame loop.</summary>
public static class Engine
{
    public static readonly List<GameObject> Objects = new();
    internal static readonly List<(MonoBehaviour, string, float)> Invokes = new();
    /// <summary>Running tweens; each steps by the frame's time and says when it is done.</summary>
    internal static readonly List<Func<float, bool>> Tweens = new();
    static readonly HashSet<(Collider2D, Collider2D)> Touching = new();

    public static T[] Find<T>(bool inactiveToo) => Objects.ToList().Where(o => inactiveToo || o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        foreach (var b in Find<MonoBehaviour>(false).Where(b => !b.Started && b.enabled)) { b.Started = true; Call(b, "Start"); }
        foreach (var b in Find<MonoBehaviour>(false)) if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
        foreach (var i in Invokes.Where(i => i.Item3 <= Time.time).ToList()) { Invokes.Remove(i); Call(i.Item1, i.Item2); }
        Tweens.RemoveAll(t => t(deltaTime));
        // Trigger messages come here, after Update, invokes and tweens, and need no rigidbody; in
        // Unity they come from the physics step before Update and need a Rigidbody2D.
        var colliders = Find<Collider2D>(false).Where(c => c.enabled).ToArray();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) Touching.Remove((a, b));
                else if (Touching.Add((a, b)))
                {
                    foreach (var m in a.gameObject.GetComponents<MonoBehaviour>()) Call(m, "OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.GetComponents<MonoBehaviour>()) Call(m, "OnTriggerEnter2D", a);
                }
            }
        Input.Down.Clear();
    }

    public static void Unload()
    {
        // Objects are dropped without OnDisable or OnDestroy, which Unity sends when it unloads a
        // scene.
        Objects.Clear();
        Invokes.Clear();
        Tweens.Clear();
        Touching.Clear();
        Input.Held.Clear();
    }

    /// <summary>Takes the object and its children out of the scene and lets Resources.Load find it by name.</summary>
    public static void Prefab(string name, GameObject prefab)
    {
        Objects.RemoveAll(o => o == prefab);
        foreach (var child in prefab.transform.Children) Prefab(null, child.gameObject);
        if (name != null) Resources.Prefabs[name] = prefab;
    }

    /// <summary>Calls a message such as Awake or Update by name, private ones too, as Unity does.</summary>
    public static void Call(Component c, string method, params object[] args)
    {
        var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { m?.Invoke(c, args); }
        catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
    }

    internal static Component Attach(GameObject g, Component c)
    {
        c.gameObject = g;
        g.Components.Add(c);
        // Awake runs here even when the object is inactive; Unity waits until the object is first
        // active.
        if (c is MonoBehaviour b) Wake(b);
        return c;
    }

    static void Wake(MonoBehaviour b)
    {
        Call(b, "Awake");
        if (b.gameObject.activeInHierarchy) Call(b, "OnEnable");
    }

    internal static void Enable(GameObject g)
    {
        foreach (var b in g.GetComponents<MonoBehaviour>()) if (b.enabled) Call(b, "OnEnable");
        foreach (var child in g.transform.Children) if (child.gameObject.Active) Enable(child.gameObject);
    }

    /// <summary>Copies the object with its children and components; fields that pointed inside the original point inside the copy.</summary>
    internal static GameObject Clone(GameObject original)
    {
        var map = new Dictionary<object, object>();
        var copy = Copy(original, map);
        foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is object v && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
        foreach (var b in map.Values.OfType<MonoBehaviour>().ToList()) Wake(b);
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<object, object> map)
    {
        var g = new GameObject(original.name) { tag = original.tag, Active = original.Active };
        map[original] = g;
        map[original.transform] = g.transform;
        g.transform.position = original.transform.position;
        g.transform.localScale = original.transform.localScale;
        foreach (var c in original.Components.Skip(1)) g.Components.Add((Component)(map[c] = c.Copy()));
        foreach (var child in original.transform.Children) Copy(child.gameObject, map).transform.SetParent(g.transform);
        return g;
    }
}
