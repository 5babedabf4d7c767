// Stand-in for the Heyzap ad network SDK, an ad service that can't be had here: Fetch loads one
// ad, IsAvailable says whether one is loaded, Show shows it and uses it up.
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        static bool s_loaded;

        // How many ads were shown, for a host to read.
        public static int shownCount;

        public static void Fetch()
        {
            s_loaded = true;
        }

        public static bool IsAvailable()
        {
            return s_loaded;
        }

        public static void Show()
        {
            if (s_loaded)
            {
                s_loaded = false;
                shownCount++;
            }
        }
    }
}
