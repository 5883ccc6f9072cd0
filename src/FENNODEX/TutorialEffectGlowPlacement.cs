/*
 * Makes tutorial camps or guardians pulse with an additive glow colour. On Awake it collects the
 * DirectingController of every camp or guard controller in the scene, chosen by _glowPlacement. It
 * sorts them into an ally (blue) list and an enemy (red) list by comparing each unit's team
 * direction with the battle storage's. A coroutine per enabled team then loops endlessly, lerping
 * the add colour between black and that team's colour. OnDestroy stops the loops and resets every
 * collected controller to black.
 */
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

using FENNODEX;

using UnityEngine;

namespace FENNODEX
{
    public class TutorialEffectGlowPlacement : MonoBehaviour
    {
        /// <summary>
        /// Only Camp and Guardian are handled; any other value leaves both lists empty, so nothing
        /// glows.
        /// </summary>
        [SerializeField]
        private UnitSummonType _glowPlacement;
        [SerializeField]
        private bool _blueTeamGlowActive                = false;
        [SerializeField]
        private bool _redTeamGlowActive                 = false;
        [SerializeField]
        private Color _blueTeamColor                    = Color.white;
        [SerializeField]
        private Color _redTeamColor                     = Color.white;
        /// <summary>
        /// Seconds for one half of the pulse, from black to full colour or back.
        /// </summary>
        [SerializeField]
        private float _directionTime                    = 0.2f;
        private List<DirectingController> _blueDirectingContollerList = new List<DirectingController>();
        private List<DirectingController> _redDirectingContollerList = new List<DirectingController>();
        private void Awake()
        {
            this.Setup();
        }

        private void Setup()
        {
            // The lists are cleared first so that a repeated Setup does not collect units twice.
            this._blueDirectingContollerList.Clear();
            this._redDirectingContollerList.Clear();
            switch(this._glowPlacement)
            {
                case UnitSummonType.Camp:
                {
                    var tempCampControllerArray = GameObject.FindObjectsOfType<FennodexCampController>();
                    FennodexCampController tempCampController    = null;
                    DirectingController tempDirectingControll=null;
                    for(int i = 0; i < tempCampControllerArray.Length; ++i)
                    {
                        tempCampController = tempCampControllerArray[i];
                        tempDirectingControll = tempCampController.GetComponent<DirectingController>();
                        // Units whose team direction matches neither the ally nor the enemy
                        // direction go into neither list.
                        if(tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                            this._blueDirectingContollerList.Add(tempDirectingControll);
                        else if(tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection)
                            this._redDirectingContollerList.Add(tempDirectingControll);
                    }
                    break;
                }
                case UnitSummonType.Guardian:
                {
                    var tempCampControllerArray = GameObject.FindObjectsOfType<FennodexGuardController>();
                    FennodexGuardController tempCampController   = null;
                    DirectingController tempDirectingControll=null;
                    for(int i = 0; i < tempCampControllerArray.Length; ++i)
                    {
                        tempCampController = tempCampControllerArray[i];
                        tempDirectingControll = tempCampController.GetComponent<DirectingController>();
                        if(tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                            this._blueDirectingContollerList.Add(tempDirectingControll);
                        else if(tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection)
                            this._redDirectingContollerList.Add(tempDirectingControll);
                    }
                    break;
                }
            }

            if(this._blueTeamGlowActive == true)
                StartCoroutine(GlowColor(this._blueDirectingContollerList, _blueTeamColor));

            if(this._redTeamGlowActive == true)
                StartCoroutine(GlowColor(this._redDirectingContollerList, _redTeamColor));
        }
        private void OnDestroy()
        {
            // Stops the pulses, then writes black so the collected units are left with no added
            // colour.
            StopAllCoroutines();
            for(int i = 0; i < this._blueDirectingContollerList.Count; ++i)
                this._blueDirectingContollerList[i].SetAddColor(Color.black);

            for(int i = 0; i < this._redDirectingContollerList.Count; ++i)
                this._redDirectingContollerList[i].SetAddColor(Color.black);
        }
        IEnumerator GlowColor(List<DirectingController> directingController, Color targetColor)
        {
            bool isForward = true;
            float t = 0f;
            float addValue = 0f;

            while(true)
            {
                // The step is frame time divided by _directionTime, so t covers 0 to 1 in about
                // _directionTime seconds. With 0.2 s at 60 fps each step is about 0.083, or
                // roughly 12 frames per half-pulse.
                addValue = (Time.deltaTime / this._directionTime);
                if(isForward == false)
                    addValue *= -1f;

                t += addValue;

                // Color.Lerp clamps t to 0..1, so the small overshoot past either end before the
                // direction flips shows as full colour or as black.
                for(int i =0; i < directingController.Count; ++i)
                {
                    //setColor
                    directingController[i].SetAddColor(Color.Lerp(Color.black, targetColor, t));
                }
                // Direction flips only after t has passed an end, so the glow ping-pongs until the
                // component is destroyed.
                if(t > 1f)
                    isForward = false;
                else if(t < 0f)
                    isForward = true;

                yield return null;
            }
        }


    }
}
