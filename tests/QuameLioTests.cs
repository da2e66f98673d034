using System.Linq;
using QuameLio.LevelFeatures;
using REPOLib.Modules;
using UnityEngine;
using Xunit;

// One class, so the tests that share the stand-in scene run one after another; each keeps its
// objects far from the others'.
public class QuameLioTests
{
    [Fact]
    public void PluginRegistersTheBunkerLevelFromItsBundle()
    {
        new GameObject().AddComponent<QuameLio.QuameLio>();

        Assert.Contains(Levels.RegisteredLevels, level => level.name == "Level - Bunker");
    }

    [Fact]
    public void ChainLightsTheEndCrystalWhichLiftsWhatIsInItsAreaThenResets()
    {
        // Set first because another test may have left the shared static at true.
        GameManager.multiplayer = false;
        // Crystals sit at x 100, 110 and 120, so the enemy at 124 is 4 and the player at 117 is 3
        // from the end crystal, and the prop at 111 is 9 from it.
        var (start, middle, end) = Scene.Chain(100);
        PhysGrabObject enemy = Scene.Add<PhysGrabObject>("enemy", new Vector3(124, 0, 0));
        enemy.isEnemy = true;
        // 6 from the end: inside its 6.5 radius, outside the area of 6.5 - 1.2.
        PhysGrabObject valuable = Scene.Add<PhysGrabObject>("valuable", new Vector3(126, 0, 0));
        valuable.isValuable = true;
        PhysGrabObject prop = Scene.Add<PhysGrabObject>("prop", new Vector3(111, 0, 0));
        prop.isNonValuable = true;
        PlayerController player = Scene.Add<PlayerController>("player", new Vector3(117, 0, 0));
        // One frame lets Start run on every new behaviour before the chain is hit.
        Scene.Run(1 / 60f);

        start.ActivateCrystal();
        // 2 s is 120 frames at 1/60 s, which is enough for the activation to travel down the
        // chain.
        Scene.Run(2);
        Assert.Equal(1, start.triggerSound.plays);
        Assert.Equal(new[] { 3f, 3f }, new[] { middle.light.intensity, end.light.intensity });
        Assert.Equal(new Color(0.495283f, 1f, 0.9737809f), end.renderer.material.GetColor("_EmissionColor"));
        Assert.Equal(new Vector3(10, 10, 10), end.antiGravAreaTransform.localScale);
        Assert.Equal(new[] { middle.transform.position, end.transform.position }, new[] { end.lineRenderer.GetPosition(0), end.lineRenderer.GetPosition(1) });
        Assert.True(enemy.dragTime > 0 && enemy.angularDragTime > 0 && enemy.zeroGravityTime > 0 && player.antiGravityTime > 0);
        Assert.True(valuable.zeroGravityTime <= 0 && prop.zeroGravityTime <= 0);

        // Brings the total to 20 s after the hit.
        Scene.Run(18);
        Assert.Equal(0f, end.light.intensity);
        Assert.False(end.lineRenderer.enabled || end.spherePart.isPlaying);
        Assert.True(enemy.zeroGravityTime <= 0 && player.antiGravityTime <= 0);

        // A second hit after the reset must light the end crystal again.
        start.ActivateCrystal();
        Scene.Run(2);
        Assert.Equal(3f, end.light.intensity);
    }

    [Fact]
    public void CrystalsInALoopOverPhotonLightOnceAndIgnoreARepeatHit()
    {
        GameManager.multiplayer = true;
        var (start, middle, end) = Scene.Chain(1000);
        // Closes the chain into a loop, so activation could keep passing from crystal to crystal.
        Scene.Link(end, start);
        Scene.Run(1 / 60f);

        start.ActivateCrystal();
        // The immediate repeat hit must not add a second trigger sound.
        start.ActivateCrystal();
        // Past the 18 s of light and fade: activation still going round would light them again.
        Scene.Run(25);
        // Reset before the asserts, so the static is left at false even if an assert fails.
        GameManager.multiplayer = false;
        Assert.Equal(new[] { 1, 1, 1 }, new[] { start, middle, end }.Select(crystal => crystal.triggerSound.plays));
    }
}
