using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    public class CameraShaker : MonoBehaviour
    {
        /// <summary>
        /// 카메라의 원래 로컬 위치
        /// </summary>
        private Vector3 _originPosition;

        private void Awake()
        {
            // 카메라 위치 초기화
            _originPosition = transform.localPosition;
        }

        /// <summary>
        /// Stops any running shake first, so shakes never stack; each new call restarts from the
        /// current position.
        /// </summary>
        public void Shake(float intensity, float duration)
        {
            StopAllCoroutines();
            StartCoroutine(ShakeSequence(intensity, duration));
        }

        /// <summary>
        /// 지정된 시간, 변위폭에 따라 카메라 효과를 준다.
        /// </summary>
        /// <param name="intensity">변위폭</param>
        /// <param name="duration">흔들림 지속 시간</param>
        private IEnumerator ShakeSequence(float intensity, float duration)
        {
            // 누적 시간
            float timer = 0f;

            // 이동 진행률
            float movingPercent = 1f;

            // 카메라 이동 방향
            Vector3 targetDirection = Vector3.zero;

            // 다음 방향을 결정하는 랜덤 변수
            float angleSeed = Random.Range(0f, 1f);

            // 감소 시작 시간
            float fadeTime = duration * 0.3f;
            // The last 30% of the duration fades the amplitude to 15% of intensity.
            float fadeStartTime = duration - fadeTime;

            while (timer < duration)
            {
                // 변위 결정
                if (movingPercent >= 1f)
                {
                    // Each new direction turns about half a circle (plus or minus 0.25), so the
                    // camera swings back and forth.
                    angleSeed = angleSeed + 0.5f + (Random.Range(-25f, 25f) * 0.01f);

                    // Keeps the seed in [0, 1] so it maps to one full turn of the angle.
                    if (angleSeed < 0) angleSeed = 1 - angleSeed;
                    if (angleSeed > 1) angleSeed--;

                    var radian = angleSeed * Mathf.PI * 2f;

                    targetDirection = new Vector3(Mathf.Cos(radian), Mathf.Sin(radian));

                    movingPercent = 0f;
                }

                // 시간 계산
                timer += Time.deltaTime;

                // 변위 진행
                movingPercent += Time.deltaTime * 10f;

                // 변위폭 계산, 점점 줄어든다
                var length = intensity * Mathf.Lerp(1f, 0.15f, Mathf.Clamp01((timer - fadeStartTime) / fadeTime));

                // 위치 결정
                var targetPosition = _originPosition + targetDirection * length;

                // 실제 적용
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, movingPercent);

                // 근접하면 강제 종료
                if (Vector3.Distance(transform.localPosition, targetDirection) < 0.5f)
                {
                    movingPercent = 1f;
                }

                yield return null;
            }

            // The shake always ends back at the position recorded in Awake.
            transform.localPosition = _originPosition;
        }
    }
}
