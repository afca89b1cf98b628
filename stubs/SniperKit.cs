// Stand-in for the sniper kit from the asset store (not the kit itself): the environment holder, the
// action camera's time, the gun handler and the damage hand-off that the game's scripts call.
using UnityEngine;

public class AS_Environment : MonoBehaviour
{
}

/// <summary>Holds the camera's time: 0 pauses it, 1 resumes it. No camera moves here.</summary>
public class AS_ActionCamera : MonoBehaviour
{
    public float timeNow = 1;

    public void TimeSetNow(float time)
    {
        timeNow = time;
    }
}

public class GunHanddle : MonoBehaviour
{
    [SerializeField] private bool currentGunZoomed;

    public bool isCurrentGunZoomed()
    {
        return currentGunZoomed;
    }

    /// <summary>Stops the live smart bullet's turning.</summary>
    public void StopTurning()
    {
        if (SmartBullet.instance != null)
        {
            SmartBullet.instance.StopTurning();
        }
    }
}

/// <summary>Hands the damage to the Bot on its own object.</summary>
public class DamageManager : MonoBehaviour
{
    public void ApplyDamage(int damage, Vector3 position, int hitCount)
    {
        GetComponent<Bot>().DamageBot(damage);
    }
}
