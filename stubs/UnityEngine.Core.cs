// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, ScriptableObject, yield instructions, attributes,
// Time, Input, KeyCode, Debug, Application, PlayerPrefs, AndroidJavaClass.
// The frame loop, lifecycle, coroutines, Destroy and Instantiate live in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Imitates the core UnityEngine classes on plain .NET so that game scripts run without the engine:
/// objects, components and transforms form a tree in memory, while frame timing, lifecycle calls,
/// coroutines, cloning and destruction go to EngineHost. Destroyed objects read as null through the
/// overloaded operators, and setters such as SetActive, enabled and SetParent call EngineHost so
/// that lifecycle messages follow the change. Input, time and PlayerPrefs are static state that the
/// host fills in or that is kept in memory and an optional file.
/// </summary>
public class Object
{
    [NonSerialized] internal bool destroyed;
    internal string _name = "";
    public virtual string name { get => _name; set => _name = value; }
    public override string ToString() => name + " (" + GetType().Name + ")";

    /// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

    public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, false);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)EngineHost.Clone(original, parent, worldPositionStays);
    /// <summary>At the end of the frame, or t seconds (scaled) later.</summary>
    public static void Destroy(Object obj, float t = 0f) => EngineHost.QueueDestroy(obj, t);
    /// <summary>Now, with OnDisable and OnDestroy.</summary>
    public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
    /// <summary>
    /// The body is empty, unlike Unity, which keeps the object alive when a new scene loads; here
    /// nothing is marked.
    /// </summary>
    public static void DontDestroyOnLoad(Object obj) { }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum Space { Self }

public sealed class GameObject : Object
{
    [NonSerialized] internal List<Component> comps = new List<Component>();
    [NonSerialized] internal Transform tr;
    internal bool activeSelfField = true, asset;
    public string tag = "Untagged";
    public int layer;

    internal GameObject(bool raw) { }
    public GameObject(string name, params Type[] components)
    {
        _name = name;
        comps.Add(tr = new Transform { go = this });
        EngineHost.all.Add(this);
        foreach (var t in components) AddComponent(t);
    }

    public GameObject gameObject => this;
    public Transform transform => tr;
    public bool activeSelf => activeSelfField;
    public bool activeInHierarchy => !destroyed && activeSelfField && (tr._parent is null || tr._parent.go.activeInHierarchy);
    /// <summary>False for prefabs (EngineHost.MakePrefab) and their children.</summary>
    internal bool InScene => !destroyed && !asset && (tr._parent is null || tr._parent.go.InScene);
    public void SetActive(bool value)
    {
        if (activeSelfField == value) return;
        activeSelfField = value;
        EngineHost.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    /// <summary>Awake and OnEnable run at once on an active scene object. RectTransform replaces the Transform.</summary>
    public Component AddComponent(Type t)
    {
        if (t == typeof(Transform)) return tr;
        if (t == typeof(RectTransform)) return tr as RectTransform ?? ToRect();
        var c = (Component)Activator.CreateInstance(t, true);
        c.go = this;
        comps.Add(c);
        EngineHost.RefreshComponent(c);
        return c;
    }
    RectTransform ToRect()
    {
        var rt = new RectTransform { go = this, lp = tr.lp, lr = tr.lr, ls = tr.ls, _parent = tr._parent, children = tr.children };
        if (!(tr._parent is null)) tr._parent.children[tr._parent.children.IndexOf(tr)] = rt;
        foreach (var c in rt.children) c._parent = rt;
        tr.destroyed = true;
        return (RectTransform)(comps[0] = tr = rt);
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, includeInactive, list);
        return list.ToArray();
    }
    static void Collect<T>(GameObject g, bool inactive, List<T> list)
    {
        if (!inactive && !g.activeInHierarchy) return;
        list.AddRange(g.comps.OfType<T>());
        foreach (var c in g.tr.children) Collect(c.go, inactive, list);
    }
    /// <summary>
    /// This walks every parent whatever its active state, unlike Unity, which by default skips
    /// components on inactive GameObjects.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        for (var t = tr; !(t is null); t = t._parent)
            foreach (var c in t.go.comps) if (c is T found) return found;
        return default;
    }

    /// <summary>Calls the method (any visibility; taking the value, or nothing) on every MonoBehaviour here.</summary>
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool found = false;
        foreach (var c in comps.ToArray())
            if (c is MonoBehaviour mb && !c.destroyed) found |= EngineHost.CallMessage(mb, methodName, value);
        if (!found && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
    }
}

public class Component : Object
{
    [NonSerialized] internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;
    public override string name { get => go?.name; set => go.name = value; }
    /// <summary>
    /// Read-only here, unlike Unity, where Component.tag can also be set.
    /// </summary>
    public string tag => go.tag;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    [NonSerialized] internal bool awoken, started, onEnabled;
    /// <summary>A change sends OnEnable/OnDisable while the object is active.</summary>
    public bool enabled
    {
        get => _enabled;
        set { if (_enabled == value) return; _enabled = value; if (go != null) EngineHost.RefreshComponent(this); }
    }
}

