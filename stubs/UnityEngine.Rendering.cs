// Stand-in for the Unity engine's renderer-side types (UnityEngine): Camera, Renderer, Material,
// RenderSettings, Mesh, TextMesh, ParticleSystem, Animator, AnimationClip, Sprite, Canvas, audio,
// Collider, Gizmos. They hold their values and draw nothing; playing audio prints what plays.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Unlike Unity, whose Camera.main is null when no enabled camera is tagged MainCamera, this stub
/// falls back to the first camera it finds, whatever its tag.
/// </summary>
public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
    public Rect rect = new Rect(0, 0, 1, 1);
    /// <summary>First enabled camera tagged MainCamera, else the first enabled one.</summary>
    public static Camera main
    {
        get
        {
            Camera first = null;
            foreach (var b in EngineHost.live)
                if (b is Camera c)
                {
                    if (c.tag == "MainCamera") return c;
                    first = first ?? c;
                }
            return first;
        }
    }
    /// <summary>Perspective projection on a 1080x1920 screen: (0..1, 0..1, depth).</summary>
    public Vector3 WorldToViewportPoint(Vector3 p)
    {
        // Unity projects with the real screen size and the camera's own projection; this stub
        // always assumes a 1080x1920 portrait screen, scaled only by rect.
        var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
        float h = l.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = 1080f * rect.width / (1920f * rect.height);
        if (Math.Abs(h) < 1e-6f) h = 1e-6f;
        return new Vector3(0.5f + l.x / (h * aspect) * 0.5f, 0.5f + l.y / h * 0.5f, l.z);
    }
}

public class Sprite : Object { }
public class Mesh : Object { }
public class MeshFilter : Component { public Mesh mesh; }

/// <summary>Named properties; "_Color" is color.</summary>
public class Material : Object
{
    Dictionary<string, Color> colors = new Dictionary<string, Color>();
    Dictionary<string, float> floats = new Dictionary<string, float>();
    HashSet<string> keywords = new HashSet<string>();
    public Vector2 mainTextureOffset;

    public Material(string name) { _name = name; }
    public Material(Material source)
    {
        _name = source.name; mainTextureOffset = source.mainTextureOffset;
        colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
        keywords = new HashSet<string>(source.keywords);
    }
    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    public Color GetColor(string prop) => colors.TryGetValue(prop, out var c) ? c : Color.white;
    public void SetColor(string prop, Color c) => colors[prop] = c;
    public float GetFloat(string prop) => floats.TryGetValue(prop, out var f) ? f : 0f;
    public void SetFloat(string prop, float f) => floats[prop] = f;
    public void EnableKeyword(string k) => keywords.Add(k);
    public bool IsKeywordEnabled(string k) => keywords.Contains(k);
}

public static class RenderSettings
{
    public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f);
}

/// <summary>material gives this renderer its own copy of the shared material on first use, as in Unity.</summary>
public class Renderer : Component
{
    Material shared;
    [NonSerialized] bool own;
    public Material sharedMaterial => shared;
    public Material material
    {
        get { if (!own && shared != null) shared = new Material(shared) { name = shared.name + " (Instance)" }; own = true; return shared; }
        set { shared = value; own = true; }
    }
}
public class MeshRenderer : Renderer { }
public class TrailRenderer : Renderer { }

public class TextMesh : Component
{
    public string text = "";
}

public class Canvas : Behaviour { public Camera worldCamera; }

public class ParticleSystem : Component
{
    public float time;
    /// <summary>Advances (or restarts at) t, as in Unity.</summary>
    public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true) => time = restart ? t : time + t;
}

public class AnimationClip : Object { public float length { get; set; } }
public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }

/// <summary>Play and CrossFade record the state in CurrentState; SetFloat keeps nothing (nothing reads it back).</summary>
public class Animator : Behaviour
{
    public RuntimeAnimatorController runtimeAnimatorController;
    public float speed = 1f;
    public string CurrentState { get; private set; }
    public float CurrentNormalizedTime { get; private set; }
    public bool IsInPlayback { get; private set; }
    public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { CurrentState = stateName; CurrentNormalizedTime = normalizedTime; }
    public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
    public void StartPlayback() => IsInPlayback = true;
    public void SetFloat(string name, float v) { }
}

public class AudioClip : Object { public float length { get; set; } }

/// <summary>Play prints "[Audio] play &lt;clip&gt;"; isPlaying lasts the clip's length (or on, looping).</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f, pitch = 1f;
    public bool loop;
    [NonSerialized] bool playing;
    [NonSerialized] double startedAt;
    public bool isPlaying => playing && (loop || EngineHost.realTime - startedAt < (clip ? clip.length : 0f));
    public void Play() => PlayDelayed(0f);
    public void PlayDelayed(float delay)
    {
        Console.WriteLine("[Audio] play " + (clip ? clip.name : "(none)") + (delay > 0 ? " in " + delay + "s" : ""));
        playing = true; startedAt = EngineHost.realTime + delay;
    }
    public void PlayOneShot(AudioClip c, float volumeScale = 1f) => Console.WriteLine("[Audio] play " + (c ? c.name : "(none)") + " (one shot)");
}

public class Collider : Component { public bool isTrigger; }
public class BoxCollider : Collider { }

public static class Gizmos
{
    public static Color color { get; set; }
    /// <summary>
    /// Draws nothing here; Unity draws a wireframe box in the Scene view while gizmos are shown.
    /// </summary>
    public static void DrawWireCube(Vector3 center, Vector3 size) { }
}
