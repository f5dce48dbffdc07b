using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scene objects and prefabs in code, as the editor would.
/// </summary>
public static class Build
{
    /// <summary>A scene root or prefab root: inactive until the load (or MakeAsset) turns it on.</summary>
    public static GameObject Root(string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A child at a local position (parented first, so no message runs before the load).</summary>
    public static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>Fills a private [SerializeField] field, as the Inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        Host.Set(target, field, value);
    }

    /// <summary>A solid box on a layer, with its own sprite.</summary>
    public static BoxCollider2D Box(GameObject go, float w, float h, string layer = null, bool trigger = false)
    {
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static CircleCollider2D Circle(GameObject go, float r, bool trigger)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = r;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>Registers a finished prefab under a Resources path and returns it.</summary>
    public static GameObject Resource(string path, GameObject prefab)
    {
        Host.MakeAsset(prefab);
        Host.RegisterResource(path, prefab);
        return prefab;
    }
}
