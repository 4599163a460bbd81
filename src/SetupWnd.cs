/*
 * Settings window. The mute and save toggles start from PlayerPrefs ints, where 1 means on, and
 * clicks pass the new value as 1 or 0 to GameLevel.Instance. The language button hides this window
 * and opens LanguageWnd with HandleReopen.
 */
using UnityEngine;

public class SetupWnd : BaseWindow
{
    private UIToggle mToggleMute;
    private UIToggle mToggleSave;

    public override void OnClickClose(GameObject sender)
    {
        Window<SetupWnd>.Close();
    }

    private void Awake()
    {
        mToggleMute = transform.GetComponent<UIToggle>("ToggleMute");
        mToggleSave = transform.GetComponent<UIToggle>("ToggleSave");

        mToggleMute.value = PlayerPrefs.GetInt("Mute") == 1;
        mToggleSave.value = PlayerPrefs.GetInt("Save") == 1;
    }

    //==========================================================================
    // OnClick
    //==========================================================================

    private void OnClickToggleMute(GameObject sender)
    {
        // Without a live GameLevel the click changes only the toggle, so it can differ from the
        // stored setting.
        if(GameLevel.Instance == null)
        {
            return;
        }

        GameLevel.Instance.SetMute(mToggleMute.value ? 1 : 0);
    }

    private void OnClickToggleSave(GameObject sender)
    {
        if(GameLevel.Instance == null)
        {
            return;
        }

        GameLevel.Instance.SetSave(mToggleSave.value ? 1 : 0);
    }

    private void OnClickButtonLanguage(GameObject sender)
    {
        Window<SetupWnd>.Hide();
        Window<LanguageWnd>.Open(HandleReopen);
    }
}
