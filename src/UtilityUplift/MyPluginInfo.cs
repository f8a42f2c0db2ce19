/*
 * Holds the plugin's identifier, name and version as constants, reused by the plugin attribute.
 */
namespace UtilityUplift
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "UtilityUplift";
        public const string PLUGIN_NAME = "UtilityUplift";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
