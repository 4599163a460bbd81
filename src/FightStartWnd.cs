/*
 * Fight start banner that shows its AnchorCenter child after 1.5 seconds, then closes itself two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class FightStartWnd : BaseWindow
{
    private Transform mAnchorCenter;
    void Awake()
    {
        mAnchorCenter = transform.Find("AnchorCenter");
        StartCoroutine("DelayTime");
    }
    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(1.5f);
        NGUITools.SetActive(mAnchorCenter.gameObject, true);

        yield return new WaitForSeconds(2.0f);
        Window<FightStartWnd>.Close();
    }
}
