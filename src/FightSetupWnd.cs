/*
 * Fight settings window that pauses the game while it is shown and restores the earlier time scale
 * when it is destroyed. Its mute and save toggles start from the stored PlayerPrefs values, and
 * each change goes to the current GameLevel as 1 or 0.
 */
using UnityEngine;

public class FightSetupWnd : BaseWindow
{
    UIToggle mToggleMute;
    UIToggle mToggleSave;
    private float mSavedTimeScale;
    public override void OnClickClose(GameObject sender)
    {
        Window<FightSetupWnd>.Close();
    }

    void Awake()
    {
        
        mToggleMute = transform.GetComponent<UIToggle>("ToggleMute");
        mToggleSave = transform.GetComponent<UIToggle>("ToggleSave");

        // A missing key reads as 0, so the toggle starts off.
        mToggleMute.value = PlayerPrefs.GetInt("Mute") == 1;
        mToggleSave.value = PlayerPrefs.GetInt("Save") == 1;
    }
    void OnEnable()
    {
        mSavedTimeScale = Time.timeScale;
        //显示的时候暂停战斗
        Time.timeScale = 0;
    }

    void OnDestroy()
    {
        Time.timeScale = mSavedTimeScale;
    }

    void OnClickToggleMute(GameObject sender)
    {
        // With no level loaded, the toggle's new value is not passed on.
        if (GameLevel.Instance == null)
        {
            return;
        }
        GameLevel.Instance.SetMute(mToggleMute.value ? 1 : 0);
    }
    void OnClickToggleSave(GameObject sender)
    {
        if (GameLevel.Instance == null)
        {
            return;
        }
        GameLevel.Instance.SetSave(mToggleSave.value ? 1 : 0);
    }
}
