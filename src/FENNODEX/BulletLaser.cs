using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A laser bullet: the beam runs from the bullet to Target, a transform of the prefab that the
    /// shooter moves to the hit point. The bullet turns to face it every frame.
    /// </summary>
    public class BulletLaser : MonoBehaviour
    {
        public Transform Target;

        void LateUpdate()
        {
            if (Target != null)
            {
                transform.LookAt(Target);
            }
        }
    }
}
