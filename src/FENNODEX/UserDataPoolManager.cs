using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// UserData 오브젝트 풀.
    /// 상대 UserData를 무한대로 담고 있으면 곤란할 수 있으니,
    /// JSONHelper나 ResourceManager와 같은 녀석들 처럼 Pooling Dcitionary를 활용해서 구현해 본다.
    /// </summary>
    public class UserDataPoolManager : GSingleton<UserDataPoolManager>
    {
        //! UserData 풀 최대 수
        private const int USER_DATA_MAX_COUNT = 500;

        /// <summary>
        /// The pool is capped at USER_DATA_MAX_COUNT (500) entries.
        /// </summary>
        private DataPoolingDictionary<UserData> _userDataPoolingDictionary = new DataPoolingDictionary<UserData>(USER_DATA_MAX_COUNT);

        /// <summary>
        /// 유저 데이터 풀에 추가한다.
        /// </summary>
        /// <param name="userData">UserData 오브젝트</param>
        public void AddUserData(UserData userData)
        {
            // A null is ignored, so callers need not check before adding.
            if (userData == null)
                return;

            var userNo = userData.userNo;
            // Only the local player's own data is marked permanent; opponents' data is added as
            // non-permanent.
            var isPermanent = userNo == StorageUser.instance.userNo;

            _userDataPoolingDictionary.AddData(userNo, userData, isPermanent);
        }

        /// <summary>
        /// 유저 데이터 풀에서 해당 유저넘버로 된 유저 데이터를 제거한다.
        /// 최초 진입 시 먼저 제거하고 시작한다.
        /// </summary>
        /// <param name="userNo">유저 넘버</param>
        public void RemoveUserData(ulong userNo)
        {
            _userDataPoolingDictionary.RemoveData(userNo);
        }

        /// <summary>
        /// 유저 데이터 풀에서 해당 유저의 유저 데이터를 가져온다.
        /// 스토리지에 없다면, 네트워크에서 정보를 받아서 넣어줘야 한다.
        /// </summary>
        /// <returns>The user data.</returns>
        /// <param name="userNo">User no.</param>
        public  UserData GetUserData(ulong userNo)
        {
            UserData userData = _userDataPoolingDictionary.GetData(userNo);
            return userData;
        }

        /// <summary>
        /// 데이터를 정리한다 - Manager를 좀더 깔끔하게 정의한다.
        /// </summary>
        public void ClearData()
        {
            _userDataPoolingDictionary.ClearData();
        }
    }
}
