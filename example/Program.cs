// The start: plays the mod loader's part, which puts the plugin on a GameObject, then the game's part,
// a small scene of crystals that is hit and run for 20 s.
using System;
using System.Linq;
using Photon.Pun;
using QuameLio.LevelFeatures;
using REPOLib.Modules;
using UnityEngine;

new GameObject("BepInEx_Manager").AddComponent<QuameLio.QuameLio>();
foreach (Level level in Levels.RegisteredLevels)
    Console.WriteLine($"Registered level: {level.name}");

var (start, middle, end) = Scene.Chain(0);
PhysGrabObject prop = Scene.Add<PhysGrabObject>("prop", new Vector3(23, 0, 0));
prop.isNonValuable = true;
PhysGrabObject valuable = Scene.Add<PhysGrabObject>("valuable", new Vector3(27, 0, 0));
valuable.isValuable = true;
PlayerController player = Scene.Add<PlayerController>("player", new Vector3(18, 0, 0));

Scene.Run(1 / 60f);
start.ActivateCrystal();
for (int second = 2; second <= 20; second += 2)
{
    Scene.Run(2);
    string lifted = string.Join(", ", new[] { prop, valuable }.Where(o => o.zeroGravityTime > 0).Select(o => o.gameObject.name)
        .Concat(player.antiGravityTime > 0 ? new[] { "player" } : new string[0]));
    Console.WriteLine($"{second,2} s: lights middle {middle.light.intensity:F1}, end {end.light.intensity:F1}; "
        + $"end sphere {end.antiGravAreaTransform.localScale}; zero gravity: {(lifted == "" ? "none" : lifted)}");
}

/// <summary>
/// The game's part: builds crystals and objects as the level's prefabs would, and runs the frames.
/// </summary>
internal static class Scene
{
    internal static T Add<T>(string name, Vector3 position) where T : Component
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        return gameObject.AddComponent<T>();
    }

    // A prefab's fields are set before the crystal wakes, so it is built inactive.
    internal static AntiGravCrystal Crystal(int type, Vector3 position)
    {
        GameObject gameObject = new GameObject("crystal");
        gameObject.SetActive(false);
        gameObject.transform.position = position;
        gameObject.AddComponent<PhotonView>();
        AntiGravCrystal crystal = gameObject.AddComponent<AntiGravCrystal>();
        crystal.crystalType = type;
        crystal.affectRadiusMax = 10;
        crystal.triggerSound = new Sound();
        crystal.light = gameObject.AddComponent<Light>();
        crystal.renderer = gameObject.AddComponent<MeshRenderer>();
        crystal.lineRenderer = gameObject.AddComponent<LineRenderer>();
        crystal.lineTransform = crystal.antiGravAreaTransform = gameObject.transform;
        crystal.activateEffect = gameObject.AddComponent<ParticleSystem>();
        crystal.spherePart = gameObject.AddComponent<ParticleSystem>();
        crystal.connectedAntiGravCrystals = new AntiGravCrystal[0];
        gameObject.SetActive(true);
        return crystal;
    }

    // Start, middle and end crystal in a row from x, linked both ways.
    internal static (AntiGravCrystal start, AntiGravCrystal middle, AntiGravCrystal end) Chain(float x)
    {
        AntiGravCrystal[] chain = Enumerable.Range(0, 3).Select(type => Crystal(type, new Vector3(x + 10 * type, 0, 0))).ToArray();
        Link(chain[0], chain[1]);
        Link(chain[1], chain[2]);
        return (chain[0], chain[1], chain[2]);
    }

    internal static void Link(AntiGravCrystal a, AntiGravCrystal b)
    {
        a.connectedAntiGravCrystals = a.connectedAntiGravCrystals.Append(b).ToArray();
        b.connectedAntiGravCrystals = b.connectedAntiGravCrystals.Append(a).ToArray();
    }

    // At 60 frames a second.
    internal static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
            Engine.Frame(1 / 60f);
    }
}
