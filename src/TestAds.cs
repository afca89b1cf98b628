/*
 * A debug screen that shows a loading panel while two loads finish: the ad init callback and a
 * cloud sheet load. Each callback appends a status line to charText and sets its own flag, and
 * whichever callback finds the other's flag set hides the panel. The cloud callback ignores ids
 * other than bookId and lists every row of the characters sheet.
 */
using System;
using FyberPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Text charText;
    [SerializeField] private string bookId;

    private bool adsLoaded;

    private bool balanceLoaded;

    /// <summary>
    /// Start runs once, after the first OnEnable, so re-enabling the screen keeps the text gathered
    /// so far.
    /// </summary>
    void Start()
    {
        charText.text = "Загрузка данных..\n";
    }

    private void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        GBNCloud.AddOnLoadListener(OnLoad);
    }

    /// <summary>
    /// Listeners are removed on disable and added again on enable, so only an active screen
    /// receives callbacks.
    /// </summary>
    private void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
        GBNCloud.RemoveOnLoadListener(OnLoad);
    }

    private void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;

        // The panel is hidden here only when the cloud sheet has also loaded.
        if (balanceLoaded)
        {
            loadingPanel.SetActive(false);
        }
    }

    private void OnLoad(string id, bool succsess)
    {
        if (id == bookId)
        {
            // ReadSheet can return null, which takes the no-data branch below.
            var _charInfo = GBNCloud.ReadSheet<CharInfo>(bookId, "characters");

            if (_charInfo != null)
            {
                // succsess chooses between the cloud-available and cloud-unavailable wording; the
                // rows are listed either way.
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";

                for (int i = 0; i < _charInfo.Length; i++)
                {
                    // Each row prints as index - name (age) health, with health in red rich text,
                    // for example "0 - name (30) 100".
                    charText.text += i + " - " + _charInfo[i].name + " (" + _charInfo[i].age + ")" + " <color=red>" + _charInfo[i].health + "</color>" + "\n";
                }
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }

            balanceLoaded = true;

            if (adsLoaded)
            {
                loadingPanel.SetActive(false);
            }
        }
    }

    [Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }
    

    //Debug methods
    public void Restart()
    {
        loadingPanel.SetActive(true);
        // Reloads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
