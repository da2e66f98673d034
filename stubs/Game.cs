// Stand-in for the game's own classes that QuameLio uses; the game itself is not rebuilt.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level : ScriptableObject
{
}

public interface ITargetingCondition
{
}

public class Sound
{
    public int plays;

    /// <summary>
    /// This stub plays no audio and only counts calls in plays, which can be read to check that a
    /// sound was triggered; the game's Sound plays a clip at the given position.
    /// </summary>
    public void Play(Vector3 position) => plays++;
}

public static class GameManager
{
    public static bool multiplayer;

    public static bool Multiplayer() => multiplayer;
}

public static class SemiFunc
{
    // The only client here is the master.
    public static bool IsMasterClientOrSingleplayer() => true;

    public static List<PhysGrabObject> PhysGrabObjectGetAllWithinRange(float range, Vector3 position) =>
        Object.FindObjectsOfType<PhysGrabObject>().Where(o => Vector3.Distance(o.transform.position, position) <= range).ToList();

    public static bool LocalPlayerOverlapCheck(float range, Vector3 position) =>
        PlayerController.instance && Vector3.Distance(PlayerController.instance.transform.position, position) <= range;
}

/// <summary>
/// Each override holds for the time it was given and lapses unless renewed.
/// </summary>
public class PhysGrabObject : MonoBehaviour
{
    public bool isEnemy;
    public bool isNonValuable;
    public bool isValuable;
    public float dragTime;
    public float angularDragTime;
    public float zeroGravityTime;

    public void OverrideDrag(float value, float time) => dragTime = time;
    public void OverrideAngularDrag(float value, float time) => angularDragTime = time;
    public void OverrideZeroGravity(float time) => zeroGravityTime = time;

    private void Update()
    {
        dragTime -= Time.deltaTime;
        angularDragTime -= Time.deltaTime;
        zeroGravityTime -= Time.deltaTime;
    }
}

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    public float antiGravityTime;

    public void AntiGravity(float time) => antiGravityTime = time;

    private void Awake() => instance = this;
    private void Update() => antiGravityTime -= Time.deltaTime;
}
