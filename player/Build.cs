/*
 * Builds game objects, components and ScriptableObject assets in code, and each helper returns
 * what it made so calls can nest. Obj and UI make an object and parent it without keeping its
 * world pose. Add and Asset attach or create a thing, run an optional setter on it, then return
 * it. Every asset made by Asset is also added to Host.assets. The UI helpers stack on UI and Add,
 * so a Label is a RectTransform object carrying a TextMeshProUGUI with its text set.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Makes objects the way the scene and prefab files would hold them.</summary>
public static class Build
{
    /// <summary>
    /// Fixed layer indices. SpecialObject and Slider put their objects on DotLayer.
    /// </summary>
    public const int LimbLayer = 8;
    public const int DotLayer = 9;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false, the localPosition set below is relative to the
            // parent. With no parent it is a world position.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        // The setter runs on the new component before it is returned, so callers can fill its
        // fields inside the Add call and wire events to it afterwards.
        set?.Invoke(c);
        return c;
    }

    public static T Asset<T>(string name, Action<T> set = null) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        set?.Invoke(asset);
        // Every asset made here is recorded in Host.assets.
        Host.assets.Add(asset);
        return asset;
    }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        // Passing typeof(RectTransform) makes the object a UI object from creation rather than
        // swapping its Transform later.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        // Pages are created with active false and are only shown later by event listeners.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// This only makes a root RectTransform object named Canvas. No Canvas component is added here.
    /// </summary>
    public static Transform Canvas() => UI("Canvas", null).transform;

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "") =>
        Add<TextMeshProUGUI>(UI(name, parent), t => t.text = text);

    public static Text OldLabel(string name, Transform parent, string text = "") =>
        Add<Text>(UI(name, parent), t => t.text = text);

    public static Image Image(string name, Transform parent) => Add<Image>(UI(name, parent));

    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = Add<Button>(UI(name, parent));
        // Listeners are added in argument order and fire in that order. With no actions, the
        // button gets no listeners.
        foreach (UnityAction a in onClick)
        {
            b.onClick.AddListener(a);
        }
        return b;
    }

    /// <summary>Runs an object's OnValidate, as the editor does when its values are set.</summary>
    public static void Validate(object target) =>
        target.GetType().GetMethod("OnValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(target, null);

    /// <summary>A silent clip of the given length where the sound would be.</summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, Mathf.RoundToInt(seconds * 44100), 1, 44100, false);

    /// <summary>A blank sprite where the art would be.</summary>
    public static Sprite Blank(string name)
    {
        // Sprite.Create defaults to 100 pixels per unit, so this 4-pixel square spans 0.04 world
        // units.
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
