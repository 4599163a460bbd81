// Replacement for NGUI's input components (UIButton, UIButtonMessage, UIEventListener, UIForwardEvents,
// UIToggle, UIPlayTween): they react to the "OnClick" / "OnPress" messages the engine sends to a clicked
// object, as the game's handlers expect (UIPlayTween only plays when called). Written from the game's calls.
using UnityEngine;

/// <summary>A button; whether it can be clicked is the enabled state of its object's collider.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = value;
        }
    }
}

/// <summary>On click, sends functionName(this object) to the target (own object when none).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
            return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Delegates called when its object is clicked or pressed.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    /// <summary>The listener of the object, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (enabled && onClick != null)
            onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (enabled && onPress != null)
            onPress(gameObject, isPressed);
    }
}

/// <summary>Passes the chosen clicks and presses on to the target object (the engine sends no drags).</summary>
public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onClick;
    public bool onPress;
    public bool onDrag;

    void OnClick()
    {
        if (enabled && onClick && target != null)
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool isPressed)
    {
        if (enabled && onPress && target != null)
            target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// A check box or, with a group number, one of a set of options: turning one on turns the others of
/// its group (active, under the same root) off. A click flips it, or turns it on when in a group.
/// Shows "toggle on" / "toggle off".
/// </summary>
public class UIToggle : MonoBehaviour, IShowable
{
    public int group;
    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
                return;
            mValue = value;
            if (value && group != 0)
            {
                Transform root = transform;
                while (root.parent != null)
                    root = root.parent;
                foreach (UIToggle other in root.GetComponentsInChildren<UIToggle>(false))
                {
                    if (other != this && other.group == group && other.mValue)
                        other.value = false;
                }
            }
        }
    }

    void OnClick()
    {
        if (!enabled)
            return;
        if (group != 0)
            value = true;
        else
            value = !value;
    }

    public string Show()
    {
        return mValue ? "toggle on" : "toggle off";
    }
}

/// <summary>Plays the tweeners of its object, forward or in reverse.</summary>
public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            if (forward)
                tween.PlayForward();
            else
                tween.PlayReverse();
        }
    }
}
