/*
 * Checks each player-facing feature end to end by loading scenes, tapping named commands and
 * advancing frames, then reading the rendered screen text, the saved PlayerPrefs and the captured
 * console log. Each test starts from the cleared prefs, a time scale of 1 and the fixed random
 * seed that the GameTest constructor sets up, so the starting money of 1000 and the mission sizes
 * repeat from run to run. Screen text marks a shown object by its name, a disabled button by
 * "(disabled)" and an image state by a bracketed tag. Tests build on one another only through
 * state they create themselves inside the test.
 */
using System.Linq;
using PoliceSniper;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test for each thing the game sets out to do, run as the example runs it.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void Menu_panels_switch_and_the_loading_canvas_hides_once_the_ad_loader_reports()
    {
        // The scene is loaded without running a frame so that the loading canvas can be seen
        // before the first update hides it. One 1/60 s frame is enough for the ad loader to
        // report, and money shows the cleared-prefs default of 1000.
        SceneManager.LoadScene("Menu");
        Assert.Contains("canvasLoading", Screen);
        PlayerLoop.RunFrame(1 / 60f);
        Assert.DoesNotContain("canvasLoading", Screen);
        Assert.Contains("moneyText: 1000", Screen);
        // The shop and the menu panels replace each other, so exactly one of them is on screen
        // after either tap.
        Tap("UI_MenuController.OpenShop");
        Assert.Contains("shopPanel", Screen);
        Assert.DoesNotContain("menuPanel", Screen);
        Tap("UI_MenuController.OpenMenu");
        Assert.Contains("menuPanel", Screen);
        Assert.DoesNotContain("shopPanel", Screen);
    }

    [Fact]
    public void Difficulties_open_after_the_tutorial_and_a_choice_is_saved_reported_and_loads_the_game()
    {
        Load("Menu");
        // With tutorCompleted unsaved, only the tutorial button is enabled and both other
        // difficulties are greyed out.
        Tap("UI_MenuController.OpenDifficult");
        Assert.Contains("easyButton (disabled)", Screen);
        Assert.Contains("hardButton (disabled)", Screen);
        Assert.DoesNotContain("tutorialButton (disabled)", Screen);
        // Picking difficulty 0 loads build index 1, saves the choice under SelectedDifficult and
        // logs a level-start event carrying the same number.
        Tap("DifficultPanel.PlayDifficult 0");
        Assert.Equal(1, ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedDifficult", -1));
        Assert.Contains("Event: Start Level N = 0", log.ToString());

        // Once tutorCompleted is 1, a fresh menu enables every difficulty button.
        PlayerPrefs.SetInt("tutorCompleted", 1);
        Load("Menu");
        Tap("UI_MenuController.OpenDifficult");
        Assert.DoesNotContain("(disabled)", Screen);
    }

    [Fact]
    public void A_skin_is_bought_when_the_one_before_is_owned_and_the_gun_wears_the_selected_one()
    {
        Load("Menu");
        Tap("UI_MenuController.OpenShop");
        // Moving one item on from Classic shows Desert, which can be bought because Classic, the
        // item before it, is always owned. Its price of 200 takes money from 1000 to 800, and the
        // buy button disappears once the purchase is saved as owned and selected.
        Tap("ShopManager.NextItem");
        Assert.Contains("itemName: Desert", Screen);
        Assert.Contains("buyButton", Screen);
        Tap("ShopManager.BuyItem");
        Assert.Contains("moneyText: 800", Screen);
        Assert.DoesNotContain("buyButton", Screen);
        Assert.Equal(800, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("ItemBuyed1"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedItem"));

        // The Game scene reads selectedItem and puts the matching skin material on the gun's
        // renderer.
        Load("Game");
        Assert.Equal("skin1", Find<MeshRenderer>().materials[0].name);
    }

    [Fact]
    public void An_upgrade_levels_up_for_its_price_and_its_slot_shows_level_price_and_name()
    {
        // Tab 1 holds the upgrades. Levelling upgrade 0 from 0 costs 100 (1000 to 900), after
        // which its slot shows the next price of 150 and exactly one active segment, counted as
        // the number of pieces the slot splits into on the marker, minus one.
        OpenShopTab(1);
        Tap("ShopManager.UpgradeLevelUp 0");
        var slot = Section("upgradeSlot0", "upgradeSlot1");
        Assert.Contains("upgradeName: Power", slot);
        Assert.Contains("costText: 150", slot);
        Assert.Equal(1, slot.Split("[activeSegment]").Length - 1);
        Assert.Contains("moneyText: 900", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Upgrade0"));
    }

    [Fact]
    public void A_consumable_is_bought_and_its_count_is_saved_and_shown()
    {
        // Consumable 0 costs 150 (1000 to 850). Reloading the menu and reopening tab 2 reads the
        // count back from prefs, so it still shows 1.
        OpenShopTab(2);
        Tap("ShopManager.BuyConsumable 0");
        Assert.Contains("countText: 1", Screen);
        Assert.Contains("consumableName: SmartBullet", Screen);
        Assert.Contains("moneyText: 850", Screen);

        OpenShopTab(2);
        Assert.Contains("countText: 1", Screen);
    }

    [Fact]
    public void Shop_tabs_switch()
    {
        OpenShopTab(2);
        Assert.Contains("consumablesPanel", Screen);
        Assert.DoesNotContain("itemsPanel", Screen);
        // The selected tab shows its activated image and the other tab shows the not-activated
        // one.
        Assert.Contains("consumablesTab [activatedImage]", Screen);
        Assert.Contains("itemsTab [notActivatedImage]", Screen);
    }

    [Fact]
    public void Music_starts_in_the_menu()
    {
        Load("Menu");
        // The music call is checked through the console line it writes, including the 0.7 volume.
        Assert.Contains("Music: music at volume 0.7", log.ToString());
    }

    [Fact]
    public void The_sdk_objects_are_spawned_once_and_kept_across_scenes()
    {
        // The scenes are visited several times before the test checks that one GBNHZinit object
        // survives. A listener added after all of these loads is called exactly once within 0.1 s.
        Load("Menu");
        Load("TestAds");
        Load("Menu");
        Load("Game");
        Assert.NotNull(Find<GBNHZinit>());
        int calls = 0;
        GBNHZinit.AddOnLoadListener(ok => calls++);
        Wait(0.1f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void A_mission_spreads_the_saved_difficultys_units_over_active_floors_behind_the_loading_canvas()
    {
        // Difficulty 2 gives six terrorists and six hostages, and every floor that holds bots is
        // an active floor. The loading canvas stays up until baking ends within two seconds, and
        // by then every queued block's renderer is off.
        PlayerPrefs.SetInt("SelectedDifficult", 2);
        Load("Game");
        Assert.Contains("terroristAliveText: 0/6\\nTerrorist's", Screen);
        Assert.Equal(6, Units.OfType<Enemy>().Count());
        Assert.Equal(6, Units.OfType<Hostage>().Count());
        Assert.All(Find<Building>().floors.Where(f => f.GetBots().Any()), f => Assert.Equal(Floor.Type.activeFloor, f.type));
        Assert.Contains("canvasLoading", Screen);
        Wait(2);
        Assert.DoesNotContain("canvasLoading", Screen);
        Assert.All(Find<MB3_TextureBaker>().objsToMesh, block => Assert.False(block.GetComponent<MeshRenderer>().enabled));
    }

    [Fact]
    public void Units_walk_and_swat_arrive_and_fight_by_themselves()
    {
        PlayerPrefs.SetInt("SelectedDifficult", 2);
        Load("Game");
        // Start positions are keyed by unit so that movement can be measured as more than 0.5
        // units of distance after five seconds. Every hostage must move, but at least one
        // terrorist moving is enough.
        var start = Units.ToDictionary(u => u, u => u.transform.position);
        Wait(5);
        bool Moved(Bot u) => Vector3.Distance(u.transform.position, start[u]) > 0.5f;
        Assert.All(Units.OfType<Hostage>(), h => Assert.True(Moved(h)));
        Assert.Contains(Units.OfType<Enemy>(), Moved);
        bool swatArrived = false;
        // The Wait in the loop's iterator runs after each check, so units are polled once per
        // simulated second for up to 120 s until a Swat unit appears. By then at least one
        // terrorist or hostage must have been killed.
        for (int i = 0; i < 120; i++, Wait(1)) swatArrived |= Units.Any(u => u is Swat);
        var mission = Find<MissionController>();
        Assert.True(swatArrived);
        Assert.True(mission.terroristsKilled + mission.hostagesKilled > 0);
    }

    [Fact]
    public void Kills_pay_or_cost_and_the_last_terrorist_wins_with_the_earnings_banked()
    {
        // With no saved difficulty the mission has three terrorists, and the alive text counts
        // kills against that total, so one kill reads 1/3. Hostage and Swat deaths each show a 50G
        // penalty line.
        Load("Game");
        Units.OfType<Hostage>().First().Die();
        Wait(0.1f);
        Assert.Contains("penaltyText: Hostage died\\nPenalty: 50G", Screen);
        var terrorists = Units.OfType<Enemy>().ToArray();
        terrorists[0].Die();
        Wait(0.1f);
        Assert.Contains("terroristAliveText: 1/3\\nTerrorist's", Screen);
        Units.OfType<Swat>().First().Die();
        Wait(0.1f);
        Assert.Contains("penaltyText: Swat died\\nPenalty: 50G", Screen);
        terrorists[1].Die();
        terrorists[2].Die();
        Wait(0.1f);
        Assert.Contains("winPanel", Screen);
        // Killing the last terrorist opens the win panel with 150 earned, banks it onto the
        // starting 1000 as 1150 and freezes time.
        Assert.Contains("earnedMoneyCountText: 150", Screen);
        Assert.Equal(1150, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Every_hostage_down_loses_the_round()
    {
        Load("Game");
        // The lose panel must stay hidden until the last hostage dies, and every death shows the
        // hostage penalty text.
        foreach (var hostage in Units.OfType<Hostage>().ToArray())
        {
            Assert.DoesNotContain("losePanel", Screen);
            hostage.Die();
            Wait(0.1f);
            Assert.Contains("Hostage died", Screen);
        }
        Assert.Contains("losePanel", Screen);
        Assert.DoesNotContain("gamePanel", Screen);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Game_screens_pause_resume_and_open_the_shop_and_difficulties()
    {
        Load("Game");
        // Pausing swaps the game panel for the pause panel and sets the time scale to 0. Resuming
        // restores both.
        Tap("GameManager.PauseGame");
        Assert.Contains("pausePanel", Screen);
        Assert.DoesNotContain("gamePanel", Screen);
        Assert.Equal(0, Time.timeScale);
        Tap("GameManager.ResumeGame");
        Assert.Contains("gamePanel", Screen);
        Assert.Equal(1, Time.timeScale);
        // The shop opened from the game shows the first item, Classic. Opening the difficulty
        // panel closes the shop.
        Tap("GameManager.OpenShop");
        Assert.Contains("itemName: Classic", Screen);
        Tap("GameManager.OpenDifficultPanel");
        Assert.Contains("difficultPanel", Screen);
        Assert.DoesNotContain("shopPanel", Screen);
    }

    [Fact]
    public void Game_screens_restart_start_a_new_mission_clear_progress_and_go_to_the_menu()
    {
        Load("Game");
        var first = Find<GameManager>();
        Tap("GameManager.PauseGame");
        // Restarting reloads the scene, so a different GameManager instance exists afterwards and
        // the game runs unpaused.
        Tap("GameManager.RestartLevel");
        Assert.NotSame(first, Find<GameManager>());
        Assert.Contains("gamePanel", Screen);
        Assert.Equal(1, Time.timeScale);
        // With the fixed seed, a newly generated mission has four terrorists.
        Tap("GameManager.GenerateNewMission");
        Assert.Contains("terroristAliveText: 0/4\\nTerrorist's", Screen);
        // Money is set to 5 so that ClearPrefs can be seen restoring 1000. ClearPrefs also
        // unpauses the game and returns to the three-terrorist first mission.
        PlayerPrefs.SetInt("money", 5);
        Tap("GameManager.PauseGame");
        Tap("GameManager.ClearPrefs");
        Assert.Contains("moneyText: 1000", Screen);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("terroristAliveText: 0/3\\nTerrorist's", Screen);
        Tap("GameManager.MainMenu");
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void The_tutorial_leads_the_first_mission_and_its_completion_is_saved()
    {
        // The first mission opens on tutorial step 0. Closing it hides the tutorial root, and step
        // 2 must not appear on its own within 30 s.
        Load("Game");
        Assert.Contains("tutorial0", Screen);
        Tap("Tutorial.CloseTutorial 0");
        Assert.DoesNotContain("rootPanel", Screen);
        Wait(30);
        Assert.DoesNotContain("tutorial2", Screen);
        var terrorists = Units.OfType<Enemy>().ToArray();
        // The first terrorist kill brings up step 1 together with exactly one Swat unit.
        terrorists[0].Die();
        Wait(0.1f);
        Assert.Contains("tutorial1", Screen);
        Assert.Single(Units.OfType<Swat>());
        Tap("Tutorial.CloseTutorial 1");
        // Step 2 is polled for once per simulated second, for at most 300 s.
        for (int i = 0; i < 300 && !Screen.Contains("tutorial2"); i++) Wait(1);
        Assert.Contains("tutorial2", Screen);
        foreach (var terrorist in terrorists.Skip(1)) terrorist.Die();
        // Killing the remaining terrorists saves tutorCompleted as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorCompleted"));
    }

    [Fact]
    public void A_smart_bullet_shot_in_slow_motion_hits_a_bot_and_returns_to_the_game()
    {
        Load("Game");
        var bullet = Find<SmartBullet>();
        var target = Units.OfType<Enemy>().First();
        // The target is placed 2 units ahead of the bullet along its facing, so a straight shot
        // meets it. Shooting drops the time scale to 0.1.
        target.transform.position = bullet.transform.position + bullet.transform.forward * 2;
        Tap("GameManager.SmartBulletScreen");
        Tap("SmartBullet.Shoot");
        Assert.Equal(0.1f, Time.timeScale);
        Wait(3);
        Assert.False(target.isAlive());
        // The expected log line is the one the bullet writes on a bot hit. After the kill, the
        // alive text reads 1/3 and normal speed returns.
        Assert.Contains("Попал в ботов", log.ToString());
        Assert.Contains("terroristAliveText: 1/3\\nTerrorist's", Screen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_steered_smart_bullet_hits_the_wall_and_the_follow_camera_hands_back()
    {
        Load("Game");
        // Every unit is lifted 100 units up so that the bullet can only meet the wall. Showing the
        // bullet view turns off both the first-person camera and the gun camera.
        foreach (var unit in Units) unit.transform.position += new Vector3(0, 100, 0);
        var bullet = Find<SmartBullet>();
        var fpsCamera = Find<Camera>();
        var gunCamera = Find<GunHanddle>().GetComponentsInChildren<Camera>().Single(c => c.name == "gunCam");
        Tap("SmartBulletCam.ShowBullet SmartBullet");
        Assert.False(fpsCamera.enabled);
        Assert.False(gunCamera.enabled);
        Tap("GameManager.SmartBulletScreen");
        Tap("SmartBullet.Shoot");
        // A left turn of 600 leaves the bullet's heading with a positive x component above 0.1.
        Tap("SmartBullet.TurnLeft 600");
        Wait(2);
        Assert.True(bullet.transform.forward.x > 0.1f);
        // Switching to the follow screen and back to the bullet screen freezes the heading. Over
        // one second it must drift by less than 0.001.
        Tap("GameManager.BulletFollowScreen");
        Tap("GameManager.SmartBulletScreen");
        var heading = bullet.transform.forward;
        Wait(1);
        Assert.True(Vector3.Distance(heading, bullet.transform.forward) < 0.001f);
        Wait(60);
        // Within 60 s the wall-hit log line appears, and control returns to the game panel with
        // both cameras enabled again.
        Assert.Contains("Попал в стенку", log.ToString());
        Assert.Contains("gamePanel", Screen);
        Assert.True(fpsCamera.enabled);
        Assert.True(gunCamera.enabled);
    }

    [Fact]
    public void The_crosshair_shows_the_scope_of_the_gun_in_hand_or_none()
    {
        Load("Game");
        Tap("UIcrosshairController.ShowScopeOfCurrentGun");
        Assert.Contains("simpleScope", Screen);
        Assert.DoesNotContain("zoomScope", Screen);
        // Scenes.Set writes the gun holder's currentGunZoomed field directly, so the crosshair
        // picks the zoom scope the next time it asks.
        Scenes.Set(Find<GunHanddle>(), "currentGunZoomed", true);
        Tap("UIcrosshairController.ShowScopeOfCurrentGun");
        Assert.Contains("zoomScope", Screen);
        Assert.DoesNotContain("simpleScope", Screen);
        Tap("UIcrosshairController.HideAllCrosshairs");
        Assert.DoesNotContain("Scope", Screen);
    }

    [Fact]
    public void Scene_loading_shows_the_loading_panel_and_the_scene_swapper_wraps()
    {
        Load("Menu");
        // The asynchronous load shows its panel at once but keeps scene 0 active until one frame
        // has run.
        Find<Managers.LoadingManager>().LoadSceneAsync("Game");
        Assert.Contains("loadingPanel", Screen);
        Assert.Equal(0, ActiveScene);
        PlayerLoop.RunFrame(1 / 60f);
        Assert.Equal(1, ActiveScene);
        Load("TestAds");
        // From the TestAds scene, the next scene wraps around to build index 0.
        Tap("SceneSwaper.NextScene");
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void The_test_ads_screen_reports_the_ad_data_and_the_books_rows()
    {
        Load("TestAds");
        // The section runs from the charText line to its line break. Because the screen writes
        // text newlines as the two characters backslash and n, the whole text stays on that one
        // line.
        var text = Section("charText", "\n");
        Assert.Contains("Не загружены данные по Crosspromo и Youtube", text);
        Assert.Contains("Облако недоступно", text);
        Assert.Contains("0 - Sniper (34)", text);
        Assert.Contains("2 - Terrorist (41)", text);
        Assert.DoesNotContain("loadingPanel", Screen);
        Tap("TestAds.Reward");
        // A reward replaces the text so that it begins with Reward, and Restart goes back to build
        // index 0.
        Assert.Contains("charText: Reward\\n", Screen);
        Tap("TestAds.Restart");
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void Make_combine_mesh_hides_every_renderer_and_gives_the_building_an_empty_mesh()
    {
        // The building is assembled by hand with no scene loaded: a root with its own renderer and
        // one child block. MakeCombineMesh turns off both renderers and leaves a mesh on the
        // root's filter.
        var root = new GameObject("building");
        root.AddComponent<MeshFilter>();
        var own = root.AddComponent<MeshRenderer>();
        var building = root.AddComponent<Building>();
        var block = new GameObject("block");
        block.transform.SetParent(root.transform);
        block.AddComponent<MeshFilter>();
        var blockRenderer = block.AddComponent<MeshRenderer>();
        building.MakeCombineMesh();
        Assert.False(own.enabled);
        Assert.False(blockRenderer.enabled);
        Assert.NotNull(root.GetComponent<MeshFilter>().mesh);
    }
}
