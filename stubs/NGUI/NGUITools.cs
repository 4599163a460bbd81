// Replacement for NGUI's NGUITools and NGUIMath helpers: adding, removing, showing and layering objects,
// and the bounds of a control's widgets. Written from the game's calls.
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    /// <summary>A clone of the prefab under the parent, at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate((Object)prefab);
        if (parent == null)
            return go;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>Destroys a GameObject (or a Transform's GameObject); it leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;
        GameObject go = obj is Transform t ? t.gameObject : (GameObject)obj;
        go.transform.parent = null;
        Object.Destroy(go);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }

    /// <summary>Sets the layer of the object and all its descendants.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
            return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>The first T on the object or one of its parents, or null.</summary>
    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
                return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>
    /// The box, in relativeTo's local space, around the active widgets of content and its descendants
    /// (each 100 x 100 around its position); zero (centre and size) when there is none.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        if (content != null)
        {
            foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(false))
            {
                if (!w.enabled)
                    continue;
                const float hw = 50f, hh = 50f;
                for (int corner = 0; corner < 4; corner++)
                {
                    Vector3 p = ToSpace(w.transform, new Vector3(corner % 2 == 0 ? -hw : hw, corner < 2 ? -hh : hh, 0f), relativeTo);
                    if (!any)
                    {
                        min = max = p;
                        any = true;
                    }
                    else
                    {
                        min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                        max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                    }
                }
            }
        }
        if (!any)
            return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }

    /// <summary>A point in t's local space taken up the parents to relativeTo's space (world space if not an ancestor).</summary>
    private static Vector3 ToSpace(Transform t, Vector3 p, Transform relativeTo)
    {
        for (; t != null && t != relativeTo; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
        }
        return p;
    }
}
