/*
 * Shows a penalty message for a fixed time: ShowPenalty fills the text and sets a close time, and
 * Update hides the panel once Time.time passes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenaltyPanel : MonoBehaviour
{
    private float timeWhenClose;

    [SerializeField] private Text penaltyText;
    [SerializeField] private GameObject panel;
    [SerializeField] private float showDuration = 3;
    private void Awake()
    {
        panel.SetActive(false);
    }

    public void ShowPenalty(string botType)
    {
        penaltyText.text = botType + " died" + "\n" + "Penalty: 50G";
        // Time.time stops while timeScale is 0, so the countdown pauses with the game; a new call
        // restarts it.
        timeWhenClose = Time.time + showDuration;
        panel.SetActive(true);
    }

    private void Update()
    {
        if (Time.time > timeWhenClose)
        {
            panel.SetActive(false);
        }
    }
}
