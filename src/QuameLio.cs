/*
 * Loads the quamelio_levels asset bundle from the plugin's own folder when BepInEx starts the
 * plugin, and registers its Bunker level through REPOLib, declared as a hard dependency.
 */
using BepInEx;
using REPOLib.Modules;
using System.IO;
using UnityEngine;

namespace QuameLio
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    [BepInDependency(REPOLib.MyPluginInfo.PLUGIN_GUID, BepInDependency.DependencyFlags.HardDependency)]
    public class QuameLio : BaseUnityPlugin
    {
        private void Awake()
        {
            // Info.Location is the plugin DLL path.
            string assetBundlePath = Path.GetDirectoryName(Info.Location);
            string assetBundleFilepath = Path.Combine(assetBundlePath, "quamelio_levels");
            AssetBundle quameLio = AssetBundle.LoadFromFile(assetBundleFilepath);

            Level bunkerLevel = quameLio.LoadAsset<Level>("Level - Bunker");

            Levels.RegisterLevel(bunkerLevel);
        }
    }
}
