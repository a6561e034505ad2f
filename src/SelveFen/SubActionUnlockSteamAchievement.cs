/*
 * When run, unlocks the Steam achievement named by achievementNameID and ends at once. It logs
 * whether the Steam manager was initialized, and sends nothing when it wasn't.
 */
using UnityEngine;
using System;
using Steamworks;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Scene)]
    [SubActionNoWait]
    public class SubActionUnlockSteamAchievement : SubAction
    {

        public string achievementNameID;

        private bool unlockTest;

        public override string GetName()
        {
            //nazwa trofeum uzyskanego w trakcie gry
            return "ODBLOKOWANO ACHIEVEMENT: " + achievementNameID;
        }

        protected override void OnStart()
        {
            if (SteamManager.Initialized)
            {
                Debug.Log("ZAINICJALIZOWANA STEAM MANAGER");
                TestSteamAchievement(achievementNameID);
                // An achievement that is already unlocked is not set or stored again.
                if (!unlockTest)
                {
                    SteamUserStats.SetAchievement(achievementNameID);

                    SteamUserStats.StoreStats();

                    // The logged value is GetAchievement's return value, which tells whether the
                    // call succeeded, not the achieved flag. The call also refreshes unlockTest.
                    Debug.Log("ODBLOKOWANO OSIĄGNIĘCIE: " + SteamUserStats.GetAchievement(achievementNameID, out unlockTest));
                }
            }
            else
            {
                Debug.Log("NIE ZAINICJALIZOWANO STEAM MANAGER");
            }
            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }

        /// <summary>
        /// Stores the achieved state in unlockTest, which the other helpers then read.
        /// </summary>
        public void TestSteamAchievement(string ID)
        {
            SteamUserStats.GetAchievement(ID, out unlockTest);
            Debug.Log("SPRAWDZONO ACHIEVEMENT"); 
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
