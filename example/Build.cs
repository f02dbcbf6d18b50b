using System;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers that build objects the way a scene or prefab would hold them: children, components
/// with their inspector values, UI controls wired to their targets, blank placeholder assets.
/// </summary>
public static partial class Game
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>Adds a component and sets its inspector values, given as name, value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] values) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < values.Length; i += 2) Host.Set(c, (string)values[i], values[i + 1]);
        return c;
    }

    public static TextMeshProUGUI Text(GameObject parent, string name, string text = "")
    {
        var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static TextMeshPro WorldText(GameObject parent, string name)
        => Obj(name, parent).AddComponent<TextMeshPro>();

    public static Image Image(GameObject parent, string name, bool active = true)
        => Obj(name, parent, active).AddComponent<Image>();

    /// <summary>A button labelled with its name.</summary>
    public static Button Button(GameObject parent, string name, UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Text(go, "Label", name);
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddPersistentListener(onClick);
        return b;
    }

    /// <summary>A control sits in a row of its own, as the settings panels hide whole rows.</summary>
    public static Slider Slider(GameObject parent, string name, UnityAction<float> onChange, float min = 0f, float max = 1f)
    {
        var s = Add<Slider>(Obj(name, Obj(name + "Row", parent)), "m_MinValue", min, "m_MaxValue", max);
        if (onChange != null) s.onValueChanged.AddPersistentListener(onChange);
        return s;
    }

    public static Toggle Toggle(GameObject parent, string name, UnityAction<bool> onChange)
    {
        var t = Obj(name, Obj(name + "Row", parent)).AddComponent<Toggle>();
        if (onChange != null) t.onValueChanged.AddPersistentListener(onChange);
        return t;
    }

    public static TMP_Dropdown Dropdown(GameObject parent, string name, UnityAction<int> onChange, params string[] options)
    {
        var d = Obj(name, Obj(name + "Row", parent)).AddComponent<TMP_Dropdown>();
        d.AddOptions(new System.Collections.Generic.List<string>(options));
        if (onChange != null) d.onValueChanged.AddPersistentListener(onChange);
        return d;
    }

    public static ParticleSystem Particles(GameObject parent, string name)
        => Obj(name, parent).AddComponent<ParticleSystem>();

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var b = go.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>A trigger the player walks into; on Ignore Raycast so the player's aim passes through it.</summary>
    public static GameObject Trigger(string name, GameObject parent, Vector3 at, Vector3 size)
    {
        GameObject go = Obj(name, parent, at);
        go.layer = 2;
        Box(go, size, true);
        return go;
    }

    /// <summary>A blank sound of the given length, named after what it stands for.</summary>
    public static AudioClip Clip(string name, float seconds = 1f)
        => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>Numbered blank sounds: name1, name2, ...</summary>
    public static AudioClip[] Clips(string name, int count, float seconds = 0.5f)
        => Enumerable.Range(1, count).Select(i => Clip(name + i, seconds)).ToArray();

    public static Sprite Sprite(string name) => UnityEngine.Sprite.Placeholder(name);

    /// <summary>A prefab: an object outside every scene, filled by the given builder.</summary>
    public static GameObject Prefab(string name, Action<GameObject> fill = null)
    {
        GameObject p = Host.NewPrefab(name);
        fill?.Invoke(p);
        return p;
    }
}
