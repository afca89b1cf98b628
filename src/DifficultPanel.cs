/*
 * Locks every difficulty button after the first until the tutorial flag is set, and starts the
 * game at the chosen difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultPanel : MonoBehaviour
{
    [SerializeField] private Button[] difficultButtons;

    void OnEnable()
    {
        LoadPrefs();
    }

    void LoadPrefs()
    {
        var tutorCompleted = PlayerPrefs.GetInt("tutorCompleted", 0);
        for (int i = 1; i < difficultButtons.Length; i++)
        {
            difficultButtons[i].interactable = tutorCompleted > 0;
        }
    }

    public void PlayDifficult(int dif)
    {
        LANRIDORFlurry.Instance.pSetEventKeyVal("Start Level N",dif.ToString());
        // The choice reaches the Game scene through PlayerPrefs under SelectedDifficult.
        PlayerPrefs.SetInt("SelectedDifficult",dif);
        Managers.LoadingManager.Instance.LoadSceneAsync("Game");
    }

}
