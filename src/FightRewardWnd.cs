/*
 * Reward screen showing the gold earned. Close clicks are ignored until DelayClose runs, which
 * Awake schedules with Invoke three seconds later; Invoke uses scaled time, so a timeScale of 0
 * delays it.
 */
using UnityEngine;

public class FightRewardWnd : BaseWindow
{
    public override void OnClickClose(GameObject sender)
    {
        if (mCanClose)
        {
            Window<FightRewardWnd>.Close();
        }
    }

    public void BindGold(int gold)
    {
        mLabelGold.text = gold.ToString();
    }
    
    void Awake()
    {
        mLabelGold = transform.GetComponent<UILabel>("LabelGold");

        Invoke("DelayClose", 3f);
    }
    
    void DelayClose()
    {
        mCanClose = true;
    }
    
    private UILabel mLabelGold;

    private bool mCanClose = false;
}
