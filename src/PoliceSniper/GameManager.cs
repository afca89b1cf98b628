/*
 * Holds the session's money and screen state. Money is loaded from PlayerPrefs on Awake and
 * changed through AddMoney and SpentMoney, which save and redraw it, while mission earnings
 * collect separately in earnedMoney until WinGame or LoseGame add them to the balance. Every
 * screen change goes through SetGameState, which shows only the panels registered for the new
 * state. Win, lose and pause freeze the game by setting timeScale to 0, and the handlers that
 * leave these screens set it back to 1.
 */
using System;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace PoliceSniper
{
    public class GameManager : MonoBehaviour
    {
        public GameState state;
        /// <summary>
        /// Each entry ties a game state to the objects shown in that state.
        /// </summary>
        public Panel[] panels;

        public static GameManager instance;

        [SerializeField] private int adsVerisonStartMoney;

        [SerializeField] private int amazonVersionStartMoney = 10000;

        [SerializeField] private int money;

        /// <summary>
        /// Mission earnings, kept apart from money until the mission ends.
        /// </summary>
        private int earnedMoney;

        [SerializeField] private Text[] earnedMoneyCountTexts;

        [SerializeField] private Text[] moneyTexts;

        /// <summary>
        /// Scaled Time.time at Awake; the win and lose handlers measure elapsed time from it.
        /// </summary>
        private float startTime;

        /// <summary>
        /// Created on first use by the handlers that call into the Android activity, then reused.
        /// </summary>
        private AndroidJavaClass _androidJavaClass;

        [Serializable]
        public class Panel
        {
            public GameState state;
            public GameObject[] gameObjects;
            public Vector2 initialSize;
        }

        public enum GameState
        {
            Game,
            Pause,
            Shop,
            DifficultSelect,
            Win,
            Lose,
            BulletFollow,
            SmartBullet,
        }
        

        private void Awake()
        {
            startTime = Time.time;

            instance = this;

            // A player with no saved balance starts with adsVerisonStartMoney.
            money = PlayerPrefs.GetInt("money", adsVerisonStartMoney);

            RefreshMoneyTexts();
        }

        #region Money

        public void AddMoney(int amount)
        {
            money += amount;
            PlayerPrefs.SetInt("money", money);
            RefreshMoneyTexts();

        }

        public void EarnMoney(int amount)
        {
            // Only accumulates; nothing is saved or redrawn until WinGame or LoseGame add the
            // total.
            earnedMoney += amount;
        }

        public bool CheckMoney(int amount)
        {
            // An equal balance counts as enough, e.g. 100 money passes a check for 100.
            return money >= amount;
        }

        public void SpentMoney(int amount)
        {
            // Subtracts without its own check; the shop calls CheckMoney first.
            money -= amount;
            PlayerPrefs.SetInt("money", money);
            RefreshMoneyTexts();
        }

        private void RefreshMoneyTexts()
        {
            for (int i = 0; i < moneyTexts.Length; i++)
            {
                if (moneyTexts[i] != null)
                {
                    moneyTexts[i].text = money.ToString();
                }
            }
        }

        private void RefreshEarnedMoneyTexts()
        {
            for (int i = 0; i < earnedMoneyCountTexts.Length; i++)
            {
                if (earnedMoneyCountTexts[i] != null)
                {
                    // Zero or negative earnings display as "0".
                    if (earnedMoney > 0)
                    {
                        earnedMoneyCountTexts[i].text = earnedMoney.ToString();
                    }
                    else
                    {
                        earnedMoneyCountTexts[i].text = "0";
                    }
                }
            }
        }
        #endregion

        #region Buttons
        public void RestartLevel()
        {
            Time.timeScale = 1;
            Managers.LoadingManager.Instance.ReloadScene();
        }

        public void GenerateNewMission()
        {
            if (MissionController.instance.isTutorial())
            {
                // Leaving the tutorial for a new mission stores easy, so the reloaded
                // MissionController no longer starts the tutorial.
                PlayerPrefs.SetInt("SelectedDifficult", (int)MissionController.Difficult.easy);
            }
            Time.timeScale = 1;
            Managers.LoadingManager.Instance.ReloadScene();
        }

        public void MainMenu()
        {
            Time.timeScale = 1;
            Managers.LoadingManager.Instance.LoadSceneAsync(0);
            LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
        }

        public void ResumeGame()
        {
            if (_androidJavaClass == null)
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Calls "callJava" on the current Android activity with a string argument, as
            // LoseGame, WinGame and PauseGame also do.
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowMistakeRewardAd");
            Time.timeScale = 1;
            SetGameState(GameState.Game);
            LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
        }

        public void LoseGame()
        {
            // Elapsed time since Awake picks the argument: 150 seconds or less passes "winlose",
            // longer passes "winloselong"; since Time.time is scaled, paused time does not count.
            GBNHZshow.Instance.Show(Time.time - startTime <= 150 ? "winlose" : "winloselong");
            if (earnedMoney > 0)
            {
                AddMoney(earnedMoney);
            }

            // Freezes scaled time for the result screen; leaving it through a reload or the menu
            // sets it back to 1.
            Time.timeScale = 0;
            SetGameState(GameState.Lose);

            if (_androidJavaClass == null)
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowFull");

            LANRIDORFlurry.Instance.pSetEventStr("Lose");
        }

        public void OpenShop()
        {
            SetGameState(GameState.Shop);
        }

        public void OpenDifficultPanel()
        {
            SetGameState(GameState.DifficultSelect);
        }

        public void ClearPrefs()
        {
            // Removes every saved preference, including money, purchases, upgrades and the
            // selected difficulty, then reloads the scene.
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Managers.LoadingManager.Instance.ReloadScene();
        }

        public void TryReturnToGame()
        {
            // Only BulletFollow and SmartBullet return to Game and restore timeScale; in every
            // other state the call does nothing.
            switch (state)
            {
                case GameState.Game:
                case GameState.Pause:
                case GameState.Shop:
                case GameState.DifficultSelect:
                case GameState.Win:
                case GameState.Lose:
                    return;

                case GameState.BulletFollow:
                    SetGameState(GameState.Game);
                    Time.timeScale = 1;
                    return;

                case GameState.SmartBullet:
                    SetGameState(GameState.Game);
                    Time.timeScale = 1;
                    return;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void WinGame()
        {
            GBNHZshow.Instance.Show(Time.time - startTime <= 150 ? "winlose" : "winloselong");
            // The earned total is drawn before AddMoney, so the win screen shows this mission's
            // earnings.
            RefreshEarnedMoneyTexts();
            if (earnedMoney > 0)
            {
                AddMoney(earnedMoney);
            }

            Time.timeScale = 0;

            if (_androidJavaClass == null)
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowFull");

            SetGameState(GameState.Win);
        }

        public void SmartBulletScreen()
        {
            SetGameState(GameState.SmartBullet);
        }

        public void BulletFollowScreen()
        {
            SetGameState(GameState.BulletFollow);
        }

        public void PauseGame()
        {
            GBNHZshow.Instance.Show("pause");
            Time.timeScale = 0;

            if (_androidJavaClass == null)
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowFull");

            SetGameState(GameState.Pause);
        }

        public void SetGameState(GameState _state)
        {
            state = _state;
            // Each object is enabled exactly when its panel's state matches; an object listed
            // under several panels ends with the setting of the last one, and null entries are
            // skipped.
            foreach (var panel in panels)
            {
                foreach (var o in panel.gameObjects)
                {
                    if(o!=null)
                        o.SetActive(panel.state == state);
                }
            }
        }
        #endregion
    }
}
