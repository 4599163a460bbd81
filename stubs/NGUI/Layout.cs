// Replacement for NGUI's layout parts (UIGrid, UICenterOnChild, UICenterOnClick, SpringPanel): a grid that
// lists and lines up its children, centring that just records the centred child (a click on a child
// centres it), a spring that moves at once.
// Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells, in sibling order (inactive ones left out when hideInactive).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 = one line.</summary>
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    /// <summary>The children in sibling order; the inactive ones only when hideInactive is off.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
                list.Add(child);
        }
        return list;
    }

    /// <summary>Puts each listed child at its cell's local position (z kept).</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(along * cellWidth, -across * cellHeight, z)
                : new Vector3(across * cellWidth, -along * cellHeight, z);
        }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
            Reposition();
    }
}

/// <summary>Keeps which child is centred and tells onCenter when it changes.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    private GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        if (target == null)
            return;
        mCenteredObject = target.gameObject;
        if (onCenter != null)
            onCenter(mCenteredObject);
    }

    /// <summary>Centres again on the centred child, or on the first active child.</summary>
    public void Recenter()
    {
        if (mCenteredObject != null && mCenteredObject.activeInHierarchy)
        {
            CenterOn(mCenteredObject.transform);
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                CenterOn(child);
                return;
            }
        }
    }
}

/// <summary>On a click, centres the nearest UICenterOnChild above on this object.</summary>
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(transform.parent);
        if (center != null)
            center.CenterOn(transform);
    }
}

/// <summary>Moves a panel to a local position; here it gets there at once.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        return sp;
    }
}
