using Steamworks;

/// <summary>
/// The game's door to the Steam client: language, achievements and stats.
/// </summary>
public static class MySteamManager
{
    public static string GetSteamUILanguage()
    {
        return SteamUtils.GetSteamUILanguage();
    }

    public static void SetAchievement(string name)
    {
        SteamUserStats.SetAchievement(name);
    }

    public static void SetStat(string name, uint value)
    {
        SteamUserStats.SetStat(name, (int)value);
    }

    public static void StoreStats()
    {
        SteamUserStats.StoreStats();
    }
}
