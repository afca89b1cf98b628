/*
 * A Swat bot runs a small state machine with the states run, stay, shoot and dead, stepped every
 * frame from Update. In run it turns and walks toward curWaypoint, three times faster once a
 * target is captured. Reaching a free waypoint with a target switches it to shoot; otherwise it
 * moves on to the next waypoint. In shoot it faces the target and damages it every frame until the
 * target dies, then returns to run. SetState runs the old state's exit actions, then the new
 * state's entry actions.
 */
using System;
using UnityEngine;

public class Swat : Bot
{
    public enum State
    {
        run,
        stay,
        shoot,
        dead
    }

    /// <summary>
    /// Defaults to run, the first enum value, so a new Swat starts moving without any SetState
    /// call.
    /// </summary>
    private State myState;

    private bool isTargetCaptured;

    private Bot shootTarget;

    [SerializeField] private ParticleSystem shootParticle;
    
    /// <summary>
    /// Always true, so detectors of the terrorist type accept any Swat as a target.
    /// </summary>
    public override bool isEnemyShouldTargetThisBot()
    {
        return true;
    }

    private void Update()
    {
        StateBehaviour();
    }
    
    private void StateBehaviour()
    {
        switch (myState)
        {
            case State.run:

                // Without a waypoint the bot stands still while staying in run.
                if (curWaypoint != null)
                {
                    //turning 
                    var rotation = curWaypoint.transform.position - transform.position;
                    rotation.y = 0;
                    var q = Quaternion.LookRotation(rotation);
                    // Slerp by Time.deltaTime * turnSpeed eases toward the heading; with turnSpeed
                    // 5 at 60 fps, each frame covers about 8% of the remaining angle.
                    transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * turnSpeed);

                    //translating
                    transform.Translate(
                        Vector3.forward *
                        Time.deltaTime * (isTargetCaptured ? moveSpeed*3 : moveSpeed));
                    // For any nonzero moveSpeed this is 1, so the animator gets the same value
                    // whether or not the speed is tripled.
                    animator.SetFloat("speed", moveSpeed / moveSpeed);

                    //check reach
                    if ((curWaypoint.transform.position - transform.position).sqrMagnitude < waypointReachDistance)
                    {
                        // A busy waypoint is skipped even when a target is captured, so shooting
                        // waits for a free one.
                        if (!curWaypoint.GetBusyStatus())
                        {
                            if (isTargetCaptured)
                            {
                                SetState(State.shoot);
                            }
                            else
                            {
                                GetNextWaypoint();
                            }
                        }
                        else
                        {
                            GetNextWaypoint();
                        }
                    }
                }

                break;

            case State.stay:
                //Do nothing
                break;

            case State.shoot:
                
                if (shootTarget.isAlive())
                {
                    //turning  on target
                    var rotation = shootTarget.transform.position - transform.position;
                    rotation.y = 0;
                    var q = Quaternion.LookRotation(rotation);
                    transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * turnSpeed);
                    
                    //наносим урон
                    shootTarget.DamageBot(Time.deltaTime);
                }
                else
                {
                    SetState(State.run);
                }
                
                break;

            case State.dead:
                //Do nothing
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SetState(State state)
    {
        //leave state
        switch (myState)
        {
            case State.run:
                animator.SetFloat("speed", 0f);

                break;

            case State.stay:

                break;

            case State.shoot:
                shootParticle.Stop();
                isTargetCaptured = false;
                break;

            case State.dead:

                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        switch (state)
        {
            case State.run:

                break;

            case State.stay:

                break;

            case State.shoot:
                shootParticle.Play();
                break;

            case State.dead:
                // A random value in the range 0 to 1 is written to deathAnimation before the Die
                // trigger is set.
                animator.SetFloat("deathAnimation", UnityEngine.Random.Range(0f, 1f));
                animator.SetTrigger("Die"); //die anim
                DieEvent();

                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(state), state, null);
        }

        //enter state
        myState = state;
    }


    
    /// <summary>
    /// Only records the target; the switch to shoot waits until run reaches a free waypoint.
    /// </summary>
    public override void Shoot(Bot bot)
    {
        shootTarget = bot;
        isTargetCaptured = true;
    }
    
    public override void Die()
    {
        base.Die();
        // The guard keeps a repeated Die call from running the dead entry actions and DieEvent a
        // second time.
        if(myState!=State.dead)
            SetState(State.dead);
    }
}
