// Stand-in for the sign-in host's AccountManager: the local player's account, kept for the whole session.
using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    public class AccountManager : Singleton<AccountManager>
    {
        [Serializable]
        public class UserAccount
        {
            public string gamerID = "local";
            public long bestScore;
        }

        public UserAccount userAccount = new UserAccount();

        void Awake()
        {
            // The signed-in account outlives scene loads.
            DontDestroyOnLoad(gameObject);
        }
    }
}
