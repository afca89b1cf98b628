/*
 * Creates bots from random prefabs on floors whose type is activeFloor. SpawnBotsInBuilding
 * spreads a batch over those floors and Update adds swat units over time up to the limit given by
 * SetSwatMax; both go through SpawnBotLogic, which picks a start waypoint by bot type, and
 * SpawnBot, which instantiates the bot, initializes it, registers it with BotController and its
 * floor, and parents it under a shared container. SpawnSwat reads the building passed to
 * SetBuilding, so that call must come first.
 */
using System;
using UnityEngine;
using System.Linq;

public class BotGenerator : MonoBehaviour
{
    public enum BotType
    {
        terrorist,
        swat,
        hostages
    }

    [SerializeField] private GameObject[] terroristsPrefabs;
    [SerializeField] private GameObject[] hostagesPrefabs;
    [SerializeField] private GameObject[] swatPrefabs;

	private int swatMax;
	private int swatCounter;
	private const float swatSpawnTime = 10f;
	private float swatSpawnTimer;
	private const int swatSpawnChance = 50;

    private Building building;
    private Transform botContainer;

    void Awake()
    {
        // A new empty object made at wake holds every spawned bot in the hierarchy.
        botContainer = new GameObject("BotContainer").transform;
		// The first swat roll happens a full interval after start.
		swatSpawnTimer = swatSpawnTime;
    }

	public void SetSwatMax(int max){
		swatMax =max;
	}

    public void SetBuilding(Building newBuilding)
    {
        building = newBuilding;
    }

	void Update ()
	{
		// Every ten seconds while under the limit it rolls Range(0, 100), which gives 0 to 99;
		// values up to 50 pass, a 51 in 100 chance, and the timer resets either way.
		if(swatCounter<swatMax)
		{
			swatSpawnTimer-=Time.deltaTime;
				if(swatSpawnTimer<=0){
					var randomForSpawnSwat = UnityEngine.Random.Range(0, 100);
					if(randomForSpawnSwat <= swatSpawnChance){
						SpawnSwat();
						swatCounter++;
					}
					swatSpawnTimer = swatSpawnTime;
				}
		}
	}

	public void SpawnSwat()
	{
		Floor[] availableFloors = building.floors.Where(floor => floor.type == Floor.Type.activeFloor).ToArray();
		// With no active floor nothing spawns.
		if (availableFloors.Any())
		{
			var floorIndex = UnityEngine.Random.Range(0, availableFloors.Length);
			SpawnBotLogic(availableFloors[floorIndex], BotType.swat);
		}
	}

	public void SpawnBotsInBuilding(Building _Building, int counts, BotType type)
	{
		Floor[] availableFloors = _Building.floors.Where(floor => floor.type == Floor.Type.activeFloor).ToArray();
		if (availableFloors.Any())
		{
			int iterationsCount, remainCounts;
			bool hasRemainCounts;
			//if necessary, determine the number of iterations by cycle
			if (counts>=availableFloors.Length)
			{
				// Each floor gets counts / floors bots and the remainder all goes to the last
				// floor: 7 bots over 3 floors gives 2, 2 and 3.
				iterationsCount = counts / availableFloors.Length;
				//Остаток от divide counts and availableFloors.Length
				remainCounts = counts % availableFloors.Length;
				//Выставляю флаг, что итераций больше, чем 1
				hasRemainCounts = true;
			}
			else
			{
				// Fewer bots than floors: one bot each on the first counts floors, so 2 bots over
				// 3 floors leave the last floor empty.
				remainCounts = 0;
				iterationsCount = 1;
			    hasRemainCounts = false;
			}


			if (hasRemainCounts)
			{
				foreach (var floor in availableFloors)
				{
					for (int i = 0; i < iterationsCount; i++)
					{
						SpawnBotLogic(floor, type);
					}
				}
			}
			else
			{
				for (int i = 0; i < counts; i++)
				{
					SpawnBotLogic(availableFloors[i], type);
				}
			}
			if (remainCounts > 0)
			{
				for (int i = 0; i < remainCounts; i++)
				{
					SpawnBotLogic(availableFloors[availableFloors.Length - 1], type);
				}
			}
		}
		else
		{
			Debug.Log("В здании нет активных этажей");
		}
	}

    private void SpawnBotLogic(Floor floor, BotType type)
    {
        FloorWaypoint wp;
        // Terrorists and hostages start on a random free waypoint, while swat start at either end
        // of the floor's chain.
        switch (type)
        {
            case BotType.terrorist:
                wp = floor.GetRandomFreeWaypoint();

                SpawnBot(wp, floor, BotType.terrorist);
                break;
            case BotType.swat:
                wp = floor.GetRandomEdgeWaypoint();

                SpawnBot(wp, floor, BotType.swat);
                break;
            case BotType.hostages:
                wp = floor.GetRandomFreeWaypoint();

                SpawnBot(wp, floor, BotType.hostages);
                break;
            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }
    }

    private void SpawnBot(FloorWaypoint wp, Floor floor, BotType type)
    {
        int prefNumber = 0;
        Bot newBot = null;
        switch (type)
        {
            case BotType.terrorist:
                prefNumber = UnityEngine.Random.Range(0, terroristsPrefabs.Length);
                newBot = Instantiate(terroristsPrefabs[prefNumber], wp.transform.position, Quaternion.identity).GetComponent<Bot>();
                break;
            case BotType.swat:
                prefNumber = UnityEngine.Random.Range(0, swatPrefabs.Length);
                newBot = Instantiate(swatPrefabs[prefNumber], wp.transform.position, Quaternion.identity).GetComponent<Bot>();
                break;
            case BotType.hostages:
                prefNumber = UnityEngine.Random.Range(0, hostagesPrefabs.Length);
                newBot = Instantiate(hostagesPrefabs[prefNumber], wp.transform.position, Quaternion.identity).GetComponent<Bot>();
                break;
        }

        if (newBot != null)
        {
            // The bot gets its floor index and start waypoint, then joins the BotController list
            // for its type and the floor's list; each registration subscribes a death handler that
            // removes it again.
            newBot.Initialize(floor.GetFloorIndex(), wp);
            switch (type)
            {
                case BotType.terrorist:
                    BotController.instance.AddTerrorist(newBot);
                    break;
                case BotType.swat:
                    BotController.instance.AddSwat(newBot);
                    break;
                case BotType.hostages:
                    BotController.instance.AddHostage(newBot);
                    break;
            }

            floor.AddBotToFloor(newBot);

            newBot.transform.SetParent(botContainer);
        }
    }
}
