/*
 * Renames the player in two steps. In the input step the player types a name and asks the server
 * to check it; any edit clears the check, and OK only moves on once a check has succeeded and the
 * local rules pass again. In the confirm step, OK compares the user's wealth with the price of the
 * shop item named by the init table, then sends the name. On reply it blocks UI events and loads
 * the Login scene. SetUI redraws the parts from _currentState and _isCheckNick after each change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class ChangeNamePopup : QUADABEX.PopupBase
    {
        /// <summary>
        /// Values index the inherited parts collection. SetUI toggles kInputPart and kConfirmPart
        /// so only one step shows at a time.
        /// </summary>
        private enum Parts
        {
            kInputPart              = 1,
            kConfirmPart            = 2,
            kCheckNickButton        = 3,
            kCheckNickMark          = 4,
            kOkButton               = 10,
        }

        private enum InputParts
        {
            kNameInput              = 1,
        }

        private enum ConfirmParts
        {
            kChangeInfomationLabel  = 1,
        }

        private enum OkButtonParts
        {
            kWealthTypeSprite       = 1,
            kWealthTypeValue        = 2,
            kLock                   = 3,
        }

        private enum State
        {
            kInputName,
            kConfirm,
        }

        /// <summary>
        /// Sprite names for the check mark after a check attempt, one for a passed check and one
        /// for a failed one.
        /// </summary>
        private const string CHECK_NICK_MARK_OK = "checkbox_bg_1";
        private const string CHECK_NICK_MARK_ERROR = "checkbox_bg_2";

        private UIInput _nameInput = null;
        private UILabel _changeInformationLabel = null;

        private UISprite _wealthTypeSprite = null;
        private UILabel _wealthValueLabel = null;

        private string _newName = string.Empty;
        private GameObject _okBtnLock = null;
        private UIButton _checkNickBtn = null;
        private GameObject _checkNickLock = null;
        private UISprite _checkNickMark = null;

        private int _userNickNameMinLength = 0;
        private int _userNickNameMaxLength = 0;
        private State _currentState = State.kInputName;
        private QUADABEX.TableShopItemData _nameChangeShopItemTableData = null;

        /// <summary>
        /// True only after the server accepted the text now in the input. NickInputChange and
        /// OpenPopup reset it.
        /// </summary>
        private bool _isCheckNick = false;

        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> partDictionary = null;

            partDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kInputPart]);
            _nameInput = partDictionary[(int)InputParts.kNameInput].GetComponent<UIInput>();

            EventDelegate.Add(_nameInput.onChange, NickInputChange);

            partDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kConfirmPart]);
            _changeInformationLabel = partDictionary[(int)ConfirmParts.kChangeInfomationLabel].GetComponent<UILabel>();

            partDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kOkButton]);
            UIButton okBtn = GetPart<UIButton>(Parts.kOkButton);

            EventDelegate.Add(okBtn.onClick, OkButtonClick);
            _wealthTypeSprite = partDictionary[(int)OkButtonParts.kWealthTypeSprite].GetComponent<UISprite>();
            _wealthValueLabel = partDictionary[(int)OkButtonParts.kWealthTypeValue].GetComponent<UILabel>();
            _okBtnLock = partDictionary[(int)OkButtonParts.kLock];

            _checkNickBtn = GetPart<UIButton>(Parts.kCheckNickButton);
            EventDelegate.Add(_checkNickBtn.onClick, CheckNickNameButtonClick);
            // The check button's child named Lock is shown once the name has been checked.
            _checkNickLock = _checkNickBtn.transform.Find("Lock").gameObject;
            _checkNickMark = GetPart<UISprite>(Parts.kCheckNickMark);

            // Row 1 of the init table gives the length limits and the shop item whose wealth type
            // and value appear on OK and are compared with the user's wealth on confirm.
            QUADABEX.TableInitTableData tableInitData = QUADABEX.TableInitTable.GetData(1);
            _userNickNameMinLength = tableInitData.nickNameLimitMin;
            _userNickNameMaxLength = tableInitData.nickNameLimitMax;
            _nameChangeShopItemTableData = QUADABEX.TableShopItem.GetData(tableInitData.nickNameChangeCandy);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // The input text is not cleared here, so a reopened popup needs a new check before OK
            // works.
            _isCheckNick = false;

            _currentState = State.kInputName;
            _checkNickMark.gameObject.SetActive(false);

            SetUI();

        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        private void SetUI()
        {
            parts[(int)Parts.kInputPart].SetActive(_currentState == State.kInputName);
            parts[(int)Parts.kConfirmPart].SetActive(_currentState == State.kConfirm);

            switch (_currentState)
            {
                case State.kInputName:
                    {
                        // Before a check, OK shows its lock; after a check, the check button shows
                        // its lock instead.
                        _checkNickLock.SetActive(_isCheckNick);
                        _okBtnLock.SetActive(!_isCheckNick);
                        _checkNickMark.spriteName = _isCheckNick ? CHECK_NICK_MARK_OK : CHECK_NICK_MARK_ERROR;
                    }
                    break;

                case State.kConfirm:
                    {
                        // UI string 355 is a format that receives the new name as its first
                        // argument.
                        _changeInformationLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(355), _newName);
                    }
                    break;
            }
            // The price icon and value are refreshed on every SetUI call, in both states.
            _wealthTypeSprite.spriteName = QUADABEX.PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[_nameChangeShopItemTableData.wealthType];
            _wealthValueLabel.text = Util.GetPriceStringFromValue(_nameChangeShopItemTableData.wealthValue);
        }

        private void NickInputChange()
        {
            // Any edit cancels an earlier check and returns to the input step.
            _isCheckNick = false;
            _currentState = State.kInputName;
            _checkNickMark.gameObject.SetActive(false);
            SetUI();
        }

        private void CheckNickNameButtonClick()
        {
            _checkNickMark.gameObject.SetActive(true);

            // A second check on already checked text repeats UI string 934 with the failure sound
            // and sends no request.
            if (_isCheckNick)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(934), "Sound/Se/", "failure_sound");
                return;
            }

            string orgNickName = GSingleton<StorageUser>.instance.userData.nickName;
            string inputTempNickName = _nameInput.value;

            bool isError = false;
            string tempStr = string.Empty;
            string soundName = "failure_sound";

            // Checks run in order and each failure overwrites tempStr, so the last failure sets
            // the message. With a minimum of 2, an empty input fails both the empty test and the
            // length test, and string 468 is shown.
            if (string.IsNullOrEmpty(inputTempNickName))
            {
                tempStr = QUADABEX.TableUIString.GetUIString(467);
                isError = true;
            }

            if (inputTempNickName.Length < _userNickNameMinLength || inputTempNickName.Length > _userNickNameMaxLength)
            {
                tempStr = string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength);
                isError = true;
            }

            if (orgNickName.Equals(inputTempNickName))
            {
                tempStr = QUADABEX.TableUIString.GetUIString(584);
                isError = true;
            }

            if (isError)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(tempStr, "Sound/Se/", soundName);
                SetUI();
                return;
            }

            // 닉네임 체크 하기
            GameInfoNetManager.ReceiveNickCheck receiveNickCheck = (hasPunctuation, hasWhitespace, hasProhibitedWord, invalidLength, duplicated) =>
            {
                // The reply applies only while the input still holds the name that was sent.
                if (_nameInput.value != inputTempNickName)
                {
                    return;
                }

                // isError is still false here, because local errors return earlier. Each flag that
                // is set overwrites the message, so duplicated wins over invalidLength when both
                // are set.
                if (hasPunctuation == true)
                {
                    isError = true;
                    tempStr = QUADABEX.TableUIString.GetUIString(902);
                }
                
                if (hasWhitespace == true)
                {
                    isError = true;
                    tempStr = QUADABEX.TableUIString.GetUIString(902);
                }

                if (hasProhibitedWord == true)
                {
                    isError = true;
                    tempStr = QUADABEX.TableUIString.GetUIString(902);
                }

                if (invalidLength == true)
                {
                    isError = true;
                    tempStr = string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength);
                }

                if (duplicated == true)
                {
                    isError = true;
                    tempStr = QUADABEX.TableUIString.GetUIString(584);
                }

                // Only a reply with no flags marks the name checked and switches to the success
                // sound.
                if (isError == false)
                {
                    _isCheckNick = true;
                    tempStr = QUADABEX.TableUIString.GetUIString(934);
                    soundName = "success_sound";
                }

                FENNODEXUtil.OnToastMessageAndEffectSound(tempStr, "Sound/Se/", soundName);

                SetUI();
            };

            GSingleton<GameInfoNetManager>.instance.RequestNickCheck(inputTempNickName, receiveNickCheck);
        }

        private void OkButtonClick()
        {
            // OK is refused until a server check has succeeded.
            if(_isCheckNick == false)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(583), "Sound/Se/", "failure_sound");
                return;
            }

            switch (_currentState)
            {
                case State.kInputName:
                    {
                        // The local rules are checked again. Unlike the check button, each failure
                        // returns at once, so the first failure decides the message.
                        string orgNickName = GSingleton<StorageUser>.instance.userData.nickName;
                        string inputTempNickName = _nameInput.value;

                        //입력받은 문자열이 없을 경우
                        if (string.IsNullOrEmpty(inputTempNickName) == true)
                        {
                            FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(467), "Sound/Se/", "failure_sound");
                            return;
                        }

                        if (inputTempNickName.Length < _userNickNameMinLength || inputTempNickName.Length > _userNickNameMaxLength)
                        {
                            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength), "Sound/Se/", "failure_sound");

                            return;
                        }


                        if (orgNickName.Equals(inputTempNickName))
                        {
                            FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(584), "Sound/Se/", "failure_sound");
                            return;
                        }

                        // _newName is what the confirm step shows and sends. An edit in the
                        // meantime returns to the input step through NickInputChange.
                        _currentState = State.kConfirm;
                        _newName = inputTempNickName;
                        SetUI();
                    }
                    break;
                    
                case State.kConfirm:
                    {
                        // Wealth is read as ulong and the price is cast to ulong. With 50 held and
                        // a price of 100, no request is sent and string 702 names the wealth that
                        // is short.
                        ulong currentWealthValue = GSingleton<StorageUser>.instance.GetUserWealthQuantity(_nameChangeShopItemTableData.wealthType);
                        if (currentWealthValue < (ulong)_nameChangeShopItemTableData.wealthValue)
                        {
                            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(_nameChangeShopItemTableData.wealthType)), "Sound/Se/", "failure_sound");

                            return;
                        }

                        GSingleton<GameInfoNetManager>.instance.RequestNickSet(_newName, () => 
                        {
                            // After the server sets the name, UI events are blocked and the Login
                            // scene is loaded.
                            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.None);
                            QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Login, true);
                        });
                    }
                    break;
            }
        }
    }

}
