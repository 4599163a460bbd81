/*
 * Bind resets a pooled box for a new target. Each LateUpdate then counts down the info popup and
 * projects the target's world position through the main camera onto the HUD camera, and hands the
 * box back to UnitNameBoxPoolManager once the target is destroyed.
 */
using UnityEngine;

/// <summary>
/// 单位头顶的HUD框：跟随目标，弹出提示文字若干秒，显示被抓捕进度。
/// 子节点：LabelInfo (UILabel 提示文字)，Catch (UISlider 被抓捕进度)。目标销毁后自动回收。
/// </summary>
public class UnitNameBox : MonoBehaviour
{
    private Transform mTarget;
    private float mInfoTime;

    public void Bind(Transform target)
    {
        mTarget = target;
        // Zeroing the timer stops a countdown left from the previous target.
        mInfoTime = 0f;
        NGUITools.SetActive(transform.Find("LabelInfo").gameObject, false);
        NGUITools.SetActive(transform.Find("Catch").gameObject, false);
    }

    public void OnInfoPopup(string text, Color color, float time)
    {
        UILabel label = transform.GetComponent<UILabel>("LabelInfo");
        label.text = text;
        label.color = color;
        NGUITools.SetActive(label.gameObject, true);
        mInfoTime = time;
    }

    /// <summary>
    /// cur 为剩余的抓捕时间（从 max 减到 0）；未被抓捕（cur >= max）时隐藏
    /// </summary>
    public void SetCatch(float cur, float max)
    {
        UISlider slider = transform.GetComponent<UISlider>("Catch");
        NGUITools.SetActive(slider.gameObject, cur < max);
        // Example: cur 1 of max 4 fills three quarters; max 0 skips the division and gives an
        // empty bar.
        slider.value = max > 0f ? 1f - cur / max : 0f;
    }

    void LateUpdate()
    {
        if (mTarget == null)
        {
            // Returns right after recycling so the destroyed target is not read.
            Singleton<UnitNameBoxPoolManager>.Instance.Recycle(this);
            return;
        }

        if (mInfoTime > 0f)
        {
            mInfoTime -= Time.deltaTime;
            if (mInfoTime <= 0f)
            {
                NGUITools.SetActive(transform.Find("LabelInfo").gameObject, false);
            }
        }

        // 目标的屏幕位置换算到HUD相机下
        Camera world = Camera.main;
        Camera hud = WindowsRoot.HUD != null ? WindowsRoot.HUD.GetComponent<Camera>() : null;
        if (world != null && hud != null)
        {
            Vector3 point = world.WorldToScreenPoint(mTarget.position);
            // Depth is cleared so the world camera's distance does not carry into the HUD
            // position.
            point.z = 0f;
            transform.position = hud.ScreenToWorldPoint(point);
        }
    }
}
