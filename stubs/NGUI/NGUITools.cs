// Stand-in for NGUI's NGUITools: adding children (from prefabs), destroying, activating and finding objects.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child of parent (local position zero, scale one, parent's layer).</summary>
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    /// <summary>A fresh copy of prefab (named "&lt;prefab&gt;(Clone)"), built under parent before its Awake (local position zero, scale one, parent's layer).</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab)) as GameObject;
        Attach(parent, go);
        return go;
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Destroys at the end of the frame; a GameObject (or its Transform) is taken off its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj is Transform tr)
        {
            obj = tr.gameObject;
        }
        if (obj is GameObject go)
        {
            go.transform.SetParent(null, false);
        }
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            Object.DestroyImmediate(obj);
        }
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>The component on go or on its nearest parent that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>The topmost object above go (go itself when it has no parent).</summary>
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    /// <summary>Whether the object's collider (3D or 2D) is enabled; null when it has none.</summary>
    internal static bool? ColliderEnabled(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        if (c != null)
        {
            return c.enabled;
        }
        Collider2D c2d = go.GetComponent<Collider2D>();
        return c2d != null ? c2d.enabled : (bool?)null;
    }

    /// <summary>Switches the object's collider; false when it has none.</summary>
    internal static bool SetColliderEnabled(GameObject go, bool value)
    {
        Collider c = go.GetComponent<Collider>();
        Collider2D c2d = go.GetComponent<Collider2D>();
        if (c != null)
        {
            c.enabled = value;
        }
        else if (c2d != null)
        {
            c2d.enabled = value;
        }
        return c != null || c2d != null;
    }
}
