using REPOLib.Modules;
using UnityEngine;
using Xunit;

// One class, so the tests that share the stand-in scene run one after another.
public class QuameLioTests
{
    [Fact]
    public void PluginRegistersTheBunkerLevelFromItsBundle()
    {
        new GameObject().AddComponent<QuameLio.QuameLio>();

        Assert.Contains(Levels.RegisteredLevels, level => level.name == "Level - Bunker");
    }
}
