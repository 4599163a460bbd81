// Replacement for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIDrawCall, UIPanel, UISlider):
// they hold what the game sets; nothing is drawn. Written from the game's calls.
using UnityEngine;

/// <summary>Base of the drawn widgets: a colour as set; each is 100 x 100 units (NGUIMath's bounds).</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

/// <summary>A text widget; shows its text in double quotes.</summary>
public class UILabel : UIWidget, IShowable
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public string Show()
    {
        return "\"" + mText + "\"";
    }
}

/// <summary>A sprite widget: the sprite's name and colour.</summary>
public class UISprite : UIWidget
{
    public string spriteName = "";

    /// <summary>Would size the widget to the sprite's pixels; there are no pixels here.</summary>
    public void MakePixelPerfect()
    {
    }
}

/// <summary>A texture widget; its draw call exists while it is visible.</summary>
public class UITexture : UIWidget
{
    public UIDrawCall drawCall
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return null;
            UIPanel panel = NGUITools.FindInParents<UIPanel>(transform);
            return new UIDrawCall { renderQueue = 3000 + (panel != null ? panel.depth : 0) };
        }
    }
}

/// <summary>The batch a widget is drawn in: only its render queue (3000 + the panel's depth).</summary>
public class UIDrawCall
{
    public int renderQueue;
}

/// <summary>A panel: draw order (depth) as set.</summary>
public class UIPanel : MonoBehaviour
{
    public int depth;
}

/// <summary>A slider holding a value from 0 to 1 (0 until set); shows "slider 0.50".</summary>
public class UISlider : MonoBehaviour, IShowable
{
    private float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    public string Show()
    {
        return "slider " + mValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }
}
