/*
 * Sets up and tracks a mission. On Start it reads the saved difficulty, places the player at a
 * random spawn point, generates a building at one of that point's variants, hands the building to
 * the bot controller and generator, and spawns terrorists and hostages in counts taken from
 * per-difficulty arrays. Kill callbacks then count toward winning, when all terrorists are down,
 * or losing, when all hostages are.
 */
using System;
using PoliceSniper;
using UnityEngine;
using UnityEngine.UI;

public class MissionController : MonoBehaviour
{
    [Serializable]
    public struct SpawnPointInfo
    {
        public Transform waypointForPlayer;
        public Transform[] waypointsForBuilding;
    }

    public enum Difficult
    {
        tutorial,
        easy,
        medium,
        hard,
    }

    /// <summary>
    /// Set in Awake so other components can reach it from their Start onward.
    /// </summary>
    public static MissionController instance;

    [SerializeField] private Text terroristAliveText;
    [SerializeField] private SpawnPointInfo[] spawnPoints;
    
    /// <summary>
    /// These arrays are indexed by (int)Difficult, so entry 0 is tutorial, 1 easy, 2 medium and 3
    /// hard; with the defaults, easy gives 4 terrorists, 4 hostages, a SetSwatMax value of 4 and a
    /// reward of 100.
    /// </summary>
    [SerializeField]
    private int[] rewardsForDifficult = new int[] { 100, 100, 200, 300 };

    [SerializeField]
    private int[] terroristsCountPerDifficult = new[] {3, 4, 6, 8};
    [SerializeField]
    private int[] hostagesCountPerDifficult = new[] { 3, 4, 6, 8 };
    [SerializeField]
    private int[] swatCountPerDifficult = new[] { 2, 4, 6, 8 };

    [SerializeField] private BotGenerator botGenerator;
    [SerializeField] private BuildingGenerator buildingGenerator;
    [SerializeField] private GameObject Player;
    [SerializeField] private Tutorial tutorial;

    public int terroristCount;
    public int terroristsKilled;
    public int hostagesCount;
    public int hostagesKilled;

    public Difficult curMissionDifficult = Difficult.easy;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        LoadPrefs();
        SpawnMission();
    }

    private void LoadPrefs()
    {
        // A stored value outside 0 to 3 leaves the field at its default, easy.
        switch (PlayerPrefs.GetInt("SelectedDifficult", 0))
        {
            case 0:
                curMissionDifficult = Difficult.tutorial;
                break;

            case 1:
                curMissionDifficult = Difficult.easy;
                break;

            case 2:
                curMissionDifficult = Difficult.medium;
                break;

            case 3:
                curMissionDifficult = Difficult.hard;
                break;
        }
    }

    public void SpawnMission()
    {
        // Random.Range with integers excludes the upper bound, so every spawn point and building
        // variant can be chosen and none past the end.
        int point = UnityEngine.Random.Range(0, spawnPoints.Length);
        Player.transform.position = spawnPoints[point].waypointForPlayer.position;
        Player.transform.rotation = spawnPoints[point].waypointForPlayer.rotation;
        int variant = UnityEngine.Random.Range(0, spawnPoints[point].waypointsForBuilding.Length);
        Building building = buildingGenerator.GenerateBuilding(spawnPoints[point].waypointsForBuilding[variant], 0);
        // The building is passed to both controllers before any bot is spawned in it.
        BotController.instance.SetBuilding(building);

        terroristCount = terroristsCountPerDifficult[(int) curMissionDifficult];
        hostagesCount = hostagesCountPerDifficult[(int) curMissionDifficult];

        botGenerator.SetBuilding(building);
        botGenerator.SpawnBotsInBuilding(building, terroristCount, BotGenerator.BotType.terrorist);
        botGenerator.SpawnBotsInBuilding(building, hostagesCount, BotGenerator.BotType.hostages);

        if (!isTutorial())
        {
            botGenerator.SetSwatMax(swatCountPerDifficult[(int)curMissionDifficult]);
        }
        else
        {
            // The tutorial passes 0 to SetSwatMax; SWAT are spawned instead on the first terrorist
            // kill.
            botGenerator.SetSwatMax(0);
            Tutorial.instance.ShowTutorial(0);
        }
        terroristAliveText.text = terroristsKilled + "/" + terroristCount + "\nTerrorist's";
	}

    public void OnTerroristDown()
    {
        // Checked before the increment, so this runs on the first kill only.
        if (isTutorial() && terroristsKilled == 0)
        {
            botGenerator.SpawnSwat();
            tutorial.ShowTutorial(1);
        }
        terroristsKilled++;

        terroristAliveText.text = terroristsKilled + "/" + terroristCount + "\nTerrorist's";

        // Equality means the reward and win run once, on the kill that reaches the count.
        if ((terroristCount - terroristsKilled) == 0)
        {
            // Earnings are recorded before WinGame, which adds them to the saved balance.
            GameManager.instance.EarnMoney(rewardsForDifficult[(int) curMissionDifficult]);
            GameManager.instance.WinGame();  

            if (isTutorial())
            {
                PlayerPrefs.SetInt("tutorCompleted", 1);
            }
        }
    }

    public void OnHostageDown()
    {
        hostagesKilled++;

        // Loss comes only when every spawned hostage has died.
        if ((hostagesCount - hostagesKilled) == 0)
        {
            GameManager.instance.LoseGame();

            Debug.Log("Проиграл,все заложники убиты");
        }
    }

    public bool isTutorial()
    {
        return curMissionDifficult == Difficult.tutorial;
    }
}
