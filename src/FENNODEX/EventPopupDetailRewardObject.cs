/*
 * Renders one reward slot of the event detail panel: the item icon, reward count, received and
 * in-progress states, an optional name banner and an optional description image. The owning panel
 * calls Initialize once, then SetData on each redraw, then either SetItemNameOutLineColor or
 * ActivateItemName, and SetPrefabAction. Clicks on the tooltip button are forwarded to that action
 * together with this slot.
 */
using UnityEngine;
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
    public class EventPopupDetailRewardObject : MonoBehaviour
    {
        #region Define
        /// <summary>
        /// Child keys looked up in Initialize. Background and ItemTitleBG are optional; every other
        /// key must exist.
        /// </summary>
        private enum Parts
        {
           Background           = 0,
			  IconTexture			 = 1,
			  CountLabel			 = 2,
			  ReceivedObject		 = 3,
			  IconOppacityObj		 = 4,
           TooltipButton     = 5,
           ItemTitle            = 6,
           ItemTitleBG          = 7,
           DescriptionImage     = 10,
        }

        


        #endregion


        #region Var
        private Dictionary<int, GameObject> _parts;
        private UISprite _background;
        private UITexture _iconTexture;
        private GameObject _iconOppacity;
        private UIButton _packInfoTooltipOpenBtn;

        private UILabel _countLabel;
        private GameObject _receivedObject;

        private UITexture _descriptionImage;

        private UILabel _itemTitle;
        private UISprite _itemTitleBG;

        /// <summary>
        /// Sprite names for the slot background. PROGRESS_BG marks the tier being worked on that
        /// has not yet been claimed.
        /// </summary>
        private readonly string DEFAULT_BG = "event_reward_bg_1";
        private readonly string PROGRESS_BG = "event_reward_bg_2";

        private string _mainIconFullPath = string.Empty;
        private string _descriptionImageTextureFullPath = string.Empty;



        /// <summary>
        /// Shop item row for the reward code; when it is null, SetData hides the slot.
        /// </summary>
        private QUADABEX.TableShopItemData _shopItemTableData;

        private int _rewardCount;
        private bool _isProgress;
        private bool _isReceived;

        private System.Action<EventPopupDetailRewardObject> _iconButtonAction;


        private bool _isInitialize = false;


        #endregion


        protected Dictionary<int, GameObject> parts
        {
            get { return _parts; }
        }

		  public QUADABEX.TableShopItemData shopItemTableData
        {
            get {return _shopItemTableData; }
        }


//Scene에 먼저 다 생성해 놓고 for문으로 돌려 객체 세팅하는 방식
		  public void Initialize()
        {
            // Runs only once. SetData does not call it, so the owner must call it before the first
            // SetData.
            if (_isInitialize)
            {
                return;
            }

            _parts = TREE.GetChildList<GameObject>(this.gameObject);


            if (_parts.ContainsKey((int)Parts.Background))
            {
                _background = _parts[(int)Parts.Background].GetComponent<UISprite>();
            }

            _iconTexture			= _parts[(int)Parts.IconTexture].GetComponent<UITexture>();
            _packInfoTooltipOpenBtn = _parts[(int)Parts.TooltipButton].GetComponent<UIButton>();
            EventDelegate.Add(_packInfoTooltipOpenBtn.onClick, IconButtonAction);

            _iconOppacity		= _parts[(int)Parts.IconOppacityObj]; 
            _countLabel			= _parts[(int)Parts.CountLabel].GetComponent<UILabel>();
            _receivedObject		= _parts[(int)Parts.ReceivedObject];
            _descriptionImage   = _parts[(int)Parts.DescriptionImage].GetComponent<UITexture>();

            _itemTitle = _parts[(int)Parts.ItemTitle].GetComponent<UILabel>();

            if (_parts.ContainsKey((int)Parts.ItemTitleBG))
            {
                _itemTitleBG = _parts[(int)Parts.ItemTitleBG].GetComponent<UISprite>();
            }
            
            // The item name starts hidden and only appears when a color is set through
            // SetItemNameOutLineColor.
            _itemTitle.gameObject.SetActive(false);

            if (_itemTitleBG != null)
            {
                _itemTitleBG.gameObject.SetActive(false);
            }




            _isInitialize = true;


        }


		  /// <summary>
		  /// Stores the values and looks up the shop item. When the code has no row, the whole slot
		  /// is hidden and the redraw is skipped.
		  /// </summary>
		  public void SetData(string iconFullPath, int table801No, int rewardCount, bool isProgress, bool isReceived, string descriptionImageFullPath)
        {
           

            _mainIconFullPath = iconFullPath;

            _shopItemTableData = TableShopItem.GetData(table801No);
            _rewardCount = rewardCount;
            _isProgress = isProgress;
            _isReceived= isReceived;

            _descriptionImageTextureFullPath = descriptionImageFullPath;

            this.gameObject.SetActive(_shopItemTableData != null);


            if (_shopItemTableData == null)
            {
                return;
            }

            _itemTitle.text = _shopItemTableData.name;

            SetUI();

        }


        /// <summary>
        /// Shows the name and tints its outline and, when present, the banner behind it.
        /// </summary>
        public void SetItemNameOutLineColor(Color outlineColor, Color bgColor)
        {
            this.ActivateItemName(true);
            _itemTitle.effectColor = outlineColor;

            if (_itemTitleBG != null)
            {
                _itemTitleBG.color = bgColor;
            }
            
        }
         
        public void ActivateItemName(bool isActive)
        {
           _itemTitle.gameObject.SetActive(isActive);

            if (_itemTitleBG != null)
            {
                _itemTitleBG.gameObject.SetActive(isActive);
            }
        }

        private void SetUI()
        {
            string countText = string.Empty;


            if (_background != null)
            {
                // Example: isProgress true with isReceived false gives PROGRESS_BG; once the
                // reward is received, the slot falls back to DEFAULT_BG.
                _background.spriteName = _isProgress && !_isReceived ? PROGRESS_BG : DEFAULT_BG;
            }



            _iconTexture.gameObject.SetActive(true);
            _iconTexture.mainTexture = ResourceLoader.LoadResource<Texture>(_mainIconFullPath);

			
            // Once the reward is received, the count text stays empty and the dimming and received
            // marks are shown.
            if (!_isReceived)
            {
                // Packs, cards and Special rewards get an "x" prefix, so a count of 3 shows as "x"
                // plus the formatted 3. Other types show the formatted number alone.
                if (FENNODEXUtil.IsPack(_shopItemTableData.wealthType))
                {
                    countText = "x" + Util.GetPriceStringFromValue(_rewardCount);
                }
                else
                {
                    switch (_shopItemTableData.wealthType)
                    {
                        default:
                            countText = Util.GetPriceStringFromValue(_rewardCount);
                            break;
                        case WealthType.Card:
                        case WealthType.Special:
                            countText = "x" + Util.GetPriceStringFromValue(_rewardCount);
                            break;

                    }
                }
            }





            _iconOppacity.SetActive(_isReceived);
            _countLabel.text = countText;
            _receivedObject.SetActive(_isReceived);


            // A value of "-1" from the table is treated like an empty path and hides the
            // description image.
            if (string.IsNullOrEmpty(_descriptionImageTextureFullPath) || _descriptionImageTextureFullPath == "-1")
            {
                _descriptionImage.gameObject.SetActive(false);
            }
            else
            {
                _descriptionImage.gameObject.SetActive(true);

                QUADABEX.Debug.LogWarning("_descriptionImageTextureFullPath : " + _descriptionImageTextureFullPath);

                Texture descImgTexture = ResourceLoader.LoadResource<Texture>(_descriptionImageTextureFullPath);
                _descriptionImage.mainTexture = descImgTexture;
            }
                
        }


        public void SetPrefabAction(System.Action<EventPopupDetailRewardObject> iconButtonAction)
        {
            _iconButtonAction = iconButtonAction;
        }


        /// <summary>
        /// Does nothing until SetPrefabAction has supplied a callback.
        /// </summary>
        private void IconButtonAction()
        {
            if (_iconButtonAction != null)
            {
                _iconButtonAction(this);
            }
            
        }





    }




}
