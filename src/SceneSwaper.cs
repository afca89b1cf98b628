/*
 * Loads the next scene in build order, wrapping to index 0 after the last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour
{
    private int curScene;
    private void Awake()
    {
        curScene = SceneManager.GetActiveScene().buildIndex;
    }

    public void NextScene()
    {
        // True only when curScene + 1 is a valid index: with 3 scenes, index 1 loads 2, while
        // index 2 loads 0.
        if (SceneManager.sceneCountInBuildSettings - 1 >= curScene + 1)
        {
            SceneManager.LoadScene(curScene + 1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }
}
