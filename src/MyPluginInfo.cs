/*
 * Constant identifier, name and version used by the BepInPlugin attribute.
 */
namespace QuameLio
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "QuameLio";
        public const string PLUGIN_NAME = "QuameLio";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
