// Stands in for NGUI's value controls (UIInput, UIProgressBar, UISlider): the value the code sets and reads, with its change and submit callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public bool isSelected;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string _value = "";

    // Setting a new value shows it on the label and runs onChange.
    public string value
    {
        get { return _value; }
        set
        {
            value = value ?? "";
            if (_value == value) return;
            _value = value;
            if (label != null) label.text = value;
            Run(onChange);
        }
    }

    // What NGUI does when the player presses Enter in the field: runs onSubmit.
    public void Submit()
    {
        Run(onSubmit);
    }

    private void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        EventDelegate.Execute(list);
        current = before;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float _value = 1f;

    // 0..1; a change runs onChange.
    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (_value == clamped) return;
            _value = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}
