// Stand-in for the BepInEx mod loader: the attributes a plugin carries and the plugin's base class.
using System;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }

    public class PluginInfo
    {
        public string Location;
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        // Location is the path of the plugin's own assembly, as the loader found it.
        public PluginInfo Info => new PluginInfo { Location = GetType().Assembly.Location };
    }
}