public class MonoBehaviour : Behaviour
{
    /// <summary>Runs the routine to its first yield now; null (and an error) on an inactive object.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) => routine?.Stop();
    public void StopAllCoroutines() => EngineHost.coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.Stop());
}

/// <summary>Config assets: never in the scene, no messages.</summary>
public class ScriptableObject : Object
{
    /// <summary>
    /// Only constructs the object, unlike Unity, which also calls Awake and OnEnable on a new
    /// ScriptableObject.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform _parent;
    [NonSerialized] internal List<Transform> children = new List<Transform>();
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;

    public Transform parent => _parent;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, _parent)) return;
        for (var t = p; !(t is null); t = t._parent)
            if (ReferenceEquals(t, this)) { Debug.LogError("SetParent would make a cycle: " + name); return; }
        Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
        _parent?.children.Remove(this);
        _parent = p;
        p?.children.Add(this);
        if (worldPositionStays) { position = wp; rotation = wr; ls = p is null ? ws : Div(ws, p.lossyScale); }
        EngineHost.Refresh(go);
    }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position
    {
        get => _parent is null ? lp : _parent.TransformPoint(lp);
        set => lp = _parent is null ? value : _parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => _parent is null ? lr : _parent.rotation * lr;
        set => lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    /// <summary>Scales multiply component-wise through the parents.</summary>
    public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;

    static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
    public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += TransformDirection(v);
    public void Rotate(Vector3 euler, Space relativeTo = Space.Self) => lr *= Quaternion.Euler(euler);
    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 point)
    {
        if ((point - position).sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(point - position);
    }
}

/// <summary>UI transform: anchoredPosition is the local x/y (anchors at the parent's centre).</summary>
public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
    public Vector2 anchoredPosition { get => lp; set { lp.x = value.x; lp.y = value.y; } }
}

public class YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal readonly List<Coroutine> waiters = new List<Coroutine>();
    internal object wait;
    internal double resumeAt;
    internal int lastFrame;
    internal bool done;
    internal void Stop() { done = true; EngineHost.coroutines.Remove(this); }
}
/// <summary>Scaled time, as in Unity.</summary>
public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float time => (float)EngineHost.gameTime;
    public static float realtimeSinceStartup => (float)EngineHost.realTime;
    public static int frameCount { get; internal set; }
    public static float timeScale { get; set; } = 1f;
}

public enum KeyCode
{
    Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
}

/// <summary>Set by the host for the next frame (EngineHost.PressKey / SetMouse).</summary>
public static class Input
{
    internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
    internal static bool mDown, mHeld, mUp;
    public static Vector3 mousePosition { get; internal set; }
    public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    /// <summary>
    /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
    /// reports the right and middle buttons.
    /// </summary>
    public static bool GetMouseButtonDown(int b) => b == 0 && mDown;
    public static bool GetMouseButton(int b) => b == 0 && mHeld;
    public static bool GetMouseButtonUp(int b) => b == 0 && mUp;
    internal static void Clear() { down.Clear(); mDown = mHeld = mUp = false; }
}

public static class Debug
{
    public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    public static void LogException(Exception e) => Console.WriteLine("[Exception] " + e);
    /// <summary>
    /// Prints the two points as text and ignores the colour, unlike Unity, which draws the line in
    /// the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default) => Console.WriteLine("[DrawLine] " + start + " -> " + end);
}

public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

public static class Application
{
    /// <summary>
    /// Settable and fixed at Android by default, unlike Unity, where this read-only property
    /// reports the platform the player actually runs on.
    /// </summary>
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
}

/// <summary>
/// Kept in the text file FilePath (null: memory only), a "key\ttype\tvalue" line each (type i
/// or s; backslash, tab and line breaks escaped). Loaded lazily, written on every change.
/// </summary>
public static class PlayerPrefs
{
    static string path;
    static Dictionary<string, string> data;
    public static string FilePath { get => path; set { path = value; data = null; } }

    static Dictionary<string, string> Data
    {
        get
        {
            if (data != null) return data;
            data = new Dictionary<string, string>();
            if (path != null && File.Exists(path))
                foreach (var p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    data[Esc(p[0], false)] = p[1] + Esc(p[2], false);
            return data;
        }
    }
    static string Esc(string s, bool on) => on
        ? s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")
        : System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "t" => "\t", "n" => "\n", "r" => "\r", var c => c });
    static void Set(string key, string type, string value) { Data[key] = type + value; Save(); }
    static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v[0] == type ? v.Substring(1) : null;

    public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, "s", value ?? "");
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static void Save()
    {
        if (path != null && data != null)
            File.WriteAllLines(path, data.Select(kv => Esc(kv.Key, true) + "\t" + kv.Value[0] + "\t" + Esc(kv.Value.Substring(1), true)));
    }
}

/// <summary>The phone's Java side: CallStatic prints the class, method and arguments.</summary>
public class AndroidJavaClass
{
    readonly string className;
    public AndroidJavaClass(string className) { this.className = className; }
    public void CallStatic(string methodName, params object[] args) =>
        Console.WriteLine("[AndroidJavaClass] " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
}
