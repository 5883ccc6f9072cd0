/*
 * Runs one board tile. A unit-line tile has a team-coloured sprite and a pulsing "changing"
 * effect, and a building-line tile has only the summon-placement overlay. SetTileInfo creates the
 * child sprites, so it must run before the other methods. An ownership change takes two steps.
 * StartChangeTileDireting fades the effect in and then pulses it while a waiting flag is set.
 * SetTileChangedResult stores the new team and fixed state, then starts a coroutine that clears
 * the flag to end the pulse and pops in a blue or red sprite, chosen against StorageBattle's
 * allied and enemy directions.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

namespace FENNODEX
{
    public class InGameTile : MonoBehaviour
    {
        public enum TileType
        {
            None = 0,
            UnitLine,
            BuildingLine
        }

        private enum Parts
        {
            kTileSprite = 1
        }

        private const float CHANGING_DIRECTING_TILE_APPEAR_TIME = 0.3f;
        private const float CHANGING_DIRECTING_TILE_SCALE_TIME = 0.25f;
        private const float DIRECTING_TILE_APPEAR_TIME = 0.2f;

        private const string CHANGING_TILE = "season1_camp_fx_3";

        private const string BLUE_TILE = "blueteam_tile";
        private const string FIXED_BLUE_TILE = "blueteam_fixed_tile";
        private const string RED_TILE = "redteam_tile";
        private const string FIXED_RED_TILE = "redteam_fixed_tile";

        private const string CHANGE_TILE_DIRECTING_RESOURCE = "InGameTile/DirectingTile";

        private const string SUMMON_POSSIBLE_DIRECTING_RESOURCE = "InGameTile/SummonPossibleDirectingTile";

        private const string SUMMON_POSSIBLE_TILE = "ingame_Summoned_Positioning_tile_1";
        private const string SUMMON_IMPOSSIBLE_TILE = "ingame_Summoned_Positioning_tile_2";

        private tk2dSprite _tileSprite;
        private tk2dSprite _changeTileDirectingSprite;
        private tk2dSprite _summonPossibleDirectingSprite;

        private TileType _tileType;
        private LineType _lineType;
        /// <summary>
        /// Stays -1 until SetTileInfo assigns a number.
        /// </summary>
        private int _tileNo = -1;

        public TeamDirection _tileTeamDirection;

        private bool _isFixedTile;

        private bool _isInitialize;
        private bool _isWaitingTileChangeResultDirectingPlay;

        /// <summary>
        /// Holds the sprite's authored scale, so the pop animation and its final reset can return
        /// to it.
        /// </summary>
        private Vector3 _tileSpriteOriginScale = Vector3.one;

        public TileType tileType { get { return _tileType; } }
        public LineType lineType { get { return _lineType; } }
        public int tileNo { get { return _tileNo; } }

        public TeamDirection tileTeamDirection { get { return _tileTeamDirection; } }

        public bool isFixedTile { get { return _isFixedTile; } }

        public bool isWaitingTileChangeResultDirectingPlay { get { return _isWaitingTileChangeResultDirectingPlay; } }

        /// <summary>
        /// Child 1 becomes the main tile sprite, and both overlay prefabs are created as children
        /// of this tile.
        /// </summary>
        private void InitializeUnitType()
        {
            // This setup runs once per tile, so later SetTileInfo calls only reset visibility.
            if (_isInitialize == true)
                return;

            Dictionary<int, GameObject> obj = TREE.GetChildList<GameObject>(gameObject);
            _tileSprite = obj[(int)Parts.kTileSprite].GetComponent<tk2dSprite>();
            _tileSpriteOriginScale = _tileSprite.transform.localScale;

            _changeTileDirectingSprite = ResourceLoader.CreatePrefab(CHANGE_TILE_DIRECTING_RESOURCE, transform).
                GetComponentInChildren<tk2dSprite>();

            _summonPossibleDirectingSprite = ResourceLoader.CreatePrefab(SUMMON_POSSIBLE_DIRECTING_RESOURCE, transform).
                GetComponentInChildren<tk2dSprite>();

            _isInitialize = true;
        }

        /// <summary>
        /// Building-line tiles never create _tileSprite or _changeTileDirectingSprite, so the
        /// change-effect and result methods need a unit-line tile.
        /// </summary>
        private void InitializeBuildingType()
        {
            if (_isInitialize == true)
                return;

            _summonPossibleDirectingSprite = ResourceLoader.CreatePrefab(SUMMON_POSSIBLE_DIRECTING_RESOURCE, transform).
                GetComponentInChildren<tk2dSprite>();

            _isInitialize = true;
        }

        public void SetTileInfo(TileType tileType_, LineType lineType_, int tileNo_)
        {
            _tileType = tileType_;
            _lineType = lineType_;
            _tileNo = tileNo_;

            switch(_tileType)
            {
                case TileType.UnitLine:
                    InitializeUnitType();
                    // A unit tile stays hidden until a change result gives it a team sprite.
                    _tileSprite.gameObject.SetActive(false);
                    _changeTileDirectingSprite.gameObject.SetActive(false);
                    break;
                case TileType.BuildingLine:
                    InitializeBuildingType();
                    break;
            }
            _summonPossibleDirectingSprite.gameObject.SetActive(false);
        }

        public void SetSummonTileDirecting(bool isPossible)
        {
            _summonPossibleDirectingSprite.gameObject.SetActive(true);

            // Only the sprite name differs between the possible and impossible placement overlays.
            string spriteName = isPossible ? SUMMON_POSSIBLE_TILE : SUMMON_IMPOSSIBLE_TILE;

            _summonPossibleDirectingSprite.SetSprite(spriteName);
        }

        public void SummonTileDirectingOFF()
        {
            _summonPossibleDirectingSprite.gameObject.SetActive(false);
        }

        public void StartChangeTileDireting()
        {
            // A second call while the pulse is running is ignored, so the animation is not
            // restarted in the middle.
            if (_isWaitingTileChangeResultDirectingPlay == true)
                return;

            // Stopping by name before starting keeps at most one copy of this coroutine running.
            StopCoroutine("WaitingTileChangeResultDirection");
            StartCoroutine("WaitingTileChangeResultDirection");
        }

        private IEnumerator WaitingTileChangeResultDirection()
        {
            // Only SetTileChangedResultDirection clears this flag, and the pulse loop below runs
            // until it does.
            _isWaitingTileChangeResultDirectingPlay = true;

            Color tempColor = new Color(1f, 1f, 1f, 0f);
            _changeTileDirectingSprite.SetSprite(CHANGING_TILE);
            _changeTileDirectingSprite.color = tempColor;
            _changeTileDirectingSprite.transform.localScale = Vector3.one;
            _changeTileDirectingSprite.gameObject.SetActive(true);

            float timer = 0;
            // The alpha fades to 0.7 over 0.3 seconds. At 60 fps each frame adds about 0.056 to
            // timer, so this takes about 18 frames. The loop exits with timer above 1, so the
            // first pulse pass sets its target right away.
            while (timer <= 1)
            {
                timer += Time.deltaTime / CHANGING_DIRECTING_TILE_APPEAR_TIME;
                tempColor.a = Mathf.Lerp(0f, 0.7f, timer);
                _changeTileDirectingSprite.color = tempColor;
                yield return null;
            }

            Vector3 targetScale = Vector3.one;
            bool isScaleUp = true;
            while (_isWaitingTileChangeResultDirectingPlay == true)
            {
                // Each time timer passes 1 the target flips between double size and normal size.
                // The first target is double size.
                if (timer > 1)
                {
                    targetScale = isScaleUp ? Vector3.one * 2 : Vector3.one;
                    isScaleUp = !isScaleUp;
                    timer = 0;
                }
                timer += Time.deltaTime / CHANGING_DIRECTING_TILE_SCALE_TIME;
                // The lerp runs from the current scale, and t grows each frame, so each leg
                // reaches its target in about 0.25 seconds.
                _changeTileDirectingSprite.transform.localScale = Vector3.Lerp(_changeTileDirectingSprite.transform.localScale, targetScale, timer);
                yield return null;
            }
            // The effect is hidden on the first frame after the flag is cleared.
            _changeTileDirectingSprite.gameObject.SetActive(false);
        }

        public void SetTileChangedResult(TeamDirection teamDirection_, bool isFixedTile_)
        {
            _tileTeamDirection = teamDirection_;
            _isFixedTile = isFixedTile_;

            // Restarting lets a newer result replace a fade that is still running.
            StopCoroutine("SetTileChangedResultDirection");
            StartCoroutine("SetTileChangedResultDirection");
        }

        private IEnumerator SetTileChangedResultDirection()
        {
            // Clearing the flag here makes the pulse coroutine leave its loop on its next frame
            // and hide the effect.
            _isWaitingTileChangeResultDirectingPlay = false;

            string spriteName = string.Empty;
            // A direction that matches neither team leaves the tile sprite as it was and ends the
            // coroutine without animating.
            if (_tileTeamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
            {
                spriteName = _isFixedTile ? FIXED_BLUE_TILE : BLUE_TILE;
            }
            else if (_tileTeamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection)
            {
                spriteName = _isFixedTile ? FIXED_RED_TILE : RED_TILE;
            }
            else 
            {
                yield break;
            }

            _tileSprite.SetSprite(spriteName);
            _tileSprite.transform.localScale = _tileSpriteOriginScale;
            // An already visible tile fades from 0.5 rather than 0, so changing colour does not
            // flash to transparent.
            float startAlpha = _tileSprite.gameObject.activeInHierarchy ? 0.5f : 0f;
            Color tempColor = new Color(1f, 1f, 1f, startAlpha);
            _tileSprite.color = tempColor;
            _tileSprite.gameObject.SetActive(true);

            float scaleTweenTime = 0.15f;
            // The two tweens chain: the first grows the sprite to 1.1 times its size over 0.15
            // seconds, and the second waits 0.15 seconds and then shrinks it back.
            iTween.ScaleTo(_tileSprite.gameObject, iTween.Hash("scale", _tileSpriteOriginScale * 1.1f, "islocal", true,
                "time", scaleTweenTime, "easetype", iTween.EaseType.easeInOutCubic));
            iTween.ScaleTo(_tileSprite.gameObject, iTween.Hash("scale", _tileSpriteOriginScale, "islocal", true,
                "time", scaleTweenTime, "delay", scaleTweenTime, "easetype", iTween.EaseType.easeInOutCubic));

            float timer = 0;
            // Alpha reaches 1 over the same 0.3 seconds that the two 0.15-second tweens take
            // together.
            while (timer <= 1)
            {
                timer += Time.deltaTime / CHANGING_DIRECTING_TILE_APPEAR_TIME;
                tempColor.a = Mathf.Lerp(startAlpha, 1f, timer);
                _tileSprite.color = tempColor;
                yield return null;
            }

            // The scale is reset to the original in case the tweens left it slightly off.
            _tileSprite.transform.localScale = _tileSpriteOriginScale;
        }
    }
}
