/*
 * Shows a floating "+value" label that pops in, rises and pops out. SetData fetches the UILabel
 * lazily and sets the text. It then schedules three iTween tweens on the same object: a grow from
 * zero over the first 10% of durationTime, a shrink back over the last 10%, and a local rise of
 * moveUpPower over the whole duration. When the move completes, the object deactivates itself.
 * Example with durationTime 1 and delayTime 0.5: the label grows from 0.5 to 0.6 s, moves from 0.5
 * to 1.5 s and shrinks from 1.4 to 1.5 s.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class GainWealthUIDeltaValueDirectingObject : MonoBehaviour
    {
        private UILabel _label = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            if(_isInitialize)
            {
                return;
            }

            _label = GetComponent<UILabel>();

            _isInitialize = true;
        }

        public void SetData(ulong deltaValue, Vector3 startPosition, float moveUpPower, float durationTime, float delayTime)
        {
            Initialize();

            _label.text = "+" + Util.GetPriceStringFromValue(deltaValue);

            // Starting at zero scale keeps the label invisible while the delay runs.
            transform.localScale = Vector3.zero;

            float scaleTime_ = durationTime * 0.1f;
            iTween.ScaleTo(gameObject,
                           iTween.Hash("scale", Vector3.one,
                                       "islocal", true,
                                       "time", scaleTime_,
                                       "delay", delayTime,
                                       "easetype", iTween.EaseType.easeInOutCubic));

            // The delay is durationTime - scaleTime_ + delayTime, so the shrink ends exactly when
            // the move ends.
            iTween.ScaleTo(gameObject,
                           iTween.Hash("scale", Vector3.zero,
                                       "islocal", true,
                                       "time", scaleTime_,
                                       "delay", durationTime - scaleTime_ + delayTime,
                                       "easetype", iTween.EaseType.easeInOutCubic));

            // The start is placed in world space, then lifted 50 units in local space. The rise
            // target is computed from that lifted point.
            transform.position = startPosition;
            transform.localPosition += Vector3.up * (50.0f);

            Vector3 addPosition_ = transform.localPosition + Vector3.up * moveUpPower;
            // iTween delivers "oncomplete" as a message by method name, so DirectionEnd must keep
            // that name.
            iTween.MoveTo(gameObject,
                          iTween.Hash("position", addPosition_,
                                      "islocal", true,
                                      "time", durationTime,
                                      "delay", delayTime,
                                      "easetype", iTween.EaseType.easeInOutCubic,
                                      "oncomplete", "DirectionEnd"));
        }

        private void DirectionEnd()
        {
            gameObject.SetActive(false);
        }
    }
}
