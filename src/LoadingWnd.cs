/*
 * Sets the loading screen tip to the localized Dec text of a randomly chosen loading table entry.
 */
using System;
using UnityEngine;

public class LoadingWnd : BaseWindow
{
    private UILabel mLabelTip;

    void Awake()
    {
        mLabelTip   = transform.GetComponent<UILabel>("AnchorBottom/LabelTip");
        Loading[] loadArray = Singleton<LoadingManager>.Instance.GetAllItem();
        mLabelTip.text  = Localization.Get(loadArray[UnityEngine.Random.Range(0, loadArray.Length)].Dec);
    }
}
