/*
 * Displays a row for a player waiting for approval to join the current user's kingdom.
 * ApproveSignSimpleInfoData copies the applicant's number, level, nickname and ladder points from
 * a UserData, and OnSetSimpleInfo shows the level, nickname and points. The accept and deny
 * buttons send kingdom/join/accept or kingdom/join/reject, carrying the current user's number and
 * key plus the applicant's number. The response handlers update the kingdom's waiting list and
 * pass the returned user number to the callbacks given to SetCallback. Data must be set before
 * either button is pressed, since both requests read the stored applicant number.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class ApproveSignSimpleInfoData : DataStructBase
    {
        public ulong userNo;
        public int level;
        public string nickName;
        /// <summary>
        /// Filled from the user's ladderPoint.
        /// </summary>
        public int trophy;  // 거점점수.

        public ApproveSignSimpleInfoData(UserData userData)
        {
            this.userNo = userData.userNo;
            this.level = userData.level;
            this.nickName = userData.nickName;
            this.trophy = userData.ladderPoint;
        }
    }

    public class ApproveSignSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// Values count up from 0, so kLevel is 1 and kDenie is 7. They must match the row's part
        /// numbering.
        /// </summary>
        private enum Parts
        {
            kBackground = 0,
            kLevel,
            kNickName,
            kLocation,
            kTrophy,
            kApplicationTime,
            kAccept,
            kDenie,
        }

        UILabel _level = null;
        UILabel _nickName = null;
        UILabel _location = null;
        UILabel _trophy = null;
        UILabel _applicationTime = null;
        UIButton _accept = null;
        UIButton _denie = null;

        /// <summary>
        /// Both callbacks receive the user number decoded from the server response, not the number
        /// stored in this row.
        /// </summary>
        System.Action<ulong> _acceptCallback;
        System.Action<ulong> _denieCallback;
        ApproveSignSimpleInfoData _approveSimpleInfoData;

        protected override void OnInitialize()
        {
            _level = this.GetPart<UILabel>((int)Parts.kLevel);
            _nickName = this.GetPart<UILabel>((int)Parts.kNickName);
            _location = this.GetPart<UILabel>((int)Parts.kLocation);
            _trophy = this.GetPart<UILabel>((int)Parts.kTrophy);
            _applicationTime = this.GetPart<UILabel>((int)Parts.kApplicationTime);
            _accept = this.GetPart<UIButton>((int)Parts.kAccept);
            EventDelegate.Add(_accept.onClick, new EventDelegate.Callback(this.WaitUserAccept));
            _denie = this.GetPart<UIButton>((int)Parts.kDenie);
            EventDelegate.Add(_denie.onClick, new EventDelegate.Callback(this.WaitUserDenie));
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // data must be an ApproveSignSimpleInfoData, or the following lines throw on null.
            _approveSimpleInfoData = data as ApproveSignSimpleInfoData;
            _level.text = _approveSimpleInfoData.level.ToString();
            _nickName.text = _approveSimpleInfoData.nickName;
            _trophy.text = _approveSimpleInfoData.trophy.ToString();

        }

        public void SetCallback(System.Action<ulong> acceptCallback, System.Action<ulong> denieCallback)
        {
            _acceptCallback = acceptCallback;
            _denieCallback = denieCallback;
        }

        private void WaitUserAccept()
        {
            HTTPRequest acceptRequest = new HTTPRequest("kingdom/join/accept");
            acceptRequest.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            acceptRequest.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            acceptRequest.EncodeUInt64("appliedUserNo", _approveSimpleInfoData.userNo);

            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(acceptRequest,
                (HTTPResponse res, object[] param) =>
                {
                    // The kingdom is looked up when the response arrives, using the current user's
                    // kingdom number.
                    KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());

                    // Decoding acceptedMember and removing it from the waiting dictionary happen
                    // only when an accept callback is set. Without one, the waiting entry stays.
                    if (null != _acceptCallback)
                    {
                        Dictionary<string, HTTPResponse> acceptedMemberDic = res.DecodeDic("acceptedMember");
                        ulong acceptedMember_userNo = acceptedMemberDic["userNo"].DecodeUInt64();

                        kingdomData.kingdomWaitApproveUserDictionary.Remove(acceptedMember_userNo);

                        _acceptCallback(acceptedMember_userNo);
                    }

                    // Separately, when the response contains kingdomMembers, that array is passed
                    // to the kingdom's member list, whether or not a callback is set.
                    Dictionary<string, HTTPResponse> memberDataDic = res.DecodeDic();
                    if (memberDataDic.ContainsKey("kingdomMembers"))
                    {
                        HTTPResponse[] resultArr = res.DecodeArr("kingdomMembers");
                        kingdomData.SetKingdomMembersDataList(resultArr, true);
                    }
                });
        }

        private void WaitUserDenie()
        {
            // Mirrors the accept path using rejectedMember, but makes no member-list update.
            HTTPRequest denieRequest = new HTTPRequest("kingdom/join/reject");
            denieRequest.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            denieRequest.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            denieRequest.EncodeUInt64("appliedUserNo", _approveSimpleInfoData.userNo);

            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(denieRequest,
                (HTTPResponse res, object[] param) =>
                {
                    KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());

                    if (null != _denieCallback)
                    {
                        Dictionary<string, HTTPResponse> rejectedMemberDic = res.DecodeDic("rejectedMember");
                        ulong rejectedMember_userNo = rejectedMemberDic["userNo"].DecodeUInt64();

                        kingdomData.kingdomWaitApproveUserDictionary.Remove(rejectedMember_userNo);

                        _denieCallback(rejectedMember_userNo);
                    }
                });
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
