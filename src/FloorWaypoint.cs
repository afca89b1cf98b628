/*
 * One node of a doubly linked waypoint chain, with a busy flag that bots set while standing or
 * shooting there.
 */
using UnityEngine;

public class FloorWaypoint : MonoBehaviour
{
    [SerializeField] private FloorWaypoint nextWaypoint;
    [SerializeField] private FloorWaypoint previousWaypoint;

    private bool isBusy = false;

    public bool GetBusyStatus()
    {
        return isBusy;
    }

    public void SetBusy()
    {
        isBusy = true;
    }

    public void SetFree()
    {
        isBusy = false;
    }

    public void SetNextWaypoint(FloorWaypoint wp)
    {
        nextWaypoint = wp;
    }

    public void SetPreviousWaypoint(FloorWaypoint wp)
    {
        previousWaypoint = wp;
    }

    public bool isNextWaypointExist()
    {
        return nextWaypoint != null;
    }

    public bool isPreviousWaypointExist()
    {
        return previousWaypoint != null;
    }

    public FloorWaypoint GetNextWaypoint()
    {
        // Falls back to the other neighbour, so an end of the chain returns its only link, and
        // null comes back only when both are unset.
        return nextWaypoint != null ? nextWaypoint : previousWaypoint;
    }

    public FloorWaypoint GetPreviousWaypoint()
    {
        return previousWaypoint != null ? previousWaypoint : nextWaypoint;
    }
}
