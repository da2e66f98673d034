// The start: plays the mod loader's part, which puts the plugin on a GameObject, and prints what REPOLib holds.
using System;
using REPOLib.Modules;
using UnityEngine;

new GameObject("BepInEx_Manager").AddComponent<QuameLio.QuameLio>();
foreach (Level level in Levels.RegisteredLevels)
    Console.WriteLine($"Registered level: {level.name}");
