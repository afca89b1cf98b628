/*
 * A hostage bot driven by a per-frame state machine: Update runs the current state's movement, and
 * SetState does exit work for the old state and entry work for the new one. While walking it
 * follows waypoints and, on reaching each, may roll to start running away at triple speed, which
 * also makes it a target for enemies. Damage is split among the distinct bots that have shot it,
 * and reaching zero hp goes through Die into the dead state.
 */
using System.Collections.Generic;
using PoliceSniper;
using UnityEngine;

public class Hostage : Bot
{
    public enum State
    {
        walk,
        stay,
        run,
        dead,
    }

    private State myState = State.walk;

    /// <summary>
    /// Compared with Random.Range(0, 100), which yields 0 to 99, so values 0 through 5 trigger a
    /// run: a 6 in 100 chance per reached waypoint.
    /// </summary>
    const int runAwayChance = 5;

    public bool isRunningAway;

    /// <summary>
    /// Distinct attackers recorded by DamageBot; their count divides every hit.
    /// </summary>
    public List<Bot> countOfShooters = new List<Bot>();

    private void Update()
    {
        StateBehaviour();
    }

    private void StateBehaviour()
    {
        switch (myState)
        {
            case State.walk:

                if(curWaypoint!=null)
                {
                    Vector3 targetDir = (curWaypoint.transform.position - transform.position);
                    // Flattening the direction keeps the hostage upright, turning only around the
                    // vertical axis.
                    targetDir.y = 0;
                    Quaternion direction = Quaternion.LookRotation(targetDir);
                    transform.rotation = Quaternion.Slerp(transform.rotation, direction, Time.deltaTime * turnSpeed);
                    // Translate defaults to local space, so the hostage moves along its current
                    // facing while the rotation eases toward the waypoint.
                    transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
                    animator.SetFloat("speed", 0.2f);

                    Vector3 dir = (curWaypoint.transform.position - transform.position);
                    
                    // The squared length is compared directly, so waypointReachDistance acts as a
                    // squared distance.
                    if(dir.sqrMagnitude < waypointReachDistance)
                    {
                        // In the tutorial no run roll is made until tutorial step 1 has been
                        // shown; after that, as in normal missions, a successful roll replaces
                        // advancing to the next waypoint.
                        if (MissionController.instance.isTutorial())
                        {
                            if (Tutorial.instance.isTutorialAlreadyShowed(1))//wait untill tutorial is finished
                            {
                                if(!CheckForRun())
                                {
                                    GetNextWaypoint();
                                }
                            }
                            else
                            {
                                GetNextWaypoint();
                            }
                        }
                        else
                        {
                            if (!CheckForRun())
                            {
                                GetNextWaypoint();
                            }
                        }
                    }
                }

                break;

            case State.stay:
                break;

            case State.dead:
                break;

            case State.run:

                if (curWaypoint != null)
                {
                    Vector3 targetDir = (curWaypoint.transform.position - transform.position);
                    targetDir.y = 0;
                    Quaternion direction = Quaternion.LookRotation(targetDir);
                    transform.rotation = Quaternion.Slerp(transform.rotation, direction, Time.deltaTime * turnSpeed);
                    // Running uses three times the walking speed and the full animation speed
                    // value.
                    transform.Translate(Vector3.forward * Time.deltaTime * (moveSpeed * 3));
                    animator.SetFloat("speed", 1f);

                    Vector3 dir = (curWaypoint.transform.position - transform.position);

                    if (dir.sqrMagnitude < waypointReachDistance)
                    {
                        GetNextWaypoint();
                    }
                }
                
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    public void SetState(State state)
    {
        // The first switch handles leaving the current state and the second entering the new one;
        // myState is assigned only after both, so the exit switch still sees the old state.
        switch (myState)
        {
            case State.walk:
                animator.SetFloat("speed", 0);
                break;

            case State.stay:
                // Releases the waypoint that entering stay marked busy.
                curWaypoint.SetFree();
                break;

            case State.dead:
                break;

            case State.run:
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        switch (state)
        {
            case State.walk:
                break;

            case State.stay:
                curWaypoint.SetBusy();
                break;

            case State.dead:
                animator.SetTrigger("Die");
                DieEvent();
                break;

            case State.run:
                if (MissionController.instance.isTutorial() && !Tutorial.instance.isTutorialAlreadyShowed(2))
                {
                    Tutorial.instance.ShowTutorial(2);
                }
                // Once set, CheckForRun rolls no more and isEnemyShouldTargetThisBot reports true.
                isRunningAway = true;
                break;

            default:
                throw new System.ArgumentOutOfRangeException("state", state, null);
        }


       
        myState = state;
    }

    bool CheckForRun()
    {
        // A hostage already running away never rolls again.
        if (!isRunningAway)
        {
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd <= runAwayChance)
            {
                SetState(State.run);
                return true;
            }
        }
        return false;
    }

    public override bool isEnemyShouldTargetThisBot()
    {
        return isRunningAway;
    }

    public override void Die()
    {
        base.Die();

        // The guard keeps repeated Die calls from triggering the death animation and DieEvent more
        // than once.
        if(myState != State.dead)
            SetState(State.dead);
    }

    public override void DamageBot(float dmg, Bot bot = null)
    {
        // A null attacker is not recorded, and a repeat attacker is added only once.
        if(bot!=null && !countOfShooters.Exists(item => item == bot))
            countOfShooters.Add(bot);

        // Hits on a hostage at zero hp or below are ignored, so damage reaches Die only once.
        if (hp > 0)
        {
            // Example: with two distinct shooters recorded, a 30 damage hit removes 15 hp.
            hp -= dmg/countOfShooters.Count;

            if (hp <= 0)
            {
                Die();
            }
        }
    }
}
