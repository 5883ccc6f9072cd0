/*
 * Age picker popup: the left and right buttons step an age between 1 and 50, and keep stepping
 * while held, and confirming either shows a notice or runs the caller's action and then closes.
 * Button presses only record which button is held, and Update turns a held button into repeated
 * steps on a 0.06-second cooldown. Confirm compares the age with a table threshold looked up for
 * the KOREA country code, so an age under that threshold never reaches the caller's action.
 */
using System;
using QUADABEX;

namespace FENNODEX
{
    public class AgeSelectPopup : PopupBase
    {
        private enum Parts
        {
            kConfirm = 1, 

            kPrivacyLink = 2, 

            kAge = 3, 

            kLeftButton = 11, 

            kRightButton = 12, 
        }

        private UIButton _confirm = null;

        private UIButton _privacyLink = null;

        private UILabel _ageLabel = null;

        private UIButton _leftButton = null;

        private UIButton _rightButton = null;

        private int _age = 0;

        private readonly int MIN_AGE = 1;

        private readonly int MAX_AGE = 50;

        private readonly int DEFAULT_AGE = 10;

        private System.Action _confirmAction = null;

        /// <summary>
        /// Seconds left before the next repeated step; at 0 or below, the next Update steps at
        /// once.
        /// </summary>
        private float _coolTime = 0.0f;

        private bool _leftPress = false;

        private bool _rightPress = false;

        /// <summary>
        /// Set by every press and every release so that Update does work; Update clears it once
        /// neither button is held.
        /// </summary>
        private bool _isUpdate = false;

		#region AGEPOPUP_VIRTUAL_FUNCTION
		protected override void OnInitialize()
        {
            _confirm = GetPart<UIButton>((int)Parts.kConfirm);
            EventDelegate.Add(_confirm.onClick, ConfirmAction);

            _privacyLink = GetPart<UIButton>((int)Parts.kPrivacyLink);
            EventDelegate.Add(_privacyLink.onClick, PrivacyPolicyButtonClick);

            _ageLabel = GetPart<UILabel>((int)Parts.kAge);

            _leftButton = GetPart<UIButton>((int)Parts.kLeftButton);
            UIEventListener listener = _leftButton.GetComponent<UIEventListener>();
            // onPress fires on both press and release, so OnLeftAction receives the held state
            // rather than a single click.
            listener.onPress = OnLeftAction;

            _rightButton = GetPart<UIButton>((int)Parts.kRightButton);
            listener = _rightButton.GetComponent<UIEventListener>();
            listener.onPress = OnRightAction;
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            _age = DEFAULT_AGE;
            _ageLabel.text = _age.ToString();
        }
		#endregion

        #region AGEPOPUP_PUBLIC_FUNCTION
        public void SetConfirmAction(System.Action action)
        {
            _confirmAction = action;
        }
        #endregion

        #region AGEPOPUP_PRIVATE_FUNCTION
        private void ConfirmAction()
        {
            // Below the threshold only a message popup opens, with ClosePopup as its callback, and
            // _confirmAction is skipped.
            if(_age < QUADABEX.TableInitTable.GetSnsConnectedAge((int)CountryCodeValue.KOREA))
            {
                GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString((int)TableUIStringIndex.LOGIN)
                                                                                                        , QUADABEX.TableUIString.GetUIString((int)TableUIStringIndex.TEXT_BAD_CAMPS)
                                                                                                        , QUADABEX.TableUIString.GetUIString((int)TableUIStringIndex.TEXT_CONFIRM)
                                                                                                        , ClosePopup);
                return;
            }

            if(_confirmAction != null)
            {
                _confirmAction();
            }

            ClosePopup();
        }

        /// <summary>
        /// Right wins when both buttons are held. A step fires when the cooldown is spent, then the
        /// cooldown becomes 0.06 and drains by frame time; at 60 fps it reads 0.06, 0.043, 0.027,
        /// 0.010, then -0.007, so a held button steps every fifth frame, about 12 times a second,
        /// and the first press steps at once.
        /// </summary>
        private void Update()
        {
            if(_isUpdate == false)
            {
                return;
            }

            if(_rightPress == true)
            {
                if(_coolTime <= 0.0f)
                {
                    RightAction();
                    _coolTime = 0.06f;

                    return;
                }
                else
                {
                    _coolTime -= UnityEngine.Time.deltaTime;
                }
            }
            else if(_leftPress == true)
            {
                if(_coolTime <= 0.0f)
                {
                    LeftAction();
                    _coolTime = 0.06f;

                    return;
                }
                else
                {
                    _coolTime -= UnityEngine.Time.deltaTime;
                }
            }
            else
            {
                // Releasing both buttons zeroes the cooldown, so the next press steps on its first
                // frame.
                _coolTime = 0.0f;
                _isUpdate = false;
            }
        }

        private void OnLeftAction(UnityEngine.GameObject go, bool press)
        {
            _leftPress = press;
            _isUpdate = true;
        }

        private void OnRightAction(UnityEngine.GameObject go, bool press)
        {
            _rightPress = press;
            _isUpdate = true;
        }

        private void LeftAction()
        {
            _age--;

            // Clamps at 1, so holding left at 1 keeps rewriting 1.
            if(_age < MIN_AGE)
            {
                _age = MIN_AGE;
            }

            _ageLabel.text = _age.ToString();
        }

        private void RightAction()
        {
            _age ++;

            // Stepping past 50 clamps back to 50 and shows 50+, while stepping from 49 to 50 shows
            // a plain 50; the stored age is 50 in both cases, so confirm sees 50.
            if(_age > MAX_AGE)
            {
                _age = MAX_AGE;
                _ageLabel.text = _age.ToString() + "+";
            }
            else
            {
                _ageLabel.text = _age.ToString();
            }
        }

        private void PrivacyPolicyButtonClick()
        {
            // The lowercase nation string is appended directly to the constant, with no separator
            // added here.
            string url = QUADABEX.PJConst.PERSONAL_INFOMATION_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
            UnityEngine.Application.OpenURL(url);
        }
        #endregion
    }
}
