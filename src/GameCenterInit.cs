/*
 * A component whose Awake runs without doing anything.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour
{

    void Awake()
    {
    }
}
