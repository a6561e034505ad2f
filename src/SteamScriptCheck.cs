using UnityEngine;
using Steamworks;

    public class SteamScriptCheck : MonoBehaviour
    {
        public bool unlockTest;


        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;



        void Start()
        {
            // Steam calls in Start run only after a successful initialisation.
            if (SteamManager.Initialized) //Tutaj sprawdzamy czy steam zosta³ pomyœlnie zainicjalizowany
            {
                string name = SteamFriends.GetPersonaName(); //Zmienna name przechowuje obecny nick w Steamie
                string whoowns = SteamApps.GetAppOwner().ToString(); //Zmienna whoowns przechowuje SteamID w³asciciela

                Debug.Log("ZALOGOWANO NA STEAM JAKO: " + name); //Wysyæ do debug.log wszystkie te informacje
                Debug.Log(whoowns);
            }


        }

        /// <summary>
        /// The result goes into the unlockTest field, which the public methods read right
        /// afterwards.
        /// </summary>
        private void TestSteamAchievement(string ID)
        {
            SteamUserStats.GetAchievement(ID, out unlockTest);
            
        }

        /// <summary>
        /// Sets and stores only when the achievement is still locked, which avoids a redundant
        /// StoreStats upload.
        /// </summary>
        public void UnlockSteamAchievement(string ID)
        {
            TestSteamAchievement(ID); //Sprawdza czy wskazany Achievement jest odblokowany, wynik jest sprawdzany jeszcze przez instrukcje warunkow¹.

            if (unlockTest == false) //Jeœli nie jest odblokowany to go odblokuj
            {
                SteamUserStats.SetAchievement(ID);
                SteamUserStats.StoreStats();
            }
        }

        /// <summary>
        /// Re-locks only when the achievement is currently unlocked.
        /// </summary>
        public void DEBUG_LockSteamAchievement(string ID) //Re-lock achievement
        {
            TestSteamAchievement(ID);

            if (unlockTest == true)
            {
                
                SteamUserStats.ClearAchievement(ID);
            }
        }

        public bool GetSteamAchievementStatus(string ID)
        {
            TestSteamAchievement(ID); //Sprawdza czy wskazany Achievement jest odblokowany
            
            return unlockTest;
        }

        /// <summary>
        /// Passing true also clears achievements, not just stats.
        /// </summary>
        public void ResetAllStats() //Resetuje absolutnie wszystko
        {
            SteamUserStats.ResetAllStats(true);

        }


    }
