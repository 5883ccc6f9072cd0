/*
 * Keeps renderers under this object drawn in step with an NGUI widget. Every LateUpdate, each
 * renderer's sortingOrder is copied from the base widget's draw call. Its material renderQueue is
 * set one above that draw call, one below it, or midway toward a second widget. Renderers are
 * collected once on Awake, including inactive ones, so children added later are not adjusted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISortBehavior : MonoBehaviour
{
    public enum SortType
    {
        kFront = 1,
        kBehind = 2,
        kBetween = 3,
    }

    public UIWidget _baseWidget;
    public UIWidget anotherWidget;
    
    bool _isInitialize = false;

    /// <summary>
    /// Legacy flag: when it is false, Initialize sets sortType to kBehind, overriding whatever
    /// sortType holds.
    /// </summary>
    [System.Obsolete("Use 'sortType' instead")]
    public bool _isFront = true;

    public SortType sortType = SortType.kFront;

    /// <summary>
    /// Maps each collected renderer to the sortingOrder it had when baked; renderers already in the
    /// map are skipped.
    /// </summary>
    Dictionary<Renderer, int> _renderers = new Dictionary<Renderer, int>();

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (_isInitialize)
            return;

        BakeChildrensRenderer(transform);

        if (_isFront == false)
        {
            QUADABEX.Debug.Log("[UISortBehavior] Initialize, Using obsolete value. Convert to sortType.");
            sortType = SortType.kBehind;
        }

        _isInitialize = true;
    }

    void BakeChildrensRenderer(Transform trs)
    {
        Renderer[] rends = trs.GetComponentsInChildren<Renderer>(true);

        for (int i = 0; i < rends.Length; ++i)
        {
            if (_renderers.ContainsKey(rends[i]))
                continue;
            _renderers.Add(rends[i], rends[i].sortingOrder);
        }
    }

    void SetRenderSortingOrder()
    {
        if (_isInitialize == false)
            Initialize();
        
        IDictionaryEnumerator iter = (IDictionaryEnumerator)_renderers.GetEnumerator();
        while (iter.MoveNext())
        {
            // Nothing changes while the base widget or its draw call is missing. Renderers
            // destroyed since baking are skipped.
            if (_baseWidget != null && _baseWidget.drawCall != null)
            {
                Renderer rend = (Renderer)iter.Key;
                if (rend == null)
                    continue;
                rend.sortingOrder = _baseWidget.drawCall.sortingOrder;

                int baseRenderQueue = _baseWidget.drawCall.renderQueue;
                switch (sortType)
                {
                    case SortType.kFront:
                        // Renderer.material gives each renderer its own material instance, so
                        // setting renderQueue here leaves the shared material unchanged.
                        rend.material.renderQueue = _baseWidget.drawCall.renderQueue + 1;
                        break;
                    case SortType.kBehind:
                        rend.material.renderQueue = _baseWidget.drawCall.renderQueue - 1;
                        break;
                    case SortType.kBetween:
                        if (anotherWidget != null && anotherWidget.drawCall != null)
                        {
                            // The midpoint is truncated to an int. Queues 3000 and 3010 give 3005;
                            // 3000 and 3001 give 3000.5, stored as 3000, the same as the base
                            // queue.
                            var value = Mathf.Lerp(baseRenderQueue, anotherWidget.drawCall.renderQueue, 0.5f);
                            rend.material.renderQueue = (int)value;
                        }
                        else
                        {
                            // Logged for each renderer on every frame while the second widget is
                            // unavailable; the queue keeps its last value.
                            QUADABEX.Debug.LogError("[UISortBehavior] _anotherWidget is null or _anotherWidget.drawCall is null.");
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Applied again every frame, so changes to the widgets' draw calls are picked up.
    /// </summary>
    void LateUpdate()
    {
        SetRenderSortingOrder();
    }

}
