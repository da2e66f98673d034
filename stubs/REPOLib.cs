// Replacement of REPOLib, the library that adds modded levels to the game: it keeps what is registered.
using System.Collections.Generic;
using UnityEngine;

namespace REPOLib
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "REPOLib";
    }
}

namespace REPOLib.Modules
{
    public static class Levels
    {
        public static readonly List<Level> RegisteredLevels = new List<Level>();

        public static void RegisterLevel(Level level)
        {
            if (level == null)
            {
                Debug.LogError("Failed to register level: level is null.");
                return;
            }
            RegisteredLevels.Add(level);
        }
    }
}
