// Stand-in for Steamworks.NET and its SteamManager helper: a platform service that is always
// initialised, with the user's achievements kept in memory. Written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

// The helper component of Steamworks.NET (global namespace). Initialized reports whether the
// Steam API started; here it always has.
public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return true; }
    }
}

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
        public override bool Equals(object obj) { return obj is CSteamID && Equals((CSteamID)obj); }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct GameOverlayActivated_t
    {
    }

    // A registered Steam callback; nothing is ever dispatched here.
    public class Callback<T> where T : struct
    {
    }

    public static class SteamFriends
    {
        public static string PersonaName = "Player";

        public static string GetPersonaName()
        {
            return PersonaName;
        }
    }

    public static class SteamApps
    {
        public static CSteamID AppOwner = new CSteamID(76561197960265728UL);

        public static CSteamID GetAppOwner()
        {
            return AppOwner;
        }
    }

    // Achievements of the signed-in user, kept in memory for the process. An ID is unlocked once
    // SetAchievement was called for it and it was not cleared since.
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            if (pchName == null)
            {
                pbAchieved = false;
                return false;
            }
            achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
                return false;
            achievements[pchName] = true;
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (pchName == null)
                return false;
            achievements[pchName] = false;
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
                achievements.Clear();
            return true;
        }
    }
}
