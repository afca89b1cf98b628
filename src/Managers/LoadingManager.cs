/*
 * Starts asynchronous scene loads and shows an optional loading panel while they run, reached
 * through a lazily found static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Managers
{
    public class LoadingManager : MonoBehaviour
    {
        private static LoadingManager instance;

        public static LoadingManager Instance
        {
            get
            {
                // The instance is looked up in the scene on first access, and again after
                // OnDestroy clears it, so a destroyed manager is not handed out.
                if (instance == null)
                {
                    instance = FindObjectOfType<LoadingManager>();
                }
                return instance;
            }
        }

        [SerializeField] private GameObject loadingPanel;

        private void OnDestroy()
        {
            instance = null;
        }

        public void LoadSceneAsync(string scene_name)
        {
            // Scene loads reset timeScale to 1, since the pause, win and lose screens set it to 0.
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync(scene_name);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }		
        }

        public void LoadSceneAsync(int buildIndex)
        {
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync(buildIndex);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }
        }

        public void ReloadScene()
        {
            // Unlike the load methods, this leaves timeScale alone; GameManager's callers set it
            // to 1 before calling.
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }
        }
    }
}
