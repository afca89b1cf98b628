/*
 * Keeps a scene-wide instance that tracks terrorists, hostages and swat by subscribing to each
 * bot's death event when it is registered. A terrorist death pays rewardForTerrorist and tells the
 * mission controller, while a hostage or swat death shows a penalty and subtracts its penalty from
 * money; only hostage deaths are also reported to the mission controller.
 */
using System.Collections.Generic;
using PoliceSniper;
using UnityEngine;

public class BotController : MonoBehaviour
{
    public static BotController instance;

    private readonly List<Bot> terrorist = new List<Bot>();
    private readonly List<Bot> hostages = new List<Bot>();
    private readonly List<Bot> swats = new List<Bot>();
    private Building building;

    [SerializeField] private int rewardForTerrorist;
    [SerializeField] private PenaltyPanel penaltyPanel;
    [SerializeField] private int penaltyForSwat = 50;
    [SerializeField] private int penaltyForHostage = 50;

    void Awake()
    {
        // The last BotController to wake becomes the instance that BotGenerator registers bots
        // with.
        instance = this;
    }

    public void AddTerrorist(Bot bot)
    {
        terrorist.Add(bot);
        bot.DieHandler += SomeTerroristDie;
    }

    public void AddHostage(Bot bot)
    {
        hostages.Add(bot);
        bot.DieHandler += SomeHostageDie;
    }

    public void AddSwat(Bot bot)
    {
        swats.Add(bot);
        bot.DieHandler += SomeSwatDie;
    }

    void SomeTerroristDie(Bot bot)
    {
        terrorist.Remove(bot);
        GameManager.instance.EarnMoney(rewardForTerrorist);
        MissionController.instance.OnTerroristDown();
    }

    void SomeHostageDie(Bot bot)
    {
        hostages.Remove(bot);
        penaltyPanel.ShowPenalty("Hostage");
        GameManager.instance.EarnMoney(-penaltyForHostage);
        MissionController.instance.OnHostageDown();
    }

    void SomeSwatDie(Bot bot)
    {
        swats.Remove(bot);
        penaltyPanel.ShowPenalty("Swat");
        GameManager.instance.EarnMoney(-penaltyForSwat);
    }

    public void SetBuilding(Building newBuilding)
    {
        building = newBuilding;
    }

    public List<Bot> GetBotsOnFloor(int floorIndex)
    {
        // Needs SetBuilding to have been called first, and returns the floor's own list rather
        // than a copy.
        return building.floors[floorIndex].GetBots();
    }
}
