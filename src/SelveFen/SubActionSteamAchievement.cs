/*
 * Through Steamworks.NET, unlocks the Steam achievement named by nameIDAchievement when the Steam
 * manager is initialized, then logs its achieved status.
 */
using UnityEngine;
using System;
using Steamworks;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Scene)]
    [SubActionNoWait]
    public class SubActionSteamAchievement : SubAction
    {

        public string nameIDAchievement;

        /// <summary>
        /// Holds the achieved flag last read by TestSteamAchievement; each helper re-reads it
        /// before use.
        /// </summary>
        public bool unlockTest;

        public override string GetName()
        {
            return ("test");
        }

        protected override void OnStart()
        {
            if (SteamManager.Initialized)
            {
               UnlockSteamAchievement(nameIDAchievement);

                Debug.Log("ODBLOKOWANO OSIĄGNIĘCIE: " + GetSteamAchievementStatus(nameIDAchievement));

            }
        }

        protected override void OnUpdate()
        {

        }

        private void TestSteamAchievement(string ID)
        {
            // GetAchievement writes the achieved state into unlockTest.
            SteamUserStats.GetAchievement(ID, out unlockTest);
        }

        /// <summary>
        /// Sets and stores the achievement only when it is not yet achieved. StoreStats sends the
        /// change to Steam.
        /// </summary>
        public void UnlockSteamAchievement(string ID)
        {
            TestSteamAchievement(ID);
            if (!unlockTest)
            {
                SteamUserStats.SetAchievement(ID);
                SteamUserStats.StoreStats();
            }
        }


        /// <summary>
        /// Clears the achievement only when it is currently achieved.
        /// </summary>
        public void DEBUG_LockSteamAchievement(string ID)
        {
            TestSteamAchievement(ID);
            if (unlockTest)
            {
                SteamUserStats.ClearAchievement(ID);
            }
        }

        public bool GetSteamAchievementStatus(string ID)
        {
            TestSteamAchievement(ID);
            return (unlockTest) ? true : false;
        }
    }
}
