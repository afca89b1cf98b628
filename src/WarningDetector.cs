/*
 * Once per second, gathers the bots on botScript's floor that are within detectionRange of this
 * object and tells botScript to shoot the first suitable one. The detection type chooses the
 * filter: terrorist detectors take the first bot whose isEnemyShouldTargetThisBot is true, and
 * swat detectors take the first whose isSwatShouldTargetThisBot is true.
 */
using System;
using System.Linq;
using UnityEngine;

public class WarningDetector : MonoBehaviour
{
    private float detectionTimer;
    private float detectionTick = 1;

    [SerializeField] private float detectionRange = 5;
    [SerializeField] private Bot botScript;

    [SerializeField] private DetectionType detectionType;

    public enum DetectionType
    {
        terrorist,
        swat
    }

    private void Update()
    {
        // The timer starts at 0, so the first check runs on the first frame; each later check
        // waits detectionTick seconds of scaled time.
        if (detectionTimer > 0)
        {
            detectionTimer -= Time.deltaTime;
        }
        else
        {
            detectionTimer = detectionTick;

            CheckBots();
        }
    }

    void CheckBots()
    {
        if (botScript != null)
        {
            // Distance is measured from this detector's transform, while the floor comes from
            // botScript.
            var botsOnFloor = BotController.instance.GetBotsOnFloor(botScript.floor).Where(bot => Vector3.Distance(bot.transform.position, transform.position) < detectionRange).ToArray();

            if (botsOnFloor.Length > 0)
            {
                switch (detectionType)
                {
                    case DetectionType.terrorist:
                        var enemyBot = botsOnFloor.FirstOrDefault(bot => bot.isEnemyShouldTargetThisBot());
                        if (enemyBot != null)
                        {
                            botScript.Shoot(enemyBot);
                        }

                        break;
                    case DetectionType.swat:
                        var swat = botsOnFloor.FirstOrDefault(bot => bot.isSwatShouldTargetThisBot());
                        if (swat != null)
                        {
                            botScript.Shoot(swat);
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
