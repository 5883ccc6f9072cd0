/*
 * Moves this object and all of its children, inactive ones included, to the layer named in the
 * inspector on Awake, or to one passed to SetLayer.
 */
using UnityEngine;
using Tree;

public class SetLayerComponent : MonoBehaviour
{
    private bool _isSetLayer = false;
    [SerializeField] string _layerName = string.Empty;

    void Awake()
    {
        if (_isSetLayer)
        {
            return;
        }

        SetLayer(_layerName);
    }

    public void SetLayer(string layerName)
    {
        if (_isSetLayer)
        {
            return;
        }

        // An empty name leaves the flag unset, so a later call with a real name still applies;
        // after one success, every further call is ignored.
        if (string.IsNullOrEmpty(layerName))
        {
            Debug.LogWarning("[SetLayerComponent] SetLayer, layerName is null or empty.");
            return;
        }
        int layer = LayerMask.NameToLayer(layerName);
        Transform[] transArray = gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transArray.Length; ++i)
        {
            transArray[i].gameObject.layer = layer;
        }

        _isSetLayer = true;
    }
}
