// Stand-in for the Unity engine's player loop (UnityEngine): the frame the host steps, lifecycle
// messages, coroutines, deferred Destroy, Instantiate (with reference remapping), prefabs, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable SYSLIB0050 // FieldAttributes.NotSerialized: the fields Instantiate skips, as in Unity

namespace UnityEngine;

public static class EngineHost
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal static readonly List<Behaviour> live = new List<Behaviour>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
    internal static double gameTime, realTime;
    static bool inStep;
    static string pendingScene;

    /// <summary>SceneManager.LoadScene(name) calls it (after the frame when called inside Step).</summary>
    public static Action<string> OnLoadScene;
    /// <summary>Exceptions thrown by messages and coroutines: printed and kept (Unity logs and goes on).</summary>
    public static readonly List<Exception> Exceptions = new List<Exception>();
    /// <summary>Every live scene object, active or not (prefabs excluded).</summary>
    public static IEnumerable<GameObject> SceneObjects => all.Where(g => g.InScene).ToList();
    public static GameObject FindInScene(string name) => all.FirstOrDefault(g => g.name == name && g.InScene);

    /// <summary>Marks go and its children as an asset: no messages until Instantiate'd.</summary>
    public static GameObject MakePrefab(GameObject go)
    {
        go.asset = true;
        Refresh(go);
        return go;
    }
    public static void PressKey(KeyCode k) => Input.down.Add(k);
    public static void SetMouse(bool down, bool held, bool up, Vector3 position)
    {
        Input.mDown = down; Input.mHeld = held; Input.mUp = up; Input.mousePosition = position;
    }

    /// <summary>One frame: Start (once), Update, coroutines, LateUpdate, due Destroys; then input is cleared.</summary>
    public static void Step(float dt)
    {
        inStep = true;
        try
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            gameTime += Time.deltaTime;
            realTime += dt;
            Time.frameCount++;
            foreach (var b in live.ToArray())
                if (b.onEnabled && !b.started)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
                }
            // Only Start, Update and LateUpdate run in this stub, unlike Unity, which also calls
            // FixedUpdate, OnGUI and the physics and collision messages each frame.
            foreach (var b in live.ToArray()) if (b.onEnabled && b.started) Call(b, "Update");
            foreach (var c in coroutines.ToArray()) if (!c.done && Ready(c)) Advance(c);
            foreach (var b in live.ToArray()) if (b.onEnabled && b.started) Call(b, "LateUpdate");
            for (int guard = 0; guard < 100 && pendingDestroy.Any(p => p.at <= gameTime + 1e-5); guard++)
            {
                var due = pendingDestroy.Where(p => p.at <= gameTime + 1e-5).ToList();
                pendingDestroy.RemoveAll(due.Contains);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }
        finally { inStep = false; Input.Clear(); }
        if (pendingScene != null) { var s = pendingScene; pendingScene = null; OnLoadScene?.Invoke(s); }
    }

    /// <summary>Drops every object, coroutine and pending destroy (no messages); Time and input back to the start.</summary>
    public static void Reset()
    {
        foreach (var g in all) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
        all.Clear(); live.Clear(); coroutines.Clear(); pendingDestroy.Clear(); Exceptions.Clear();
        gameTime = realTime = 0; pendingScene = null;
        Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
        Input.Clear(); Input.mousePosition = Vector3.zero;
    }
    internal static void RequestScene(string name)
    {
        if (inStep) pendingScene = name; else OnLoadScene?.Invoke(name);
    }

    // ---- messages: instance methods of any visibility, base classes too, cached per type ----
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
    static MethodInfo FindMethod(Type type, string name, int argc)
    {
        if (methods.TryGetValue((type, name, argc), out var m)) return m;
        for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethod);
        return methods[(type, name, argc)] = m;
    }
    static object Call(Behaviour b, string name, params object[] args)
    {
        var m = FindMethod(b.GetType(), name, args.Length);
        try { return m?.Invoke(b, args); }
        catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Debug.LogException(e.InnerException); }
        return null;
    }
    /// <summary>SendMessage: a method taking the value, else one taking nothing.</summary>
    internal static bool CallMessage(MonoBehaviour mb, string name, object value)
    {
        var p = FindMethod(mb.GetType(), name, 1)?.GetParameters()[0].ParameterType;
        if (p != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value))) { Call(mb, name, value); return true; }
        if (FindMethod(mb.GetType(), name, 0) == null) return false;
        Call(mb, name);
        return true;
    }

    // ---- lifecycle ----
    /// <summary>Brings go's subtree in line: Awake once when first active in the scene, OnEnable/OnDisable
    /// as active-and-enabled changes; coroutines stop on deactivation.</summary>
    internal static void Refresh(GameObject go)
    {
        if (go.destroyed) return;
        foreach (var c in go.comps.ToArray()) RefreshComponent(c);
        foreach (var t in go.tr.children.ToArray()) Refresh(t.go);
    }
    internal static void RefreshComponent(Component c)
    {
        if (!(c is Behaviour b) || b.destroyed) return;
        bool active = b.go.InScene && b.go.activeInHierarchy;
        if (active && !b.awoken)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.destroyed) return;
            active = b.go.InScene && b.go.activeInHierarchy;
        }
        bool want = active && b._enabled;
        if (want && !b.onEnabled) { b.onEnabled = true; live.Add(b); Call(b, "OnEnable"); }
        else if (!want && b.onEnabled) { b.onEnabled = false; live.Remove(b); Call(b, "OnDisable"); }
        if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
    }

    // ---- coroutines: null = next frame, WaitForSeconds on scaled time, nested IEnumerator/Coroutine ----
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null) return null;
        if (!owner.go.InScene || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner };
        c.stack.Push(routine);
        coroutines.Add(c);
        Advance(c);
        return c;
    }
    static bool Ready(Coroutine c)
    {
        if (!c.owner || !c.owner.go.activeInHierarchy) { c.Stop(); return false; }
        return c.wait is Coroutine co ? co.done
            : c.lastFrame < Time.frameCount && (!(c.wait is WaitForSeconds) || gameTime + 1e-5 >= c.resumeAt);
    }
    /// <summary>Runs c until it yields something to wait for, or ends (then whoever waits on it goes on).</summary>
    static void Advance(Coroutine c)
    {
        c.lastFrame = Time.frameCount;
        while (!c.done && c.stack.Count > 0)
        {
            var top = c.stack.Peek();
            bool moved = false;
            try { moved = top.MoveNext(); }
            catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); c.stack.Clear(); }
            if (c.done || c.stack.Count == 0) break;
            if (!moved) { c.stack.Pop(); continue; }
            var y = c.wait = top.Current;
            if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
            if (y is Coroutine other)
            {
                if (other.done) continue;
                other.waiters.Add(c);
            }
            if (y is WaitForSeconds w) c.resumeAt = gameTime + w.seconds;
            return;
        }
        if (c.done) return;
        c.Stop();
        foreach (var w in c.waiters) if (!w.done && ReferenceEquals(w.wait, c)) Advance(w);
    }

    // ---- destroy ----
    internal static void QueueDestroy(Object obj, float t)
    {
        if (obj) pendingDestroy.Add((obj, gameTime + t));
    }
    /// <summary>OnDisable, then OnDestroy, for the whole subtree; then the objects count as null.</summary>
    internal static void DestroyNow(Object obj)
    {
        if (!obj) return;
        if (obj is Transform t) { Debug.LogError("Can't destroy the Transform of '" + t.name + "'"); return; }
        var go = obj as GameObject;
        var gos = go == null ? new List<GameObject>() : go.GetComponentsInChildren<Transform>(true).Select(x => x.go).ToList();
        var comps = go == null ? new List<Component> { obj as Component } : gos.SelectMany(g => g.comps).ToList();
        foreach (var b in comps.OfType<Behaviour>())
        {
            coroutines.Where(x => x.owner == b).ToList().ForEach(x => x.Stop());
            if (b.onEnabled) { b.onEnabled = false; live.Remove(b); Call(b, "OnDisable"); }
        }
        foreach (var b in comps.OfType<Behaviour>()) if (b.awoken) { b.awoken = false; Call(b, "OnDestroy"); }
        foreach (var c in comps.Where(c => c != null)) { c.destroyed = true; coroutines.RemoveAll(x => x.owner == c); }
        if (go == null) { (obj as Component)?.go.comps.Remove((Component)obj); obj.destroyed = true; return; }
        go.tr._parent?.children.Remove(go.tr);
        foreach (var g in gos) { g.destroyed = true; all.Remove(g); }
    }

    // ---- Instantiate ----
    internal static Object Clone(Object original, Transform parent, bool worldStays)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
        if (!(original is GameObject) && !(original is Component))
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, map, 0);
            copy._name = original.name + "(Clone)";
            return copy;
        }
        var src = original as GameObject ?? ((Component)original).go;
        var root = CloneTree(src, map);
        foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
        root._name = src.name + "(Clone)";
        var rt = root.tr;
        if (parent is null) { rt.lp = src.tr.position; rt.lr = src.tr.rotation; }
        if (!(parent is null))
        {
            rt._parent = parent; parent.children.Add(rt);
            if (worldStays) { rt.position = src.tr.position; rt.rotation = src.tr.rotation; }
        }
        Refresh(root);
        return map[original];
    }
    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var g = new GameObject(true) { _name = src.name, activeSelfField = src.activeSelfField, tag = src.tag, layer = src.layer };
        map[src] = g;
        all.Add(g);
        foreach (var c in src.comps)
        {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.go = g;
            g.comps.Add(n);
            map[c] = n;
            if (n is Transform t) g.tr = t;
        }
        foreach (var child in src.tr.children)
        {
            var cg = CloneTree(child.go, map);
            cg.tr._parent = g.tr;
            g.tr.children.Add(cg.tr);
        }
        return g;
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    /// <summary>The fields Unity would serialize: public or [SerializeField], of a serializable type
    /// (engine types: every field); never [NonSerialized] nor readonly ones.</summary>
    static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var fs)) return fs;
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly
                    || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))));
        return fieldCache[type] = list.ToArray();
    }
    /// <summary>
    /// Any value type, and arrays or lists of arrays or lists, pass this check, unlike Unity, which
    /// serializes only its own and [Serializable] structs and never nested arrays or lists.
    /// </summary>
    static bool Serializable(Type t) =>
        t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
        || (t.IsArray ? t.GetArrayRank() == 1 && Serializable(t.GetElementType())
        : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
        : t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
    }
    /// <summary>Objects of the cloned tree map to their copies, others stay shared; arrays, lists
    /// and [Serializable] classes are copied.</summary>
    static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
        var t = v?.GetType();
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        // A null array, list or [Serializable] class field stays null in the copy, unlike Unity,
        // whose serializer gives an empty array or list and a new default instance of the class.
        if (v == null || t.IsValueType || v is string) return v;
        if (v is Array a && t.GetArrayRank() == 1)
        {
            var n = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(t);
            foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth));
            return n;
        }
        if (depth < 10 && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
        {
            // The copy takes the value's runtime type, unlike Unity, which without
            // SerializeReference stores such a field as its declared type and drops a subclass's
            // extra fields.
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(n, null);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
        return v;
    }
}
