/*
 * Drives an enemy bot with a four-state machine run every frame: walk follows waypoints, stay
 * waits a random time on a free waypoint, shoot damages a target, and dead does nothing. SetState
 * first undoes the old state (stopping the walk animation, freeing the held waypoint, clearing
 * aggression) and then enters the new one, and myState changes only there. Shoot only marks the
 * enemy aggressive; firing starts when it next reaches a free waypoint, and Die enters the dead
 * state once, which fires the death event.
 */
using System;
using UnityEngine;

public class Enemy : Bot
{
    public enum State
    {
        walk,
        stay,
        shoot,
        dead
    }

    private bool isAgressive;

    private State myState;

    /// <summary>
    /// Set on entering stay and cleared when moving on, so the enemy waits at most once per
    /// waypoint visit.
    /// </summary>
    private bool alreadyStayedHere;
    [SerializeField] private float stayMinTime;
    [SerializeField] private float stayMaxTime;

    [SerializeField] private float curStayTimer = 0f;

    //Шанс, что остановимся в данной вейпоинте
    private const int stayChance = 50;

    private Bot shootTarget;

    [SerializeField] private ParticleSystem shootParticle;

    void Update()
    {
        StateBehaviour();
    }

    void StateBehaviour()
    {
        switch (myState)
        {
            case State.walk:
                if (curWaypoint != null)
                {
                    Vector3 dir = curWaypoint.transform.position - transform.position;
                    dir.y = 0;

                    Quaternion lookRotation = Quaternion.LookRotation(dir);
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
                    // Aggressive enemies move three times as fast toward the next waypoint.
                    transform.Translate(Vector3.forward * Time.deltaTime * (isAgressive ? moveSpeed * 3 : moveSpeed));
                    animator.SetFloat("speed", moveSpeed / (moveSpeed * 2));

                    // Arrival compares squared distance, so with waypointReachDistance 0.1 the bot
                    // must be within about 0.32 units.
                    if ((curWaypoint.transform.position - transform.position).sqrMagnitude < waypointReachDistance)
                    {
                        if (!isAgressive)
                        {
                            if (!alreadyStayedHere)
                            {
                                if (!curWaypoint.GetBusyStatus())
                                {
                                    var randomForStay = UnityEngine.Random.Range(0, 100);
                                    // Range(0, 100) yields 0 to 99, so values up to 50 give a 51
                                    // in 100 chance to stop here.
                                    if (randomForStay <= stayChance)
                                    {
                                        SetState(State.stay);
                                    }
                                    else
                                    {
                                        GetNextWaypoint();
                                    }
                                }
                            }
                            else
                            {
                                GetNextWaypoint();
                            }
                        }
                        else
                        {
                            // An aggressive enemy only opens fire from a waypoint not marked busy;
                            // otherwise it keeps walking.
                            if (!curWaypoint.GetBusyStatus())
                            {
                                SetState(State.shoot);
                            }
                            else
                            {
                                GetNextWaypoint();
                            }
                        }
                    }
                }
                break;
            case State.stay:
                curStayTimer -= Time.deltaTime;
                if (curStayTimer <= 0)
                {
                    SetState(State.walk);
                }
                break;
            case State.shoot:
                if (shootTarget.isAlive())
                {
                    Vector3 dir = shootTarget.transform.position - transform.position;
                    dir.y = 0;

                    Quaternion lookRotation = Quaternion.LookRotation(dir);
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);

                    // Damage per frame equals the frame time, so a target loses one hp per second:
                    // a bot with the default 10 hp dies after about ten seconds.
                    shootTarget.DamageBot(Time.deltaTime, this);
                }
                else
                {
                    // Leaving shoot frees the waypoint and clears aggression, so the enemy walks
                    // at normal speed again.
                    SetState(State.walk);
                }
                break;
            case State.dead:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SetState(State state)
    {
        switch (myState)
        {
            case State.walk:
                animator.SetFloat("speed", 0);
                break;
            case State.stay:
                // Leaving stay or shoot releases the waypoint taken on entry.
                curWaypoint.SetFree();
                break;
            case State.shoot:
                shootParticle.Stop();
                curWaypoint.SetFree();
                isAgressive = false;
                animator.SetBool("shoot", false);
                break;
            case State.dead:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        switch (state)
        {
            case State.walk:
                break;
            case State.stay:
                curWaypoint.SetBusy();
                curStayTimer = UnityEngine.Random.Range(stayMinTime, stayMaxTime);
                alreadyStayedHere = true;
                break;
            case State.shoot:
                animator.SetBool("shoot", true);
                shootParticle.Play();
                curWaypoint.SetBusy();
                break;
            case State.dead:
                animator.SetFloat("deathAnimation", UnityEngine.Random.Range(0, 1f));
                animator.SetTrigger("Die");
               
				// DieEvent notifies subscribers and schedules destruction three seconds later, so
				// the object remains while the death animation plays.
				DieEvent();
                break;
            default:
                throw new ArgumentOutOfRangeException("state", state, null);
        }

        myState = state;
    }

    protected override void GetNextWaypoint()
    {
        // Reset so the next waypoint can be stayed at again.
        alreadyStayedHere = false;
        base.GetNextWaypoint();
    }

    public override void Initialize(int newFloor, FloorWaypoint wp)
    {
        base.Initialize(newFloor, wp);
        // Range(0, 2) gives 0 or 1, so about half the enemies start walking the chain forward and
        // half backward.
        moveForward = UnityEngine.Random.Range(0, 2) == 0;
    }

    public override void Shoot(Bot enemy)
    {
        isAgressive = true;
        shootTarget = enemy;
    }

    public override void Die()
    {
        base.Die();
        // The guard keeps repeated Die calls from firing the death event twice.
        if (myState != State.dead)
            SetState(State.dead);
    }

    public override bool isSwatShouldTargetThisBot()
    {
        return true;
    }
}
