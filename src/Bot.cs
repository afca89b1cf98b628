/*
 * Base class for the moving characters: it holds speed, hit points and the current waypoint, walks
 * a waypoint chain back and forth, and tracks life through hp. Subclasses override the targeting,
 * shooting and dying hooks, and death is announced through the DieHandler event, whose subscribers
 * run in DieEvent before the object is destroyed.
 */
using UnityEngine;

public class Bot : MonoBehaviour
{
    [SerializeField] protected float moveSpeed = 1f;
    [SerializeField] protected float turnSpeed = 6f;
    [SerializeField] protected float waypointReachDistance = 0.1f;
    [SerializeField] protected float hp = 10;

    protected FloorWaypoint curWaypoint;
    public int floor;

    [SerializeField] protected Animator animator;
    protected bool moveForward;

    public delegate void DieDelegate(Bot bot);

    private DieDelegate dieHandler;

    public event DieDelegate DieHandler
    {
        add { dieHandler += value; }
        remove { dieHandler -= value; }
    }

    public virtual void SetWaypoint(FloorWaypoint wp)
    {
        curWaypoint = wp;
    }

    /// <summary>
    /// Ping-pongs along the chain: at an end it only flips direction and keeps the same waypoint,
    /// so for A-B-C moving forward at C the next call stays on C and the one after returns B.
    /// </summary>
    protected virtual void GetNextWaypoint()
    {
        if (moveForward)
        {
            if (curWaypoint.isNextWaypointExist())
            {
                curWaypoint = curWaypoint.GetNextWaypoint();
            }
            else
            {
                moveForward = false;
            }
        }
        else
        {
            if (curWaypoint.isPreviousWaypointExist())
            {
                curWaypoint = curWaypoint.GetPreviousWaypoint();
            }
            else
            {
                moveForward = true;
            }
        }
    }

    public virtual void Initialize(int newFloor, FloorWaypoint wp)
    {
        floor = newFloor;
        SetWaypoint(wp);
    }

    protected void DieEvent()
    {
        // Subscribers get the bot while it still exists; its GameObject is destroyed three seconds
        // later.
        if (dieHandler != null) dieHandler(this);
        Destroy(this.gameObject, 3);
    }

    public virtual bool isEnemyShouldTargetThisBot()
    {
        return false;
    }

    public virtual bool isSwatShouldTargetThisBot()
    {
        return false;
    }

    public virtual void Shoot(Bot bot)
    {
    }

    public virtual void Die()
    {
        hp = 0;
    }

    public virtual bool isAlive()
    {
        return hp > 0;
    }

    public virtual void DamageBot(float dmg, Bot bot = null)
    {
        // Damage only counts while hp is positive, so Die runs once: hp 10 hit for 4, 4 and 4 ends
        // at -2 and calls Die on the third hit.
        if (hp > 0)
        {
            hp -= dmg;
            if (hp <= 0)
            {
                Die();
            }
        }
    }
}
