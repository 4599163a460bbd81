/*
 * Pause overlay that freezes the game by setting timeScale to 0 on Awake; closing or quitting sets
 * it back to 1, and quitting then loads the lobby.
 */
using UnityEngine;

public class FightPauseWnd : BaseWindow
{
    public override void OnClickClose(GameObject sender)
    {
        Time.timeScale = 1f;

        Window<FightPauseWnd>.Close();
    }

    void Awake()
    {
        Time.timeScale = 0f;
    }

    void OnClickButtonQuit(GameObject sender)
    {
        Time.timeScale = 1f;

        LoadingHelper.LoadScene(ESceneType.LOBBY);
    }
}
