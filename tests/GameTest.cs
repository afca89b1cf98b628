using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example's scenes, taps and frames; the engine's state is shared.</summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame(1 / 60f);
    }

    protected static void Tap(string command) => Assert.Equal("", Program.Run(command));
    protected static void Wait(float seconds) => Program.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    protected static string Screen => Program.Screen();
    protected static int ActiveScene => SceneManager.GetActiveScene().buildIndex;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static Bot[] Units => Find<Building>().floors.SelectMany(f => f.GetBots()).ToArray();

    /// <summary>The lines of the screen from one object's line up to the next line that names another.</summary>
    protected static string Section(string from, string to)
    {
        var screen = Screen;
        int start = screen.IndexOf(from, StringComparison.Ordinal);
        int end = screen.IndexOf(to, start + 1, StringComparison.Ordinal);
        return screen.Substring(start, (end < 0 ? screen.Length : end) - start);
    }

    /// <summary>Sets a serialized field as a scene would.</summary>
    protected static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>A building far above the mission's, with three chained waypoints 2 apart on each floor.</summary>
    protected static Building CustomBuilding(params Floor.Type[] types)
    {
        var building = new GameObject("Building").AddComponent<Building>();
        building.Initialize(types.Length);
        for (int i = 0; i < types.Length; i++)
        {
            var floor = new GameObject("floor").AddComponent<Floor>();
            floor.type = types[i];
            floor.Initialize(i, 3);
            for (int w = 0; w < 3; w++)
            {
                var wp = new GameObject("waypoint").AddComponent<FloorWaypoint>();
                wp.transform.position = new Vector3(w * 2, 100 + i * 5, 0);
                floor.floorWaypoints[w] = wp;
                if (w > 0)
                {
                    wp.SetPreviousWaypoint(floor.floorWaypoints[w - 1]);
                    floor.floorWaypoints[w - 1].SetNextWaypoint(wp);
                }
            }
            building.floors[i] = floor;
        }
        return building;
    }
}
