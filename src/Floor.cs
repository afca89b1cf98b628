/*
 * Tracks one floor's index, type, waypoints and the living bots on it, removing a bot from its
 * list when the bot's death event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Floor : MonoBehaviour
{
    private int floorIndex;
    public Floor.Type type;
    private List<Bot> botsOnFloor = new List<Bot>();

    public FloorWaypoint[] floorWaypoints;

    [Serializable]
    public enum Type
    {
        unactiveFloor,
        firstFloor,
        activeFloor
    }

    public void Initialize(int newIndex, int waypointCount)
    {
        floorIndex = newIndex;
        // Slots start null and must be filled before any waypoint lookup.
        floorWaypoints = new FloorWaypoint[waypointCount];
    }

    public FloorWaypoint GetRandomFreeWaypoint()
    {
		var availableWaypoints = floorWaypoints.Where(wp => wp.GetBusyStatus() == false).ToArray();
		if (availableWaypoints.Length >0)
		{
			int index = UnityEngine.Random.Range(0, availableWaypoints.Length);
			return availableWaypoints[index];
		}
		else
		{
			Debug.Log("На этаже нет свободных веипоинтов,спавню в 0,не много ли ботов?");
			// When every waypoint is busy it logs a message and falls back to the first waypoint,
			// so several bots can share it.
			return floorWaypoints[0];
		}
    }

    public FloorWaypoint GetRandomEdgeWaypoint()
    {
        // Range(0, 2) returns 0 or 1, choosing the first or the last waypoint with equal odds.
        int index = UnityEngine.Random.Range(0, 2);

        return floorWaypoints[index == 0 ? 0 : floorWaypoints.Length - 1];
    }

    public List<Bot> GetBots()
    {
        return botsOnFloor;
    }

    public void AddBotToFloor(Bot bot)
    {
        botsOnFloor.Add(bot);
        bot.DieHandler += OnBotDie;
    }

    void OnBotDie(Bot bot)
    {
        botsOnFloor.Remove(bot);
    }

    public int GetFloorIndex()
    {
        return floorIndex;
    }
}
