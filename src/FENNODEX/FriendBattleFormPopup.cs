/*
 * Drives the friend battle form in two modes chosen by SetPopup. In request mode the user steps
 * through ladder tiers with the arrow buttons, types a message and opens a friendly match request;
 * tiers above the given maximum are shown greyed. In receive mode the arrows and input are hidden,
 * and the battle button accepts an invitation using the token and sequence given earlier through
 * SetTokenData. RefreshDioramaMap redraws the tier name, logo and map texture and plays the popup
 * tween whenever the tier changes.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    public class FriendBattleFormPopup : PopupBase {
        public enum FriendBattlePopupType {
            kNONE = 0,
            kRequestPopup,
            kReceivePopup,
        }
		/// <summary>
		/// Indices used with GetPart; the values are grouped by area of the popup.
		/// </summary>
		private enum Parts {
            kInputBox = 1,
            kBattleMessage,
            kWorldName,
            kBattleButton = 11,
            kMapDiorama = 21,
            kLogo,
            kTo = 31,
            kFrom,
            kLeftMapButton = 41,
            kRightMapButton
        }

        UIInput _inputBox;
        UILabel _battleMessage;
        UILabel _worldName;
        UIButton _battleButton;
        UITexture _dioramaMap;
        UISprite _logoSprite;
        UIButton _leftButton, _rightButton;
        UIPlayTween _playTween;

        LadderTier _currentSelectTier;
        LadderTier _maxTier;
        UILabel _toNickName, _fromNickName;

        FriendBattlePopupType _popupType = FriendBattlePopupType.kNONE;

        /// <summary>
        /// Token and sequence of a received invitation; receive mode sends them when accepting.
        /// </summary>
        ulong _receivedSequence = 0;
        string _receivedToken = string.Empty;

        /// <summary>
        /// Blocks repeated match requests; it is set on request and cleared three seconds later by
        /// ActivateRequestBattle.
        /// </summary>
        bool _isRequestBattle = false;

        protected override void OnInitialize() {
			_inputBox = GetPart<UIInput>( (int)Parts.kInputBox );
			_battleMessage = GetPart<UILabel>( (int)Parts.kBattleMessage );
			_worldName = GetPart<UILabel>( (int)Parts.kWorldName );
            _battleButton = GetPart<UIButton>( (int)Parts.kBattleButton );
            EventDelegate.Add( _battleButton.onClick, RequestFriendMatching );

            _dioramaMap = GetPart<UITexture>( (int)Parts.kMapDiorama );
            _logoSprite = GetPart<UISprite>( (int)Parts.kLogo );

            _toNickName = GetPart<UILabel>( (int)Parts.kTo );
            _fromNickName = GetPart<UILabel>( (int)Parts.kFrom );

            _leftButton = GetPart<UIButton>( (int)Parts.kLeftMapButton );
            _rightButton = GetPart<UIButton>( (int)Parts.kRightMapButton );
            EventDelegate.Add( _leftButton.onClick, MapChangeLeft );
            EventDelegate.Add( _rightButton.onClick, MapChangeRight );

            _playTween = GetComponent<UIPlayTween>( );
		}

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true) {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }

        public void SetPopup(FriendBattlePopupType type, string toNick, string fromNick, LadderTier tier, LadderTier maxTier = LadderTier.NONE) {
            _popupType = type;

			// The nickname labels are fetched again here before their text is set.
			_toNickName = GetPart<UILabel>( (int)Parts.kTo );
			_fromNickName = GetPart<UILabel>( (int)Parts.kFrom );
            _toNickName.text = toNick;
            _fromNickName.text = fromNick;
            _currentSelectTier = tier;
            _maxTier = maxTier;

            // Request mode shows the map arrows and input box and hides the fixed message label;
            // receive mode does the reverse.
            bool enable = (type == FriendBattlePopupType.kRequestPopup) ? true : false;
            _leftButton.gameObject.SetActive( enable );
            _rightButton.gameObject.SetActive( enable );
            _inputBox.gameObject.SetActive( enable );
            _battleMessage.gameObject.SetActive( !enable );

            RefreshDioramaMap();
        }

        public void SetTokenData(string token, ulong seq) {
            _receivedToken = token;
            _receivedSequence = seq;
        }

        public void RefreshDioramaMap() {
            var ladderTierTableData = TableLadderTier.GetData((int)_currentSelectTier);
            // When the tier has no table row, it logs and returns, leaving the previous map on
            // screen.
            if (ladderTierTableData == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[MapInfoPage] SetUI, ladderTierTableData is null. tableNo= ", (int)_currentSelectTier);
                return;
            }

            _worldName.text = FENNODEXUtil.GetTierName(_currentSelectTier);
            _logoSprite.spriteName = ladderTierTableData.lobbyResourceIPIcon;
			var resourceName = ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName;
            _dioramaMap.mainTexture = ResourceLoader.LoadResource<Texture>(resourceName, true);

            if(_popupType == FriendBattlePopupType.kRequestPopup) {
                // In request mode a tier above _maxTier is drawn grey; the logo below copies the
                // same tint.
                _dioramaMap.color = _currentSelectTier > _maxTier ? Color.gray : Color.white;
            } else {
                _dioramaMap.color = Color.white;
            }
            _logoSprite.color = _dioramaMap.color;

            _playTween.Play( true );
        }

        public override void ClosePopup() {
            base.ClosePopup();
        }

        void MapChangeLeft() {
            // Tiers are clamped from Show6 up to Show1 by enum value; stepping past either end
            // keeps the current end and still redraws.
            _currentSelectTier--;
            if(_currentSelectTier < LadderTier.Show6) {
                _currentSelectTier = LadderTier.Show6;
            }
            RefreshDioramaMap();
        }

        void MapChangeRight() {
            _currentSelectTier++;
            if(_currentSelectTier > LadderTier.Show1) {
                _currentSelectTier = LadderTier.Show1;
            }
            RefreshDioramaMap();
        }

        void RequestFriendMatching() {
            if(_popupType == FriendBattlePopupType.kRequestPopup) {
                // A request is only sent when the user's kingdom number is positive; otherwise the
                // click does nothing.
                if(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() <= 0) {
                    return;
                }

                // While a request from the last three seconds is pending, a toast is shown and no
                // new request is sent.
                if(_isRequestBattle == true) {
                    MonoSingleton<ToastMessage>.instance.SetMessage("Already in request battle.", 0.75f);
                    return;
                }
                    // The request carries the selected tier and the typed message, or the fixed
                    // string "730" when the input is empty.
                    MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizeFriendMatchOpen(BattleModeType.FriendshipBattle,
                        MatchmakingProtocol.Target.USER, GSingleton<StorageUser>.instance.userData.userNo , _currentSelectTier, string.IsNullOrEmpty(_inputBox.value) ? "730" : _inputBox.value);
                    // ActivateRequestBattle is called by name three seconds later to allow another
                    // request.
                    Invoke( "ActivateRequestBattle", 3 );
                _isRequestBattle = true;
                } else {
                // Receive mode accepts using the token and sequence stored by SetTokenData.
                MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizedFriendMatchAccept(BattleModeType.FriendshipBattle,
                    MatchmakingProtocol.Target.USER, _receivedToken, _receivedSequence);
            }
        }

        void ActivateRequestBattle() {
            _isRequestBattle = false;
        }
    }
}
