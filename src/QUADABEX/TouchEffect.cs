/*
 * Shows a touch effect that follows the left mouse button. Holding shows a looping press effect
 * that tracks the pointer, and releasing shows the down effect at the release point. Both effects
 * are prefabs created under this object in Awake and chosen by _currentIndex. Screen positions are
 * turned into local UI space using values captured once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    public class TouchEffect : MonoBehaviour
    {
        enum PARTICLE_INDEX
        {
            DOWN,
            PRESS
        }

        private List<GameObject> _effectList;
        private int _currentIndex;

        private Vector3 _adjustPosition;
        private float _adjustPixelSize;

        private ParticleSystem[] _pressParticles;

        void Awake()
        {
            _currentIndex = 0;
            _effectList = new List<GameObject>();

            // List order must match PARTICLE_INDEX: DOWN at 0 and PRESS at 1.
            _effectList.Add(ResourceLoader.CreatePrefab("UIPrefab/Ux_touch", this.transform));
            _effectList.Add(ResourceLoader.CreatePrefab("UIPrefab/Ux_touch_press", this.transform));
            _pressParticles = _effectList[(int)PARTICLE_INDEX.PRESS].GetComponentsInChildren<ParticleSystem>();
            TurnOffEffect();

            // Moves the origin from the screen corner to the centre; ActiveEffect then scales by
            // the UIRoot pixel adjustment. For example, on a 1280x720 screen a pointer at (1280,
            // 720) becomes (640, 360) before scaling. Both values are taken once, so a later
            // resolution change is not reflected.
            _adjustPosition = new Vector3(-Screen.width * 0.5f, -Screen.height * 0.5f, 0f);
            _adjustPixelSize = UIRoot.GetPixelSizeAdjustment(this.gameObject);
        }

        void Update()
        {
            // The press frame only hides both effects. The effect appears from the next held
            // frame, when only GetKey is true.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                TurnOffEffect();
            }
            else if (Input.GetKey(KeyCode.Mouse0))
            {
                // The first held frame switches to PRESS and turns looping on; later frames only
                // move the press effect.
                if (_currentIndex == (int)PARTICLE_INDEX.DOWN)
                {
                    ActivePress(true);
                }
                ActiveEffect();
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                // Release switches back to DOWN, stops press looping, and shows the down effect at
                // the release point. The press object is left active with looping off.
                ActivePress(false);
                ActiveEffect();
            }
        }

        private void SetPressParticleLoop(bool on)
        {
            for(int i = 0 ; i < _pressParticles.Length ; ++i)
            {
                _pressParticles[i].loop = on;
            }
        }

        private void ActivePress(bool on)
        {
            _currentIndex = on ? (int)PARTICLE_INDEX.PRESS : (int)PARTICLE_INDEX.DOWN;
            SetPressParticleLoop(on);
        }

        private void ActiveEffect()
        {
            Vector3 tPos = Input.mousePosition;
            tPos += _adjustPosition;
            tPos *= _adjustPixelSize;

            _effectList[_currentIndex].transform.localPosition = tPos;
            _effectList[_currentIndex].SetActive(true);

        }

        private void TurnOffEffect()
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                _effectList[i].SetActive(false);
            }
        }
    }
}
