/*
 * Handles the comment prompt's three buttons: the comment and no buttons call RequestComment, the
 * later button calls RequestLaterComment, and each handler then closes the window.
 */
using UnityEngine;

public class CommentWnd : BaseWindow
{
    void OnClickButtonComment(GameObject sender)
    {
        Singleton<PlayerDataManager>.Instance.RequestComment();

        Window<CommentWnd>.Close();
    }

    void OnClickButtonLater(GameObject sender)
    {
        Singleton<PlayerDataManager>.Instance.RequestLaterComment();

        Window<CommentWnd>.Close();
    }

    void OnClickButtonNo(GameObject sender)
    {
        Singleton<PlayerDataManager>.Instance.RequestComment();

        Window<CommentWnd>.Close();
    }
}
