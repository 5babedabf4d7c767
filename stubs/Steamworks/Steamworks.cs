// Stand-in for the Steam client (Steamworks), which can't run here: the UI language (the host may
// set another) and the achievements and stats, kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUtils
    {
        public static string uiLanguage = "english";

        public static string GetSteamUILanguage()
        {
            return uiLanguage;
        }
    }

    public static class SteamUserStats
    {
        static HashSet<string> s_achievements = new HashSet<string>();
        static Dictionary<string, int> s_stats = new Dictionary<string, int>();

        public static bool SetAchievement(string name)
        {
            s_achievements.Add(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = s_achievements.Contains(name);
            return true;
        }

        public static bool SetStat(string name, int data)
        {
            s_stats[name] = data;
            return true;
        }

        public static bool GetStat(string name, out int data)
        {
            return s_stats.TryGetValue(name, out data);
        }

        // There is no server to send to: what was set is kept at once.
        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            s_stats.Clear();
            if (achievementsToo)
            {
                s_achievements.Clear();
            }
            return true;
        }
    }
}
