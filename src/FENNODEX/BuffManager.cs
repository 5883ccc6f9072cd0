/*
 * Keeps the client's list of owned buff items and answers which of them are still in effect. Each
 * BuffData is built from an ItemData, resolving its shop row and then, through that row's
 * wealthValue, its buff row. The manager inserts or refreshes entries by serial number and drops
 * expired ones, judged by lobby server time, whenever the applied list is read. It then searches
 * the survivors for a buff whose apply types match the requested ones.
 */
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class BuffData
    {
        /// <summary>
        /// 보유 개체 시리얼 번호
        /// </summary>
        private ulong _no;
        public ulong no { get { return _no; } }
        /// <summary>
        /// 상점 아이템 테이블 정보
        /// </summary>
        private TableShopItemData _shopItemTableData;
        public TableShopItemData shopItemTableData { get { return _shopItemTableData; } }
        /// <summary>
        /// 버프전용 테이블 정보
        /// </summary>
        private TableBuffData _buffTableData;
        public TableBuffData buffTableData { get { return _buffTableData; } }
        /// <summary>
        /// 버프가 적용되는 타입
        /// </summary>
        public ShopBuffType buffType
        {
            // Reads the buff row, so it works only when the constructor resolved that row.
            get
            {
                return _buffTableData.buffContinueImmediately;
            }
        }

        /// <summary>
        /// Each failed lookup logs and returns early, leaving the object built with a null shop
        /// row, a null buff row, or both. The applied-type search skips entries that have no buff
        /// row.
        /// </summary>
        public BuffData(ulong no_, int tableNo_, string expireTime_, string nextAvailableTime_)
        {
            _no = no_;
            _expireTime = expireTime_;
            _nextAvailableTime = nextAvailableTime_;

            _shopItemTableData = TableShopItem.GetData(tableNo_);
            if (null == _shopItemTableData)
            {
                Debug.LogErrorWithAdditionalData("[BuffData] BuffData, _shopItemData is null. tableNo= ", tableNo_);
                return;
            }

            if (_shopItemTableData.wealthType != WealthType.Buff)
            {
                Debug.LogError("[BuffData] BuffData, _shopItemData.wealthType is not buff");
                return;
            }

            _buffTableData = TableBuff.GetData(_shopItemTableData.wealthValue);
            if (null == _buffTableData)
            {
                Debug.LogErrorWithAdditionalData("[BuffData] BuffData, _buffTableData is null. _shopItemData.wealthValue= ", _shopItemTableData.wealthValue);
                return;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the value the constructor assigns
        /// is the one that remains.
        /// </summary>
        private string _expireTime = string.Empty;
        public string expireTime { get { return _expireTime; } }

        private string _nextAvailableTime = string.Empty;
        public string nextAvailableTime { get { return _nextAvailableTime; } }

        public static BuffData ConvertToData(ItemData itemData)
        {
            ulong no = itemData.no;
            int tableNo = itemData.tableNo;
            string expireTime = itemData.expireTime;
            string nextAvailableTime = itemData.nextAvailableTime;

            BuffData buffData = new BuffData(no, tableNo, expireTime, nextAvailableTime);

            return buffData;
        }

        /// <summary>
        /// Refreshes this entry from a newer copy of the same item; a different serial number is
        /// logged and ignored. The shop row is not copied and stays as first resolved.
        /// </summary>
        public void UpdateData(BuffData buffData)
        {
            if (this._no != buffData.no)
            {
                Debug.LogError("[BuffData] UpdateData, _no is not equal to buffData.no");
                return;
            }

            _buffTableData = buffData.buffTableData;
            _expireTime = buffData.expireTime;
            _nextAvailableTime = buffData.nextAvailableTime;
        }
    }

    public class BuffDataManager : GSingleton<BuffDataManager>
    {
        #region Public - Core Method

        /// <summary>
        /// Inserts by serial number, or refreshes the existing entry in place so that references
        /// already handed out see the new times.
        /// </summary>
        public void AddBuffDataFromItemData(ItemData itemData)
        {
            BuffData newBuffData = BuffData.ConvertToData(itemData);

            BuffData oldBuffData = null;

            for (int buffIndex = 0; buffIndex < _buffList.Count; ++buffIndex)
            {
                oldBuffData = _buffList[buffIndex];

                if (oldBuffData.no == itemData.no)
                {
                    oldBuffData.UpdateData(newBuffData);
                    return;
                }
            }

            _buffList.Add(newBuffData);
        }

        public List<BuffData> GetAppliedBuffDataList()
        {
            // 구매한 아이템을 리스트에서 순회검색
            // 기간이 만료된 경우에는 리스트에서 제거한다.
            BuffData buffData = null;
            // After RemoveAt the next entry shifts into index i, so i is stepped back to recheck
            // that slot. Example: in [A, B, C] with A expired, A is removed at i 0, i becomes -1,
            // the loop raises it to 0, and B is checked next.
            for (int i = 0; i < _buffList.Count; ++i)
            {
                buffData = _buffList[i];

                DateTime expireTime = Util.ConvertUnixTimeToDateTime(buffData.expireTime);
                if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, expireTime))
                {
                    _buffList.RemoveAt(i);
                    i--;

                    continue;
                }
            }

            // Returns the manager's own list, so callers share any later changes to it.
            return _buffList;
        }

        /// <summary>
        /// Returns the first entry in list order whose apply-type list holds any requested type, or
        /// null when nothing matches or no types are passed. Example: entries X with {T1} and Y
        /// with {T2, T3}, queried with T3, return Y. The inner breaks end all three loops once a
        /// match is found.
        /// </summary>
        public BuffData GetAppliedBuffDataByAppliedType(params WealthType[] appliedTypes)
        {
            List<BuffData> appliedBuffDataList = GetAppliedBuffDataList();

            BuffData itemData = null;
            TableBuffData tableBuffData = null;

            BuffData foundBuffData = null;

            int appliedTypeCount = appliedTypes.Length;
            for (int i = 0; i < appliedBuffDataList.Count; ++i)
            {
                itemData = appliedBuffDataList[i];
                tableBuffData = itemData.buffTableData;
                // An entry with a null buff row is skipped.
                if (null == tableBuffData)
                    continue;
                for (int j = 0; j < tableBuffData.buffApplyTypeList.Count; j++)
                {
                    for (int k = 0; k < appliedTypeCount; k++)
                    {
                        if (appliedTypes[k] == tableBuffData.buffApplyTypeList[j])
                        {
                            foundBuffData = itemData;
                            break;
                        }
                    }

                    if (null != foundBuffData)
                        break;
                }

                if (null != foundBuffData)
                    break;
            }

            return foundBuffData;
        }

        public void ClearData()
        {
            _buffList.Clear();
        }

        #endregion

        #region Private - Variables
        // 실제 버프 리스트
        private List<BuffData> _buffList = new List<BuffData>();
        #endregion
    }
}
