/*
 * Supplies the Android implementation as the Play Games client and exposes the plugin's version as
 * string and integer constants.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Android;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            return new AndroidClient();
        }
    }
    public class PluginVersion {
        public const string VersionString = "0.8.00";
        public const int VersionInt = 2048;
        public PluginVersion() {
        }


    }
}
