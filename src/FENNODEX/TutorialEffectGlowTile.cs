/*
 * Makes a range of tutorial board tiles pulse in colour. Awake selects every InGameTile in the
 * scene whose line type and tile type match the serialized ones and whose tile number lies in the
 * inclusive start-to-end range. It gathers the renderers under those tiles and starts an endless
 * coroutine that lerps their material colour between black and _tileGlowColor. OnDestroy stops the
 * coroutine and sets the colours back to black.
 */
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    public class TutorialEffectGlowTile : MonoBehaviour
    {
        [SerializeField]
        private LineType _glowTileLineType;
        [SerializeField]
        private InGameTile.TileType _glowTileType;
        /// <summary>
        /// Start and end are inclusive: with start 3 and end 5, tiles 3, 4 and 5 glow, and a start
        /// above the end selects none.
        /// </summary>
        [SerializeField]
        [Range(0, 13)]
        private int _glowStartTileNo                = 0;
        [SerializeField]
        private Color _tileGlowColor                = Color.white;
        [SerializeField]
        [Range(0, 13)]
        private int _glowEndTileNo                  = 13;
        [SerializeField]
        private float _directionTime                = 0.2f;  //< 최초 0부터 1까지 이동하는 시간
        private List<InGameTile> _tileList          = new List<InGameTile>();
        private List<Renderer> _tileRendererList    = new List<Renderer>();
        
        // Use this for initialization
        private void Awake()
        {
            this.Setup();
        }

        private void Setup()
        {
            this._tileList.Clear();
            this._tileRendererList.Clear();
            var tempInGameTileList = GameObject.FindObjectsOfType<InGameTile>();
            InGameTile tempTile = null;
            for(int i = 0; i < tempInGameTileList.Length; ++i)
            {
                tempTile = tempInGameTileList[i];
                if(tempTile.lineType != this._glowTileLineType)
                    continue;

                if(tempTile.tileType != this._glowTileType)
                    continue;

                if(tempTile.tileNo < this._glowStartTileNo)
                    continue;

                if(tempTile.tileNo > this._glowEndTileNo)
                    continue;

                this._tileList.Add(tempTile);
            }

            Renderer[] tempRenderers = null;
            for(int i = 0; i < this._tileList.Count; ++i)
            {
                tempTile = this._tileList[i];
                // A tile with no renderer under it is logged and skipped; the other tiles still
                // glow.
                tempRenderers = tempTile.GetComponentsInChildren<Renderer>();
                if(tempRenderers.Length == 0)
                {
                    QUADABEX.Debug.LogWarning("[TutorialEffectGlowTile] Setup, tempRenderers.Length == 0.");
                    continue;
                }

                this._tileRendererList.AddRange(tempRenderers);
            }
            // Started by name, so it runs the parameterless GlowColor below.
            StartCoroutine("GlowColor");
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            for(int i = 0; i < this._tileRendererList.Count; ++i)
            {
                // Renderer.material refers to the renderer's own material instance, so only these
                // renderers turn black, not others sharing the asset.
                this._tileRendererList[i].material.color = Color.black;
            }
        }


        IEnumerator GlowColor()
        {
            bool isForward = true;
            float t = 0f;
            float addValue = 0f;

            while(true)
            {
                // Same ping-pong as the placement glow: t moves by deltaTime / _directionTime,
                // flips after passing 0 or 1, and Color.Lerp clamps the overshoot.
                addValue = (Time.deltaTime / this._directionTime);
                if(isForward == false)
                    addValue *= -1f;

                t += addValue;

                for(int i =0; i < this._tileRendererList.Count; ++i)
                {
                    this._tileRendererList[i].material.color = Color.Lerp(Color.black, this._tileGlowColor, t);
                }
                if(t > 1f)
                    isForward = false;
                else if(t < 0f)
                    isForward = true;
                yield return null;
            }
        }
    }
}
