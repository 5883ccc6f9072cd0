// Stands in for NGUI's layout side (UIPanel, UIScrollView, SpringPanel, UIGrid, UIRoot): clip regions, scroll offsets and child placement as plain state.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    private float _alpha = 1f;

    public int depth;
    public int sortingOrder;
    public Vector2 clipOffset;
    public Vector2 clipSoftness;
    // Centre (x, y) and size (z, w) of the clipped area; a zero size means the panel does not clip.
    public Vector4 baseClipRegion;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    public float width { get { return GetViewSize().x; } }

    public float height { get { return GetViewSize().y; } }

    // The clipped area's size, or the screen's for a panel that does not clip.
    public Vector2 GetViewSize()
    {
        if (baseClipRegion.z > 0f && baseClipRegion.w > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x, y, width, height);
    }

    // How far content spanning min..max (in the panel's space) must move to sit within the
    // visible area: content larger than the area is kept covering it, smaller content kept inside it.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 size = GetViewSize();
        Vector2 centre = new Vector2(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y);
        return new Vector3(Constrain(min.x, max.x, centre.x - size.x * 0.5f, centre.x + size.x * 0.5f),
                           Constrain(min.y, max.y, centre.y - size.y * 0.5f, centre.y + size.y * 0.5f), 0f);
    }

    private static float Constrain(float contentMin, float contentMax, float areaMin, float areaMax)
    {
        if (contentMax - contentMin > areaMax - areaMin)
        {
            if (contentMin > areaMin) return areaMin - contentMin;
            if (contentMax < areaMax) return areaMax - contentMax;
            return 0f;
        }
        if (contentMin < areaMin) return areaMin - contentMin;
        if (contentMax > areaMax) return areaMax - contentMax;
        return 0f;
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    private Vector3 _startPosition;
    private Vector2 _startClipOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake()
    {
        _startPosition = transform.localPosition;
        if (panel != null) _startClipOffset = panel.clipOffset;
    }

    // The box around the active widgets under the scroll view, in its own space.
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
            {
                for (int corner = 0; corner < 4; corner++)
                {
                    Vector3 corner3 = new Vector3((corner % 2 == 0 ? -0.5f : 0.5f) * widget.width, (corner < 2 ? -0.5f : 0.5f) * widget.height, 0f);
                    Vector3 point = transform.InverseTransformPoint(widget.transform.position) + corner3;
                    min = any ? new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), Mathf.Min(min.z, point.z)) : point;
                    max = any ? new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), Mathf.Max(max.z, point.z)) : point;
                    any = true;
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public bool shouldMoveHorizontally { get { return panel != null && bounds.max.x - bounds.min.x > panel.width; } }

    public bool shouldMoveVertically { get { return panel != null && bounds.max.y - bounds.min.y > panel.height; } }

    // Back to where the view stood when it was created.
    public void ResetPosition()
    {
        DisableSpring();
        transform.localPosition = _startPosition;
        if (panel != null) panel.clipOffset = _startClipOffset;
    }

    public void DisableSpring()
    {
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
    }
}

// Moves the panel's object towards target (the panel's clip offset the other way, so the view
// scrolls), faster for a greater strength; stops there and calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * (1f - (float)Math.Exp(-strength * Time.deltaTime));
        bool arrived = (after - target).sqrMagnitude < 0.01f;
        if (arrived) after = target;
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
        if (!arrived) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

// Lays the active children out in rows of maxPerLine (0: one row), cellWidth apart to the right
// and cellHeight apart downwards.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    private List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in GetChildList())
        {
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}

// The UI's root: the UI is laid out manualWidth x manualHeight whatever the screen's pixels.
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }

    // UI units per screen pixel.
    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIRoot root = t.GetComponent<UIRoot>();
            if (root != null) return root.pixelSizeAdjustment;
        }
        return 1f;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
