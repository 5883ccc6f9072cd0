/*
 * Animates a reward icon flying from a start point to a target. SetData fetches the UISprite
 * lazily and sets its sprite. It places the icon at startPosition plus a local random offset and
 * schedules four iTween tweens. The icon grows over the first 10% of durationTime and spins to a
 * random z angle over the first 20%. It then moves in world space to endPosition over the
 * remaining 80%, shrinks over the last 10% and deactivates when the move completes. Example with
 * durationTime 1 and delayTime 0: spin from 0 to 0.2 s, move from 0.2 to 1.0 s, shrink from 0.9 to
 * 1.0 s.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class GainWealthUIDirectingObject : MonoBehaviour
    {
        private UISprite _iconSprite = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            if(_isInitialize)
            {
                return;
            }

            _iconSprite = GetComponent<UISprite>();

            _isInitialize = true;
        }

        public void SetData(string iconName, Vector3 startPosition, Vector3 endPosition, Vector3 randomAdditionalPosition, float durationTime, float delayTime)
        {
            Initialize();

            _iconSprite.spriteName = iconName;

            transform.localScale = Vector3.zero;

            float scaleTime_ = durationTime * 0.1f;
            iTween.ScaleTo(gameObject,
                           iTween.Hash("scale", Vector3.one,
                                       "islocal", true,
                                       "time", scaleTime_,
                                       "delay", delayTime,
                                       "easetype", iTween.EaseType.easeInOutCubic));

            iTween.ScaleTo(gameObject,
                           iTween.Hash("scale", Vector3.zero,
                                       "islocal", true,
                                       "time", scaleTime_,
                                       "delay", durationTime - scaleTime_ + delayTime,
                                       "easetype", iTween.EaseType.easeInOutCubic));

            float rotateTime_ = durationTime * 0.2f;
            // Random.Range with int arguments excludes the maximum, so the target angle is a whole
            // number from -360 to 359.
            iTween.RotateTo(gameObject,
                            iTween.Hash("z", Random.Range(-360, 360),
                                        "islocal", true,
                                        "time", rotateTime_,
                                        "delay", delayTime,
                                        "easetype", iTween.EaseType.easeOutQuad));

            transform.position = startPosition;
            // The offset is added in local space after the world-space start is set, so it
            // scatters each icon around the same start point.
            transform.localPosition += randomAdditionalPosition;

            // The move starts when the spin ends and lasts the rest of durationTime, so it
            // finishes together with the shrink.
            float moveTime_ = durationTime - rotateTime_;
            // With "islocal" false, endPosition is a world-space point, unlike the local offset
            // applied above. iTween calls DirectionEnd by name when the move completes.
            iTween.MoveTo(gameObject,
                          iTween.Hash("position", endPosition,
                                "islocal", false,
                                      "time", moveTime_,
                                      "delay", rotateTime_ + delayTime,
                                      "easetype", iTween.EaseType.easeInOutCubic,
                                      "oncomplete", "DirectionEnd"));
        }

        private void DirectionEnd()
        {
            gameObject.SetActive(false);
        }
    }
}
