// The example host's commands, callable in-process (tests drive it through Build and Run):
//   frames N | key <KeyCode> | click <object> [method] [arg] | send <object> <method> [arg]
//   touch <object> [other] | mouse down|hold|up <y> | show
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExampleHost;

public static class Host
{
    public const float FrameTime = 1 / 30f;

    /// <summary>Unloads the scene there is (with its messages), resets the engine and builds the scene anew.</summary>
    public static GameObject Build()
    {
        SceneBuilder.Unload();
        EngineHost.Reset();
        return SceneBuilder.Build();
    }

    /// <summary>Runs N frames (game code exceptions are printed by the engine, which goes on).</summary>
    public static string Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Step(FrameTime);
        return "";
    }

    /// <summary>Runs one command line; returns what it prints (empty for most commands).</summary>
    public static string Run(string line)
    {
        string[] a = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return "";
        try
        {
            switch (a[0])
            {
                case "frames": return Frames(a.Length > 1 ? int.Parse(a[1]) : 1);
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    return Frames(1);
                case "click": return Click(Find(a[1], activeOnly: true), a.Length > 2 ? a[2] : null, Rest(a, 3));
                case "send":
                    string arg = Rest(a, 3);
                    if (arg == null) Find(a[1]).SendMessage(a[2]);
                    else Find(a[1]).SendMessage(a[2], arg);
                    return "";
                case "touch":
                    GameObject other = a.Length > 2 ? Find(a[2]) : PlayerController.Instance.gameObject;
                    Find(a[1]).SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
                    return "";
                case "mouse":
                    bool down = a[1] == "down", up = a[1] == "up";
                    if (!down && !up && a[1] != "hold") throw new ArgumentException("mouse down|hold|up <y>");
                    float y = float.Parse(a[2], CultureInfo.InvariantCulture);
                    EngineHost.SetMouse(down, !up, up, new Vector3(0, y, 0));
                    return Frames(1);
                case "show": return Show();
                default: return "error: unknown command: " + line.Trim();
            }
        }
        catch (Exception e)
        {
            return "error: " + a[0] + ": " + Inner(e);
        }
    }

    /// <summary>The active windows, dialogs and tips, then every active Text as "name: text"
    /// (and every active Slider and filled Image as "name: value").</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        UIMgr ui = UIMgr.Instance;
        if (ui == null) sb.AppendLine("(loading)");
        else foreach (var (kind, list) in new[] { ("window", ui.windows), ("dialog", ui.dlgs), ("tip", ui.tips) })
                foreach (GameObject w in list) if (w && w.activeInHierarchy) sb.AppendLine(kind + ": " + w.name);
        foreach (GameObject go in EngineHost.SceneObjects.ToList())
        {
            if (!go || !go.activeInHierarchy) continue;
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.AppendLine(go.name + ": " + text.text);
            if (go.GetComponent<Slider>() is Slider slider) sb.AppendLine(go.name + ": " + F(slider.value));
            if (go.GetComponent<Image>() is Image image && SceneBuilder.FilledImages.Contains(image)) sb.AppendLine(go.name + ": " + F(image.fillAmount));
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>The live scene object of that name, active ones first; with activeOnly (a click: a
    /// player presses only what is shown) an active one or none.</summary>
    public static GameObject Find(string name, bool activeOnly = false)
    {
        GameObject go = EngineHost.SceneObjects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy)
            ?? (activeOnly ? null : EngineHost.FindInScene(name));
        if (go == null) throw new ArgumentException((activeOnly ? "no active object named " : "no object named ") + name);
        return go;
    }

    /// <summary>A button press: the named public method (the argument parsed to its parameter type) on the
    /// first component having it; with no method, the object's click handler or else its Button.</summary>
    public static string Click(GameObject go, string method, string arg)
    {
        Component[] cs = go.GetComponents<Component>();
        if (method == null)
        {
            if (cs.OfType<IPointerClickHandler>().FirstOrDefault() is IPointerClickHandler h) h.OnPointerClick(new PointerEventData(null));
            else if (cs.OfType<Button>().FirstOrDefault() is Button b) b.onClick.Invoke();
            else throw new ArgumentException(go.name + " has no click handler");
            return "";
        }
        int given = arg == null ? 0 : 1;
        foreach (Component c in cs)
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != method || ps.Length < given || ps.Skip(given).Any(p => !p.IsOptional)) continue;
                object result = m.Invoke(c, ps.Select((p, i) => i < given ? Parse(arg, p.ParameterType) : p.DefaultValue).ToArray());
                return m.ReturnType == typeof(void) ? "" : "=> " + result;
            }
        throw new ArgumentException(go.name + " has no public method " + method + (given > 0 ? "(arg)" : "()"));
    }

    static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(bool)) return s == "1" || bool.Parse(s == "0" ? "false" : s);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

    static string Rest(string[] a, int from) => a.Length > from ? string.Join(" ", a.Skip(from)) : null;

    static string Inner(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        string at = e is ArgumentException ? null : e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        return e.GetType().Name + ": " + e.Message + (at != null ? " " + at : "");
    }
}
