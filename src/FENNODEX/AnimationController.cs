using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Starts and stops every animation under a lobby map panel together.
    /// </summary>
    public class AnimationController : MonoBehaviour
    {
        public void StartAnimation()
        {
            SetAnimationSpeed(1f);
        }

        public void StopAnimation()
        {
            SetAnimationSpeed(0f);
        }

        private void SetAnimationSpeed(float speed)
        {
            foreach (Animator animator in GetComponentsInChildren<Animator>(true))
            {
                animator.speed = speed;
            }
        }
    }
}
