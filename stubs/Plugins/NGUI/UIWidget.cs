// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UIDrawCall): the state the code sets and reads back.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // There are no anchors here, so nothing moves.
    public void UpdateAnchors() { }
}

// The batch a widget is drawn in. Here every widget has its own, queued by depth from the
// panel's starting render queue 3000, as NGUI orders its draw calls.
public class UIDrawCall
{
    public int renderQueue;
    public int sortingOrder;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    private UIDrawCall _drawCall;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public UIDrawCall drawCall
    {
        get
        {
            if (_drawCall == null) _drawCall = new UIDrawCall();
            UIPanel panel = null;
            for (Transform t = transform; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIPanel>();
            _drawCall.renderQueue = 3000 + depth;
            _drawCall.sortingOrder = panel != null ? panel.sortingOrder : 0;
            return _drawCall;
        }
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public int fontSize = 16;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    private string _text = "";

    public string text
    {
        get { return _text; }
        set
        {
            _text = value ?? "";
            if (overflowMethod == Overflow.ResizeFreely) width = (int)printedSize.x;
            if (overflowMethod == Overflow.ResizeFreely || overflowMethod == Overflow.ResizeHeight) height = (int)printedSize.y;
        }
    }

    // No font is loaded here: the text is measured as if each character were fontSize wide and
    // each line fontSize high, wrapping at the width unless the label resizes freely.
    public Vector2 printedSize
    {
        get
        {
            int columns = 0;
            int lines = 0;
            foreach (string line in _text.Split('\n'))
            {
                int length = line.Length * fontSize;
                if (overflowMethod != Overflow.ResizeFreely && width > 0 && length > width)
                {
                    lines += (length + width - 1) / width;
                    columns = Math.Max(columns, width);
                }
                else
                {
                    lines++;
                    columns = Math.Max(columns, length);
                }
            }
            return new Vector2(columns, lines * fontSize);
        }
    }
}

public class UIBasicSprite : UIWidget
{
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
