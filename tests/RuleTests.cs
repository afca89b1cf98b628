/*
 * Pins down the rules beneath the features using hand-built buildings and direct calls. These
 * cover how units are split over floors, how generated floors chain their waypoints, how units
 * pace, how hostage damage is shared, upgrade prices and the level cap, shop ownership order, the
 * baker's chunked hiding, negative earnings, the difficulty table, targeting and the penalty
 * timer. Most tests first load Game so that the generator, controller and baker exist, then act on
 * a CustomBuilding placed high above the mission.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the features rest on, each where the feature tests would miss a fault.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// The result holds one count per floor, in floor order.
    /// </summary>
    static int[] BotsPerFloor(Building building) => building.floors.Select(f => f.GetBots().Count).ToArray();

    [Fact]
    public void Units_are_split_over_active_floors_with_the_rest_on_the_last()
    {
        Load("Game");
        var generator = Find<BotGenerator>();
        // Seven units over three active floors give 7 / 3 = 2 each, with the remainder of 1 added
        // to the last active floor, so 2, 2, 3. The inactive floor gets none.
        var building = CustomBuilding(Floor.Type.activeFloor, Floor.Type.activeFloor, Floor.Type.activeFloor, Floor.Type.unactiveFloor);
        generator.SpawnBotsInBuilding(building, 7, BotGenerator.BotType.hostages);
        Assert.Equal(new[] { 2, 2, 3, 0 }, BotsPerFloor(building));

        // Two units over the three active floors land one each on the first two active floors and
        // none on the last.
        building = CustomBuilding(Floor.Type.unactiveFloor, Floor.Type.activeFloor, Floor.Type.activeFloor, Floor.Type.activeFloor);
        generator.SpawnBotsInBuilding(building, 2, BotGenerator.BotType.hostages);
        Assert.Equal(new[] { 0, 1, 1, 0 }, BotsPerFloor(building));

        // A building with no active floor spawns nothing and logs the no-active-floors message
        // instead.
        building = CustomBuilding(Floor.Type.firstFloor, Floor.Type.unactiveFloor);
        generator.SpawnBotsInBuilding(building, 3, BotGenerator.BotType.hostages);
        Assert.Equal(new[] { 0, 0 }, BotsPerFloor(building));
        Assert.Contains("В здании нет активных этажей", log.ToString());
    }

    [Fact]
    public void A_generated_building_lists_its_floors_and_chains_waypoints_only_on_active_ones()
    {
        Load("Game");
        var baker = Find<MB3_TextureBaker>();
        // The baker's queue size is taken before generation, so only blocks added by the new
        // building are counted.
        int queued = baker.objsToMesh.Count;
        var spot = new GameObject("spot").transform;
        spot.position = new Vector3(0, 0, 60);
        var building = Find<BuildingGenerator>().GenerateBuilding(spot, 0);

        // Generation index 0 gives a first floor, two active floors and an inactive top, with six
        // blocks queued per waypoint slot across the building.
        Assert.Equal(new[] { Floor.Type.firstFloor, Floor.Type.activeFloor, Floor.Type.activeFloor, Floor.Type.unactiveFloor },
            building.floors.Select(f => f.type));
        int width = building.floors[0].floorWaypoints.Length;
        Assert.Equal(6 * width, baker.objsToMesh.Count - queued);
        foreach (var floor in building.floors)
        {
            var wps = floor.floorWaypoints;
            // On every floor, the ends of the chain have no outward link.
            Assert.False(wps[0].isPreviousWaypointExist());
            Assert.False(wps[width - 1].isNextWaypointExist());
            if (floor.type == Floor.Type.activeFloor)
            {
                for (int w = 1; w < width; w++)
                {
                    Assert.Same(wps[w], wps[w - 1].GetNextWaypoint());
                    Assert.Same(wps[w - 1], wps[w].GetPreviousWaypoint());
                }
            }
            else
            {
                // Non-active floors link only the first waypoint to the last, and their middle
                // slots are left empty.
                Assert.Same(wps[width - 1], wps[0].GetNextWaypoint());
                Assert.All(wps.Skip(1).Take(width - 2), Assert.Null);
            }
        }
        var firstFloor = building.floors[0].transform;
        // The first floor's middle children are door blocks at every third index and middle blocks
        // elsewhere, so with a width of 7 the doors are at indices 3 and 6 is excluded.
        for (int w = 1; w < width - 1; w++)
            Assert.Equal(w % 3 == 0 ? "doorBlock(Clone)" : "middleBlock(Clone)", firstFloor.GetChild(w).name);
    }

    [Fact]
    public void A_unit_paces_back_and_forth_between_the_ends_of_its_chain()
    {
        Load("Game");
        var building = CustomBuilding(Floor.Type.unactiveFloor, Floor.Type.activeFloor);
        Find<BotGenerator>().SpawnBotsInBuilding(building, 1, BotGenerator.BotType.hostages);
        var hostage = building.floors[1].GetBots().Single();
        var xs = new List<float>();
        // Sampling x at 6 Hz for 40 s gives 240 positions along waypoints at 0, 2 and 4. The
        // extremes must come near both ends, within the tolerances given.
        for (int i = 0; i < 40 * 6; i++, Wait(1 / 6f)) xs.Add(hostage.transform.position.x);
        Assert.InRange(xs.Min(), -0.6f, 0.4f);
        Assert.InRange(xs.Max(), 3.6f, 4.6f);
        // A turn is a sign change between consecutive x steps, so pacing must reverse between 6
        // and 20 times.
        int turns = Enumerable.Range(2, xs.Count - 2).Count(i => (xs[i] - xs[i - 1]) * (xs[i - 1] - xs[i - 2]) < 0);
        Assert.InRange(turns, 6, 20);
    }

    [Fact]
    public void A_hostages_damage_is_split_among_its_distinct_shooters()
    {
        Load("Game");
        var building = CustomBuilding(Floor.Type.activeFloor);
        Find<BotGenerator>().SpawnBotsInBuilding(building, 1, BotGenerator.BotType.hostages);
        var hostage = building.floors[0].GetBots().Single();
        // The shooters are the mission's terrorists, and only their identity matters to the damage
        // split.
        var shooters = Units.OfType<Enemy>().ToArray();
        hostage.DamageBot(6, shooters[0]);
        hostage.DamageBot(6, shooters[1]);
        Assert.True(hostage.isAlive());
        // Two distinct shooters dealing 6 each leave the hostage alive, and a further 2.5 from an
        // already-counted shooter kills it.
        hostage.DamageBot(2.5f, shooters[0]);
        Assert.False(hostage.isAlive());
    }

    [Fact]
    public void An_upgrade_shows_its_last_price_and_stops_at_the_level_cap()
    {
        // Four level-ups cost 100, 150, 200 and 250, which is 700 in total, taking 5000 to 4300.
        // The slot then shows the last price of 300 with its money symbol and button.
        PlayerPrefs.SetInt("money", 5000);
        OpenShopTab(1);
        for (int i = 0; i < 4; i++) Tap("ShopManager.UpgradeLevelUp 0");
        var slot = Section("upgradeSlot0", "upgradeSlot1");
        Assert.Contains("costText: 300", slot);
        Assert.Contains("moneySymbol", slot);
        Assert.Contains("upgradeButton", slot);
        Assert.Contains("moneyText: 4300", Screen);
        // The fifth level-up costs 300 (4300 to 4000) and reaches the cap. The slot then drops its
        // price, symbol and button, and shows only active segments.
        Tap("ShopManager.UpgradeLevelUp 0");
        Assert.Contains("moneyText: 4000", Screen);
        slot = Section("upgradeSlot0", "upgradeSlot1");
        Assert.DoesNotContain("costText", slot);
        Assert.DoesNotContain("moneySymbol", slot);
        Assert.DoesNotContain("upgradeButton", slot);
        Assert.DoesNotContain("notActiveSegment", slot);
        // A tap at the cap neither charges money nor raises the saved level above 5.
        Tap("ShopManager.UpgradeLevelUp 0");
        Assert.Contains("moneyText: 4000", Screen);
        Assert.Equal(5, PlayerPrefs.GetInt("Upgrade0"));
    }

    [Fact]
    public void The_buy_button_needs_the_item_before_owned_and_the_gallery_wraps()
    {
        // Going back from Classic wraps around to Dragon, the last item, which shows no buy button
        // because the item before it is not owned.
        PlayerPrefs.SetInt("money", 100);
        Load("Menu");
        Tap("UI_MenuController.OpenShop");
        Tap("ShopManager.PreviousItem");
        Assert.Contains("itemName: Dragon", Screen);
        Assert.DoesNotContain("buyButton", Screen);
        Tap("ShopManager.NextItem");
        Assert.Contains("itemName: Classic", Screen);
        Tap("ShopManager.NextItem");
        Assert.Contains("buyButton", Screen);
        // Desert is affordable only with 200, so buying it with 100 changes nothing and leaves it
        // unowned.
        Tap("ShopManager.BuyItem");
        Assert.Contains("moneyText: 100", Screen);
        Assert.Contains("buyButton", Screen);
        Assert.Equal(0, PlayerPrefs.GetInt("ItemBuyed1"));
    }

    [Fact]
    public void The_baker_hides_the_blocks_a_chunk_at_a_time_and_the_loading_canvas_last()
    {
        Load("Game");
        var blocks = Find<MB3_TextureBaker>().objsToMesh;
        // With 10 blocks, a chunk is 10 / 4 = 2, so the hidden counts must step through 2, 4, 6, 8
        // and then 10. Distinct merges the last two steps when the count divides evenly.
        int count = blocks.Count, chunk = count / 4;
        var seen = new List<int>();
        for (int i = 0; i < 120; i++, PlayerLoop.RunFrame(1 / 60f))
        {
            int hidden = blocks.Count(b => !b.GetComponent<MeshRenderer>().enabled);
            // Only changes in the hidden count are recorded, so a frame without new hiding adds
            // nothing.
            if (hidden > 0 && (seen.Count == 0 || seen[^1] != hidden)) seen.Add(hidden);
            // The loading canvas must be shown on exactly those frames where some block is still
            // visible.
            Assert.Equal(hidden < count, Screen.Contains("canvasLoading"));
        }
        Assert.Equal(Enumerable.Range(1, 4).Select(i => i * chunk).Append(count).Distinct(), seen);
    }

    [Fact]
    public void A_baker_with_more_chunks_than_blocks_bakes_one_block_a_step()
    {
        Load("Game");
        var blocks = Find<MB3_TextureBaker>().objsToMesh;
        // A separator above the block count makes each step hide a single block. One block is
        // hidden after 0.15 s, and the canvas is gone after 0.2 s per block.
        Find<RestoreMeshBaker>().separator = blocks.Count + 1;
        Wait(0.15f);
        Assert.Equal(1, blocks.Count(b => !b.GetComponent<MeshRenderer>().enabled));
        Wait(blocks.Count * 0.2f);
        Assert.DoesNotContain("canvasLoading", Screen);
    }

    [Fact]
    public void A_negative_round_shows_zero_earned_and_banks_nothing()
    {
        PlayerPrefs.SetInt("SelectedDifficult", 1);
        Load("Game");
        // A hostage penalty of 1000 pushes the round's earnings below zero. The win panel then
        // shows 0 earned and money stays at 1000 in the menu.
        Scenes.Set(Find<BotController>(), "penaltyForHostage", 1000);
        Units.OfType<Hostage>().First().Die();
        foreach (var terrorist in Units.OfType<Enemy>().ToArray()) terrorist.Die();
        Wait(0.1f);
        Assert.Contains("earnedMoneyCountText: 0", Section("winPanel", "rootPanel"));
        Tap("GameManager.MainMenu");
        Assert.Contains("moneyText: 1000", Screen);
    }

    [Fact]
    public void The_saved_difficulty_picks_the_mission_and_unknown_values_play_easy()
    {
        // Each pair maps a saved difficulty to its terrorist count, and an unknown value such as 9
        // plays like difficulty 1, with 4 terrorists. Only difficulty 0 opens the tutorial.
        foreach (var (saved, terrorists) in new[] { (0, 3), (1, 4), (2, 6), (3, 8), (9, 4) })
        {
            PlayerPrefs.SetInt("SelectedDifficult", saved);
            Load("Game");
            Assert.Contains("terroristAliveText: 0/" + terrorists + "\\nTerrorist's", Screen);
            Assert.Equal(saved == 0, Screen.Contains("tutorial0"));
        }
    }

    [Fact]
    public void Terrorists_target_fleeing_hostages_and_swat_while_swat_target_terrorists()
    {
        Load("Game");
        var building = CustomBuilding(Floor.Type.unactiveFloor, Floor.Type.activeFloor, Floor.Type.unactiveFloor, Floor.Type.unactiveFloor);
        // The controller is pointed at the custom building so that its units take part in
        // targeting there.
        BotController.instance.SetBuilding(building);
        var generator = Find<BotGenerator>();
        generator.SpawnBotsInBuilding(building, 1, BotGenerator.BotType.terrorist);
        generator.SpawnBotsInBuilding(building, 1, BotGenerator.BotType.hostages);
        var terrorist = building.floors[1].GetBots().OfType<Enemy>().Single();
        var hostage = building.floors[1].GetBots().OfType<Hostage>().Single();
        // A hostage that is not fleeing survives 20 s beside a terrorist, and once isRunningAway
        // is set it is shot within 25 s.
        Wait(20);
        Assert.True(hostage.isAlive());
        hostage.isRunningAway = true;
        Wait(25);
        Assert.False(hostage.isAlive());
        Assert.True(terrorist.isAlive());
        // A Swat unit added to the same floor kills the terrorist within 30 s.
        generator.SpawnBotsInBuilding(building, 1, BotGenerator.BotType.swat);
        Wait(30);
        Assert.False(terrorist.isAlive());
    }

    [Fact]
    public void The_penalty_hides_after_its_duration_counted_from_the_last_death()
    {
        Load("Game");
        var hostages = Units.OfType<Hostage>().ToArray();
        // The first death is followed by 2 s, the second death by 2 s more (still shown) and then
        // 1.5 s more. That is 3.5 s after the last death but 5.5 s after the first, so the timer
        // restarts on each death.
        hostages[0].Die();
        Wait(2);
        Assert.Contains("penaltyPanel", Screen);
        hostages[1].Die();
        Wait(2);
        Assert.Contains("penaltyPanel", Screen);
        Wait(1.5f);
        Assert.DoesNotContain("penaltyPanel", Screen);
    }
}
