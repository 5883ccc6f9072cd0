// Stands in for NGUI's helpers (NGUITools, UIFollowTarget, UISpriteAnimation).
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static void DestroyChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            GameObject child = t.GetChild(i).gameObject;
            child.transform.parent = null;
            Object.Destroy(child);
        }
    }

    // The camera that draws the layer. Cameras here have no culling mask, so it is the first camera
    // set on that layer itself (the UI camera sits on the UI layer), else the main camera.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
        {
            if (camera.gameObject.layer == layer) return camera;
        }
        return Camera.main;
    }
}

// Keeps a UI object over a world object: the target's place seen by its camera, put at the same
// place on the UI camera.
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target == null) return;
        Camera gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
        Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if (gameCamera == null || uiCamera == null) return;
        Vector3 position = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
        transform.position = position;
        position = transform.localPosition;
        position.z = 0f;
        transform.localPosition = position;
    }
}

// Shows the frames namePrefix + "0", "1", ... on the object's sprite. No atlas is loaded here, so the
// frame shown is kept without stepping through the frames.
public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";

    private bool _isPlaying;

    public void Play()
    {
        _isPlaying = true;
    }

    public void Pause()
    {
        _isPlaying = false;
    }

    public void ResetToBeginning()
    {
        _isPlaying = true;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = namePrefix + "0";
    }
}
