// Stand-in for NGUI's NGUITools: adding children (from prefabs), destroying and finding objects.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A fresh copy of prefab (named "&lt;prefab&gt;(Clone)") under parent, at local position zero and scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null);
        if (parent != null)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        return go;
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

    /// <summary>Whether the object's collider is enabled; null when it has none.</summary>
    internal static bool? ColliderEnabled(GameObject go)
    {
        Collider2D c2d = go.GetComponent<Collider2D>();
        return c2d != null ? c2d.enabled : (bool?)null;
    }

    /// <summary>Switches the object's collider; false when it has none.</summary>
    internal static bool SetColliderEnabled(GameObject go, bool value)
    {
        Collider2D c2d = go.GetComponent<Collider2D>();
        if (c2d != null)
        {
            c2d.enabled = value;
        }
        return c2d != null;
    }
}
