/*
 * Draws a kingdom mark from five table numbers (pattern, pattern color, symbol, symbol color and
 * border), or switches to the no-mark object when data is missing or a lookup fails. The three
 * SetData overloads chain from KingdomData to a dictionary to plain numbers. The last one turns
 * each number into a resource name through the kingdom logo table and joins the names into three
 * sprite names. Initialize looks up the child objects once, lazily, and every path that touches
 * them runs it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FENNODEX
{
    /// <summary>
    /// 왕국 마크 모습을 표현하는 Item 입니다.
    /// </summary>
    public class KingdomMarkItem : MonoBehaviour
    {
        /// <summary>
        /// Child keys of this object; SetKingdomMarkObjectsActive keeps exactly one of the two
        /// active.
        /// </summary>
        private enum Parts
        {
            kNoKingdomMark = 1,
            kKingdomMark = 2,
        }

        /// <summary>
        /// Child keys, under the mark object, of its three sprites.
        /// </summary>
        private enum KingdomMarkParts
        {
            kPattern = 1,
            kSymbol = 2,
            kFrame = 3,
        }

        private GameObject _noKingdomMarkObject = null;
        private GameObject _kingdomMarkObject = null;
        private UISprite _patternSprite = null;
        private UISprite _symbolSprite = null;
        private UISprite _frameSprite = null;

        /// <summary>
        /// Built in SetData(int...) and applied by SetUI. A lookup failure midway can leave some
        /// names from this call and some from an earlier one, but SetUI is not reached in that
        /// case.
        /// </summary>
        private string _patternSpriteName = string.Empty;
        private string _symbolSpriteName = string.Empty;
        private string _frameSpriteName = string.Empty;

        private bool _isInitialize = false;

        /// <summary>
        /// Runs once; later calls return at the flag.
        /// </summary>
        private void Initialize()
        {
            if (this._isInitialize == true)
            {
                return;
            }

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);
            this._noKingdomMarkObject = childList[(int)KingdomMarkItem.Parts.kNoKingdomMark];
            this._kingdomMarkObject = childList[(int)KingdomMarkItem.Parts.kKingdomMark];

            Dictionary<int, UISprite> kingdomMarkChildList = TREE.GetChildList<UISprite>(this._kingdomMarkObject);
            this._patternSprite = kingdomMarkChildList[(int)KingdomMarkParts.kPattern];
            this._symbolSprite = kingdomMarkChildList[(int)KingdomMarkParts.kSymbol];
            this._frameSprite = kingdomMarkChildList[(int)KingdomMarkParts.kFrame];

            this._isInitialize = true;
        }

        public void SetData(KingdomData kingdomData)
        {            
            Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary = kingdomData.GetKingdomCurrentMarkTableNoDictionary();

            this.SetData(kingdomMarkTableNoDictionary);
        }

        public void SetData(Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary)
        {
            if (kingdomMarkTableNoDictionary == null)
            {
                QUADABEX.Debug.LogWarning("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary is null");
                this.SetNoKingdomMarkObjectActive();
                return;
            }

            // Fewer than five entries shows no mark; for example, a dictionary holding only
            // Pattern, Symbol and Border.
            if (kingdomMarkTableNoDictionary.Count < 5)
            {
                this.SetNoKingdomMarkObjectActive();
                return;
            }

            // Each missing key is logged and left at 0, and the table lookup for 0 then decides
            // whether the mark can still be drawn.
            int patternIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(QUADABEX.LogoType.Pattern))
            {
                patternIndex = kingdomMarkTableNoDictionary[QUADABEX.LogoType.Pattern];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary not contain LogoType.Pattern");
            }

            int patternColorIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(QUADABEX.LogoType.PatternColor))
            {
                patternColorIndex = kingdomMarkTableNoDictionary[QUADABEX.LogoType.PatternColor];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary not contain LogoType.PatternColor");
            }

            int symbolIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(QUADABEX.LogoType.Symbol))
            {
                symbolIndex = kingdomMarkTableNoDictionary[QUADABEX.LogoType.Symbol];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary not contain LogoType.Symbol");
            }

            int symbolColorIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(QUADABEX.LogoType.SymbolColor))
            {
                symbolColorIndex = kingdomMarkTableNoDictionary[QUADABEX.LogoType.SymbolColor];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary not contain LogoType.SymbolColor");
            }

            int frameIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(QUADABEX.LogoType.Border))
            {
                frameIndex = kingdomMarkTableNoDictionary[QUADABEX.LogoType.Border];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkItem] SetData, kingdomMarkTableNoDictionary not contain LogoType.Border");
            }

            this.SetData(patternIndex, patternColorIndex, symbolIndex, symbolColorIndex, frameIndex);
        }

        public void SetData(int patternIndex, int patternColorIndex, int symbolIndex, int symbolColorIndex, int frameIndex)
        {
            // Initialize must come before SetKingdomMarkObjectsActive, which dereferences the
            // child objects.
            this.Initialize();

            this.SetKingdomMarkObjectsActive(true);

            string patternName = string.Empty;
            string patternColorName = string.Empty;

            // Each failed lookup hides the mark and returns, so SetUI runs only when all five
            // numbers resolve.
            if (this.SetKingdomLogoResource(patternIndex, QUADABEX.LogoType.Pattern, out patternName) == false)
            {
                this.SetKingdomMarkObjectsActive(false);
                return;
            }

            if (this.SetKingdomLogoResource(patternColorIndex, QUADABEX.LogoType.PatternColor, out patternColorName) == false)
            {
                this.SetKingdomMarkObjectsActive(false);
                return;
            }

            // The sprite name is the pattern resource name followed by the color resource name;
            // for example, names "a" and "b" give "ab".
            this._patternSpriteName = patternName + patternColorName;

            // patternName and patternColorName are reused here for the symbol parts.
            if (this.SetKingdomLogoResource(symbolIndex, QUADABEX.LogoType.Symbol, out patternName) == false)
            {
                this.SetKingdomMarkObjectsActive(false);
                return;
            }

            if (this.SetKingdomLogoResource(symbolColorIndex, QUADABEX.LogoType.SymbolColor, out patternColorName) == false)
            {
                this.SetKingdomMarkObjectsActive(false);
                return;
            }

            this._symbolSpriteName = patternName + patternColorName;

            if (this.SetKingdomLogoResource(frameIndex, QUADABEX.LogoType.Border, out patternName) == false)
            {
                this.SetKingdomMarkObjectsActive(false);
                return;
            }

            // The border has no color part, so its resource name is the whole sprite name.
            this._frameSpriteName = patternName;

            this.SetUI();
        }

        /// <summary>
        /// Returns false with an empty name when the table has no entry for this number and logo
        /// type.
        /// </summary>
        private bool SetKingdomLogoResource(int index, QUADABEX.LogoType logoType, out string resourceName)
        {
            resourceName = string.Empty;
            QUADABEX.TableKingdomLogo.KingdomLogoUnitData tempKingdomLogoUnitData = QUADABEX.TableKingdomLogo.GetKingdomLogoUnitDataByTableNoAndLogoType(index, logoType);

            if (tempKingdomLogoUnitData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomMarkItem] SetKingdomLogoResource, tempKingdomLogoUnitData == null. logoType= " + logoType.ToString() + ", index= ", index);
                return false;
            }

            resourceName = tempKingdomLogoUnitData.resourceName;

            return true;
        }

        /// <summary>
        /// Can be called before any SetData because it initializes first; it shows the no-mark
        /// object.
        /// </summary>
        public void SetNoKingdomMarkObjectActive()
        {
            if (this._isInitialize == false)
            {
                this.Initialize();
            }

            this.SetKingdomMarkObjectsActive(false);
        }

        private void SetUI()
        {
            this._patternSprite.spriteName = this._patternSpriteName;
            this._symbolSprite.spriteName = this._symbolSpriteName;
            this._frameSprite.spriteName = this._frameSpriteName;

            this.SetKingdomMarkObjectsActive(true);
        }

        private void SetKingdomMarkObjectsActive(bool hasKingdomMark)
        {
            this._noKingdomMarkObject.SetActive(!hasKingdomMark);
            this._kingdomMarkObject.SetActive(hasKingdomMark);
        }
    }
}
