/*
 * Language picker: Awake reads the saved language name from PlayerPrefs and checks the matching
 * toggle, and each toggle's click handler hands its language to MainScript.Instance.SetLanguage.
 * The window only reflects and forwards the choice; nothing here writes the preference.
 */
using System;
using UnityEngine;

public class LanguageWnd : BaseWindow
{
    /// <summary>
    /// One toggle per supported language, each looked up by a fixed path under the scroll view's
    /// grid.
    /// </summary>
    private UIToggle mToggleChineseSimplified;
    private UIToggle mToggleChineseTraditional;
    private UIToggle mToggleEnglish;
    private UIToggle mToggleJapanese;
    private UIToggle mToggleKorean;
    private UIToggle mToggleSpanish;

    public override void OnClickClose(GameObject sender)
    {
        Window<LanguageWnd>.Close();
    }

    private void Awake()
    {
        mToggleChineseSimplified = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleChineseSimplified");
        mToggleChineseTraditional = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleChineseTraditional");
        mToggleEnglish = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleEnglish");
        mToggleJapanese = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleJapanese");
        mToggleKorean = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleKorean");
        mToggleSpanish = transform.GetComponent<UIToggle>("Scroll View/ItemGrid/ToggleSpanish");

        // The stored string must be a SystemLanguage member name, since Enum.Parse throws on any
        // other text. For example, "Japanese" parses to SystemLanguage.Japanese and checks
        // mToggleJapanese.
        var language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString("Language"));
        // Languages without a toggle match no case, so every toggle keeps its prefab state.
        switch(language)
        {
            case SystemLanguage.ChineseSimplified:
                mToggleChineseSimplified.value = true;
                break;
            case SystemLanguage.ChineseTraditional:
                mToggleChineseTraditional.value = true;
                break;
            case SystemLanguage.English:
                mToggleEnglish.value = true;
                break;
            case SystemLanguage.Japanese:
                mToggleJapanese.value = true;
                break;
            case SystemLanguage.Korean:
                mToggleKorean.value = true;
                break;
            case SystemLanguage.Spanish:
                mToggleSpanish.value = true;
                break;
        }
    }

    //==========================================================================
    // OnClick
    //==========================================================================

    private void OnClickChineseSimplified(GameObject sender)
    {
        // Each handler passes a fixed language; the checked state of the toggles is left to the UI
        // and is not set here.
        MainScript.Instance.SetLanguage(SystemLanguage.ChineseSimplified);
    }

    private void OnClickToggleChineseTraditional(GameObject sender)
    {
        MainScript.Instance.SetLanguage(SystemLanguage.ChineseTraditional);
    }

    private void OnClickToggleEnglish(GameObject sender)
    {
        MainScript.Instance.SetLanguage(SystemLanguage.English);
    }

    private void OnClickToggleJapanese(GameObject sender)
    {
        MainScript.Instance.SetLanguage(SystemLanguage.Japanese);
    }

    private void OnClickToggleKorean(GameObject sender)
    {
        MainScript.Instance.SetLanguage(SystemLanguage.Korean);
    }

    private void OnClickToggleSpanish(GameObject sender)
    {
        MainScript.Instance.SetLanguage(SystemLanguage.Spanish);
    }
}
