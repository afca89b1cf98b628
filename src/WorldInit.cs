/*
 * Instantiates the prefabs once per run and keeps them across scene loads; the static flag stops
 * later copies of this object from spawning them again.
 */
using UnityEngine;

public class WorldInit : MonoBehaviour
{
    public GameObject[] prefs;
    public static bool spawned;

    void Awake()
    {
        if (!spawned)
        {
            foreach (var p in prefs)
                DontDestroyOnLoad(Instantiate(p));
            spawned = true;
        }
    }
}
