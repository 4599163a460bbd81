// Replacement for NGUI's layout parts (UIGrid, UICenterOnChild, UICenterOnClick, SpringPanel): a grid that
// lists and lines up its children, centring that just records the centred child (a click on a child
// centres it), a spring that moves at once.
// Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in one row of 200-unit cells, in sibling order.</summary>
public class UIGrid : MonoBehaviour
{
    private const float CellWidth = 200f;

    /// <summary>The active children in sibling order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                list.Add(child);
        }
        return list;
    }

    /// <summary>Puts each listed child at its cell's local position (z kept).</summary>
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(i * CellWidth, 0f, list[i].localPosition.z);
    }

    void Start()
    {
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
    public static void Begin(GameObject go, Vector3 pos, float strength)
    {
        go.transform.localPosition = pos;
    }
}
