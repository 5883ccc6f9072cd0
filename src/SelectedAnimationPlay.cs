/*
 * Plays a chosen clip of a serialized Animation component by index. Start copies the clips in the
 * order the component enumerates its states and logs each name. AnimationPlayByIndex looks up the
 * clip at that index and plays it by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectedAnimationPlay : MonoBehaviour
{
    [SerializeField]
    private Animation _targetAnimationObject;
    private List<AnimationClip> _animationClipList = new List<AnimationClip>();
    // Use this for initialization
    void Start()
    {
        if(this._targetAnimationObject == null)
        {
            Debug.LogError("[SelectedAnimationPlay] Start : _targetAnimationObject is NULL");
            return;
        }

        var tempEnumerator = this._targetAnimationObject.GetEnumerator();
        AnimationState tempAnimationState = null;
        while(tempEnumerator.MoveNext() == true)
        {
            tempAnimationState = tempEnumerator.Current as AnimationState;
            this._animationClipList.Add(tempAnimationState.clip);
            Debug.Log("Animation Clip Name : " + tempAnimationState.clip.name);
        }
    }

    public void AnimationPlayByIndex(int index)
    {
        if(this._targetAnimationObject == null)
        {
            Debug.LogWarning("[SelectedAnimationPlay] AnimationPlayByIndex : _targetAnimationObject is NULL");
            return;
        }

        // Playback stops before the index is checked, so an out-of-range index still stops the
        // current animation.
        if(this._targetAnimationObject.isPlaying == true)
            this._targetAnimationObject.Stop();

        // Before Start has run the list is empty, and every index is rejected.
        if(index < 0 || index >= this._animationClipList.Count)
        {
            Debug.LogError("[SelectedAnimationPlay] AnimationPlayByIndex : Wrong Index. Index[" + index.ToString() +"]");
            return;
        }

        var tempAnimationName = this._animationClipList[index].name;

        this._targetAnimationObject.Play(tempAnimationName);
    }
}
