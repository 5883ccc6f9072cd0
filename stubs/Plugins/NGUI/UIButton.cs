// Stands in for NGUI's input side (UIButtonColor, UIButton, UIEventListener, UICamera): a click or press runs the callbacks set on the object.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.gray;

    private Color _defaultColor = Color.white;

    // The widget's colour at rest; setting it recolours the button's widget.
    public Color defaultColor
    {
        get { return _defaultColor; }
        set
        {
            _defaultColor = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null && isEnabled) widget.color = value;
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;

    private string _normalSprite;
    private bool _isEnabled = true;

    // The sprite shown at rest; setting it changes the button's sprite.
    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(value)) sprite.spriteName = value;
        }
    }

    // A disabled button ignores clicks and shows its disabled colour.
    public override bool isEnabled
    {
        get { return enabled && _isEnabled; }
        set
        {
            _isEnabled = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value ? defaultColor : disabledColor;
        }
    }

    // NGUI sends OnClick to the object that was tapped: the click runs onClick with current set to this button.
    public void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // NGUI sends OnPress(true) when a touch goes down on the object and OnPress(false) when it lifts.
    public void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

// Put on the UI camera; mainCamera is the first such camera, and events come from it.
public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> _list = new List<UICamera>();

    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera uiCamera in _list)
            {
                if (uiCamera != null && uiCamera.enabled) return uiCamera.GetComponent<Camera>();
            }
            return null;
        }
    }

    public static Camera currentCamera { get { return mainCamera; } }

    void OnEnable()
    {
        _list.Add(this);
    }

    void OnDisable()
    {
        _list.Remove(this);
    }
}
