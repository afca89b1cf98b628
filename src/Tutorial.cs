/*
 * Manages tutorial panels indexed by id, with parallel arrays recording which tutorials are
 * showing now and which have already been shown. ShowTutorial activates only the panel whose index
 * equals id and stops the action camera's time. CloseTutorial hides all panels, sets camera time
 * back to 1 and marks that id as shown. Every id used must be a valid index into all three arrays.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Туториал для игры
/// для огран показа
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;

    [SerializeField] private GameObject[] tutorials;  //панели туториалов

    [SerializeField] private bool[] alreadyShowedTutorials;  //показан ли туториал(для бана на повторный показ)
    [SerializeField] private bool[] showingNow;

    [SerializeField] private GameObject rootPanel;  
    
    [SerializeField] private AS_ActionCamera cam;

    private void Awake()
    {
        instance = this;
    }
    public void ShowTutorial(int id)
    {
        rootPanel.SetActive(true);
        for (int i = 0; i < tutorials.Length; i++)
        {
            tutorials[i].SetActive(i==id);
        }

        // Only this id is flagged; another id's flag stays set until its own CloseTutorial call.
        showingNow[id] = true;
        //пауза для камеры
        cam.TimeSetNow(0);
    }

    public void CloseTutorial(int id)
    {
        showingNow[id] = false;
        for (int i = 0; i < tutorials.Length; i++)
        {
            tutorials[i].SetActive(false);
        }
        
        cam.TimeSetNow(1);
        rootPanel.SetActive(false);

        alreadyShowedTutorials[id] = true;
    }

    public bool isTutorialAlreadyShowed(int id)
    {
        return alreadyShowedTutorials[id];
    }
    public bool isTutorialShowingNow(int id)
    {
        return showingNow[id];
    }

    public bool isAnyTutorialShowingNow()
    {
        // True if any flag is set; an empty array yields false.
        return showingNow.Any(show => show);
    }
}
