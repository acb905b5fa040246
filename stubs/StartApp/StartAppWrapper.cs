// Stand-in for the StartApp ad service, written for this project: an ad service is not rebuilt, so
// this shows no ad.
namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd() { }
        /// <summary>Shows no ad, so it answers false: the caller handles the back key itself.</summary>
        public static bool onBackPressed(string gameName) => false;
    }
}
