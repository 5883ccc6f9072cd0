/*
 * Displays a friend row. FriendSimpleInfoData holds the friend's number, social ID, picture URL,
 * list order, online flag, kingdom mark table numbers, level as text, nickname, kingdom name and
 * ladder points. OnInitialize caches the numbered parts. OnSetSimpleInfo fills the labels, tints
 * the online indicator, starts a coroutine that downloads the picture, and creates a kingdom mark
 * item under its parent. Each step also writes a warning log naming the widget or value involved.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class FriendSimpleInfoData : DataStructBase
    {
        public FriendSimpleInfoData(string facebookID_, string imageURL_, int orderNo_, bool onlineState_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_, ulong userNo_, int level_, string nickName_, string kingdomName_, int ladderPoint_)
        {
            this.userNo = userNo_;
            this.facebookID = facebookID_;
            this.facePicURL = imageURL_;
            this.orderNo = orderNo_;
            this.onlineState = onlineState_;
            this.kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            // The level is converted to text once here and shown as-is by the row.
            this.level = level_.ToString();
            this.nickName = nickName_;
            this.kingdomName = kingdomName_;
            this.ladderPoint = ladderPoint_;
        }

        public string facebookID { get; private set; }
        public string facePicURL { get; private set; }
        public int orderNo { get; private set; }
        public bool onlineState { get; private set; }
        public ulong userNo { get; private set; }
        public string level { get; private set; }
        public string nickName { get; private set; }
        public string kingdomName { get; private set; }
        public int ladderPoint { get; private set; }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get; private set; }
    }

    public class FriendSimpleInfo : SimpleInfoBase
    {
        public static FriendSimpleInfo current
        {
            // Returns null when _current is not a FriendSimpleInfo, since it uses an as-cast.
            get { return _current as FriendSimpleInfo; }
        }

        public string facebookID
        {
            // Throws if read before data has been set.
            get { return _friendSimpleInfoData.facebookID; }
        }

        private enum Parts
        {
            kNo = 1,
            kOnlineState = 2,
            kPicture = 3,
            kKingdomMarkParent = 4,
            kLevel = 5,
            kNickName = 6,
            kKingdomName = 7,
            kLadderPoint = 8,
        }

        private const string KINGDOM_MARK_ITEM = "UIComponentPrefab/KingdomMarkItem";

        UILabel _orderNo = null;
        UISprite _onlineState = null;
        UITexture _facePicture = null;

        GameObject _kingdomMarkParent = null;
        KingdomMarkItem _kingdomMarkItem = null;

        UILabel _level = null;
        UILabel _nickName = null;
        UILabel _kingdomName = null;
        UILabel _ladderPoint = null;

        readonly string ON_STATE_ICON_NAME = "On_icon";
        readonly string OFF_STATE_ICON_NAME = "Off_icon";

        FriendSimpleInfoData _friendSimpleInfoData = null;

        protected override void OnInitialize()
        {
            _orderNo = this.GetPart<UILabel>((int)Parts.kNo);
            _onlineState = this.GetPart<UISprite>((int)Parts.kOnlineState);
            _facePicture = this.GetPart<UITexture>((int)Parts.kPicture);

            _kingdomMarkParent = this.GetPart<GameObject>((int)Parts.kKingdomMarkParent);
            _level = this.GetPart<UILabel>((int)Parts.kLevel);
            _nickName = this.GetPart<UILabel>((int)Parts.kNickName);
            _kingdomName = this.GetPart<UILabel>((int)Parts.kKingdomName);
            _ladderPoint = this.GetPart<UILabel>((int)Parts.kLadderPoint);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // data must be a FriendSimpleInfoData for the field reads below to succeed.
            _friendSimpleInfoData = data as FriendSimpleInfoData;
            Debug.LogWarning("_friendSimpleInfoData : " + _friendSimpleInfoData);

            Debug.LogWarning("_orderNo.text : " + _orderNo);
            _orderNo.text = _friendSimpleInfoData.orderNo.ToString();

            Debug.LogWarning("_onlineState : " + _onlineState);
            // Online friends get a white tint and offline ones grey. The sprite name itself is not
            // changed.
            _onlineState.color = (_friendSimpleInfoData.onlineState == true) ? Color.white : Color.grey;

            Debug.LogWarning("_facePicture: " + _facePicture);
            // Each call starts its own download, and the texture is assigned only when that
            // download completes.
            this.StartCoroutine(this.UpdateFacePicture(_friendSimpleInfoData.facePicURL));

            Debug.LogWarning("_kingdomMarkParent: " + _kingdomMarkParent);
            // Each call instantiates a new mark item under the parent and keeps a reference only
            // to the newest one.
            _kingdomMarkItem = ResourceLoader.CreatePrefab(KINGDOM_MARK_ITEM, _kingdomMarkParent.transform, false).GetComponent<KingdomMarkItem>();
            Debug.LogWarning("_kingdomMarkItem : " + _kingdomMarkItem);
            _kingdomMarkItem.SetData(_friendSimpleInfoData.kingdomMarkTableNoDictionary);

            Debug.LogWarning("_level: " + _level);
            _level.text = _friendSimpleInfoData.level;

            Debug.LogWarning("_nickName: " + _nickName);
            _nickName.text = _friendSimpleInfoData.nickName;

            Debug.LogWarning("_kingdomName: " + _kingdomName);
            _kingdomName.text = _friendSimpleInfoData.kingdomName;

            Debug.LogWarning("_ladderPoint: " + _ladderPoint);
            _ladderPoint.text = _friendSimpleInfoData.ladderPoint.ToString();
        }

        /// <summary>
        /// Yields until the WWW request finishes, then assigns whatever texture it produced to the
        /// picture widget.
        /// </summary>
        private IEnumerator UpdateFacePicture(string facePicUrl)
        {
            Debug.LogWarning("facePicUrl : " + facePicUrl);
            var www = new WWW(facePicUrl);
            yield return www;

            Debug.LogWarning("www.texture : " + www.texture);
            _facePicture.mainTexture = www.texture;
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
