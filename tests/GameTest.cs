/*
 * Provides the shared harness for both test classes. The constructor captures console output and
 * resets prefs, time scale and the random seed, so every test begins from the same state.
 * Commands, waits and screen reads go through Program, and scenes are loaded with one frame run so
 * their start-up code has executed. The helpers find objects, list the building's units, cut
 * sections out of the screen text and build small stand-alone buildings for rule tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example's scenes, taps and frames; the engine's state is shared.</summary>
public abstract class GameTest
{
    /// <summary>
    /// Each test gets its own writer, which receives everything written to Console after
    /// construction.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        // A fixed seed makes spawn layouts and generated missions repeat, which the exact
        // terrorist counts in the tests depend on.
        UnityEngine.Random.InitState(7);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One 1/60 s frame runs after the load so that the new scene's objects have started before
        // the test reads the screen.
        PlayerLoop.RunFrame(1 / 60f);
    }

    /// <summary>
    /// A command that produces any output fails the test, so only commands that return an empty
    /// string count as done.
    /// </summary>
    protected static void Tap(string command) => Assert.Equal("", Program.Run(command));
    protected static void Wait(float seconds) => Program.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    protected static string Screen => Program.Screen();
    protected static int ActiveScene => SceneManager.GetActiveScene().buildIndex;
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Only the floors of the first Building that FindObjectOfType returns are listed, so units on
    /// other buildings are left out.
    /// </summary>
    protected static Bot[] Units => Find<Building>().floors.SelectMany(f => f.GetBots()).ToArray();

    /// <summary>The lines of the screen from one object's line up to the next line that names another.</summary>
    protected static string Section(string from, string to)
    {
        var screen = Screen;
        // The end is searched for after the start, so a `to` that also occurs inside `from` is not
        // matched at the start itself. When `to` is absent, the section runs to the end of the
        // screen.
        int start = screen.IndexOf(from, StringComparison.Ordinal);
        int end = screen.IndexOf(to, start + 1, StringComparison.Ordinal);
        return screen.Substring(start, (end < 0 ? screen.Length : end) - start);
    }

    /// <summary>The menu's shop, open on one tab.</summary>
    protected static void OpenShopTab(int tab)
    {
        Load("Menu");
        Tap("UI_MenuController.OpenShop");
        Tap("ShopTopPanelSwitcher.SelectPanel " + tab);
    }

    /// <summary>A building far above the mission's, with three chained waypoints 2 apart on each floor.</summary>
    protected static Building CustomBuilding(params Floor.Type[] types)
    {
        // Floors are placed 5 units apart from a height of 100, and waypoints sit at x 0, 2 and 4,
        // each linked both ways to its neighbour.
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
