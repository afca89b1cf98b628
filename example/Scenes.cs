/*
 * Builds the three scenes in code. Register puts the builders in SceneManager.buildList, and the
 * engine runs one when its scene loads. Each builder makes objects with Obj, adds components with
 * Add, and sets their serialized fields by reflection with Set from name and value pairs. That
 * wires the UI objects to the managers that drive them. Each builder sets canvas before anything
 * else, because Shop, Difficult, Loading and Program.Screen all start from it. Menu and Game share
 * Shop and Difficult, and the prefabs (Sdk, Effect, Block, Unit) come from GameObject.Prefab
 * instead of new GameObject.
 */
using System;
using System.Linq;
using System.Reflection;
using Managers;
using PoliceSniper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build list, built in code from the game's classes with their serialized fields set
/// as a scene file would set them. Objects are named after the fields that hold them; art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both GameManagers get this as adsVerisonStartMoney. It also equals the price of the dearest
    /// shop skin, 5 * 200.
    /// </summary>
    public const int StartMoney = 1000;

    /// <summary>The UI root of the scene that is loaded.</summary>
    public static GameObject canvas;

    public static void Register()
    {
        // Clearing first means a second Register call does not duplicate names. The order of the
        // Adds gives the build indices Menu 0, Game 1 and TestAds 2, which LoadScene(int) and the
        // name lookup use.
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("Menu", Menu));
        SceneManager.buildList.Add(("Game", Game));
        SceneManager.buildList.Add(("TestAds", TestAds));
    }

    static void Menu()
    {
        // This must run before Shop, Difficult and Loading, which parent their panels on canvas.
        // Otherwise they would hang them under the previous scene's root.
        canvas = Obj("Canvas");
        var menuPanel = Obj("menuPanel", canvas);
        var moneyText = Label("moneyText", menuPanel);
        Obj("playButton", menuPanel).AddComponent<Button>();
        Obj("shopButton", menuPanel).AddComponent<Button>();
        // Shop returns its own money label so that GameManager's moneyTexts can cover both the
        // menu and the shop labels.
        var (shopPanel, shopMoneyText) = Shop();
        var difficultPanel = Difficult();
        var canvasLoading = Label("canvasLoading", canvas, "Loading...").gameObject;
        // The menu's GameManager gets empty earnedMoneyCountTexts and panels. Here the menu panels
        // are listed in UI_MenuController's panels instead.
        Add<GameManager>(Obj("GameManager"), "adsVerisonStartMoney", StartMoney, "moneyTexts", new[] { moneyText, shopMoneyText },
            "earnedMoneyCountTexts", new Text[0], "panels", new GameManager.Panel[0]);
        Add<UI_MenuController>(Obj("UI_MenuController"), "canvasLoading", canvasLoading, "panels", new[]
        {
            new UI_MenuController.Panel { state = UI_MenuController.GameState.menu, gameObjects = new[] { menuPanel } },
            new UI_MenuController.Panel { state = UI_MenuController.GameState.shop, gameObjects = new[] { shopPanel } },
            new UI_MenuController.Panel { state = UI_MenuController.GameState.difficult, gameObjects = new[] { difficultPanel } },
        });
        // Adds a second, inactive "Loading..." label under canvas for LoadingManager, separate
        // from canvasLoading above.
        Loading();
        Obj("MusicToggler").AddComponent<MusicToggler>();
        // WorldInit's prefs hold the SDK prefab, which carries the ad loader and cloud stubs.
        Add<WorldInit>(Obj("WorldInit"), "prefs", new[] { Sdk() });
        Obj("CheatGUI").AddComponent<CheatGUI>();
        Obj("GameCenterInit").AddComponent<GameCenterInit>();
    }

    static void Game()
    {
        canvas = Obj("Canvas");
        var gamePanel = Obj("gamePanel", canvas);
        var terroristAliveText = Label("terroristAliveText", gamePanel);
        var moneyText = Label("moneyText", gamePanel);
        Obj("pauseButton", gamePanel).AddComponent<Button>();
        Obj("smartBulletButton", gamePanel).AddComponent<Button>();
        var simpleScope = Obj("simpleScope", gamePanel);
        var zoomScope = Obj("zoomScope", gamePanel);
        // Pass false for overlay panels that must start hidden; gamePanel and penaltyPanel start
        // shown.
        var pausePanel = Obj("pausePanel", canvas, false);
        foreach (var name in new[] { "resumeButton", "restartButton", "mainMenuButton", "shopButton", "difficultButton", "clearProgressButton" })
            Obj(name, pausePanel).AddComponent<Button>();
        var (shopPanel, shopMoneyText) = Shop();
        var difficultPanel = Difficult();
        var winPanel = Obj("winPanel", canvas, false);
        // Both winPanel and losePanel hold a label named earnedMoneyCountText. In Screen's output
        // they differ only by the parent they are indented under.
        var winEarned = Label("earnedMoneyCountText", winPanel, "0");
        Obj("newMissionButton", winPanel).AddComponent<Button>();
        var losePanel = Obj("losePanel", canvas, false);
        var loseEarned = Label("earnedMoneyCountText", losePanel, "0");
        Obj("restartButton", losePanel).AddComponent<Button>();
        var bulletFollowPanel = Obj("bulletFollowPanel", canvas, false);
        var smartBulletScreen = Obj("smartBulletScreen", canvas, false);
        // These two buttons become SmartBulletScreen's buttons array further down.
        var turnButtons = new[] { "turnLeftButton", "turnRightButton" }.Select(n => Obj(n, smartBulletScreen).AddComponent<Button>()).ToArray();
        var penaltyPanel = Obj("penaltyPanel", canvas);
        var penaltyText = Label("penaltyText", penaltyPanel);
        var rootPanel = Obj("rootPanel", canvas, false);
        // Makes three hidden tutorial objects, tutorial0 to tutorial2. The same count of three is
        // used for Tutorial's alreadyShowedTutorials and showingNow arrays.
        var tutorials = Enumerable.Range(0, 3).Select(i => Obj("tutorial" + i, rootPanel, false)).ToArray();
        var canvasLoading = Label("canvasLoading", canvas, "Loading...").gameObject;

        var player = Obj("Player");
        // The gun's renderer object is named after GunSkinChanger's meshrenderer field, which
        // receives it.
        var gun = Obj("meshrenderer", player).AddComponent<MeshRenderer>();
        var fpsCam = Obj("fpsCam", player).AddComponent<Camera>();
        var gunCam = Obj("gunCam", player).AddComponent<Camera>();
        // currentGunZoomed is a private serialized field. Set reaches it because it searches
        // non-public fields.
        var gunHanddle = Add<GunHanddle>(player, "currentGunZoomed", false);
        // Six skins of one material each, named skin0 to skin5. This matches the six shop items
        // and the six itemsPoints of the item camera.
        Add<GunSkinChanger>(player, "meshrenderer", gun, "skins", Enumerable.Range(0, 6)
            .Select(i => new GunSkinChanger.Skin { materials = new[] { new Material { name = "skin" + i } } }).ToArray());
        var bullet = Obj("SmartBullet", player);
        // The bullet has a Rigidbody and a small sphere, so the engine's physics step moves it and
        // reports overlaps with bots and the wall. Its effects are separate prefabs.
        Add<SmartBullet>(bullet, "rb", bullet.AddComponent<Rigidbody>(), "bloodFx", Effect("bloodFx"), "rockFx", Effect("rockFx"));
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        // The player stands at height 4.6 on z = 12 and faces -z, toward the wall at z = -70. The
        // spawn points use the same height and facing.
        player.transform.position = new Vector3(0, 4.6f, 12);
        player.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));

        Add<GameManager>(Obj("GameManager"), "adsVerisonStartMoney", StartMoney, "moneyTexts", new[] { moneyText, shopMoneyText },
            "earnedMoneyCountTexts", new[] { winEarned, loseEarned }, "panels", new[]
            {
                Panel(GameManager.GameState.Game, gamePanel), Panel(GameManager.GameState.Pause, pausePanel),
                Panel(GameManager.GameState.Shop, shopPanel), Panel(GameManager.GameState.DifficultSelect, difficultPanel),
                Panel(GameManager.GameState.Win, winPanel), Panel(GameManager.GameState.Lose, losePanel),
                Panel(GameManager.GameState.BulletFollow, bulletFollowPanel), Panel(GameManager.GameState.SmartBullet, smartBulletScreen),
            });
        Add<SmartBulletScreen>(smartBulletScreen, "gunHandle", gunHanddle, "buttons", turnButtons);
        // The extra camera starts with m_Enabled false. Set also searches base classes, so a field
        // declared on a base of Camera is found.
        Add<SmartBulletCam>(Obj("SmartBulletCam"), "cam", Add<Camera>(Obj("cam"), "m_Enabled", false), "fpsCam", fpsCam, "gunCam", gunCam);
        Add<UIcrosshairController>(Obj("UIcrosshairController"), "zoomScope", zoomScope, "simpleScope", simpleScope, "gunHanddle", gunHanddle);
        var penalty = Add<PenaltyPanel>(Obj("PenaltyPanel"), "penaltyText", penaltyText, "panel", penaltyPanel);
        // BotController gets a reward of 50 per terrorist and the PenaltyPanel component built
        // just above.
        Add<BotController>(Obj("BotController"), "rewardForTerrorist", 50, "penaltyPanel", penalty);
        var tutorial = Add<Tutorial>(Obj("Tutorial"), "tutorials", tutorials, "alreadyShowedTutorials", new bool[3],
            "showingNow", new bool[3], "rootPanel", rootPanel, "cam", Obj("ActionCamera").AddComponent<AS_ActionCamera>());

        var textureBaker = Obj("TextureBaker");
        var baker = textureBaker.AddComponent<MB3_TextureBaker>();
        Obj("MultiMeshBaker", textureBaker).AddComponent<MB3_MultiMeshBaker>();
        // RestoreMeshBaker sits on the same object as the texture baker and gets that object as
        // go. The MultiMeshBaker sits on a child.
        var restore = Add<RestoreMeshBaker>(textureBaker, "go", textureBaker, "separator", 4, "canvasLoading", canvasLoading);
        // There is one block prefab of each kind and one building prefab: width 4 to 7, depth 2,
        // and four floors from the first floor up.
        var buildingGenerator = Add<BuildingGenerator>(Obj("BuildingGenerator"), "leftWallBlocks", new[] { Block("leftWallBlock") },
            "rightWallBlocks", new[] { Block("rightWallBlock") }, "middleBlocks", new[] { Block("middleBlock") },
            "doorBlocks", new[] { Block("doorBlock") }, "textureBaker", baker, "meshBaker", restore, "buildingPrefabs", new[]
            {
                new BuildingGenerator.BuildingPrefab { minWidth = 4, maxWidth = 7, depth = 2, floors = new[]
                    { Floor.Type.firstFloor, Floor.Type.activeFloor, Floor.Type.activeFloor, Floor.Type.unactiveFloor } },
            });
        // Terrorists and swat get a detection type, so Unit arms them. Hostages get null and have
        // no shoot particle or WarningDetector.
        var botGenerator = Add<BotGenerator>(Obj("BotGenerator"), "terroristsPrefabs", new[] { Unit<Enemy>("terrorist", WarningDetector.DetectionType.terrorist) },
            "hostagesPrefabs", new[] { Unit<Hostage>("hostage", null) }, "swatPrefabs", new[] { Unit<Swat>("swat", WarningDetector.DetectionType.swat) });
        // The two spawn points sit at x = 0 and x = 3, level with the player's start.
        Add<MissionController>(Obj("MissionController"), "terroristAliveText", terroristAliveText, "botGenerator", botGenerator,
            "buildingGenerator", buildingGenerator, "Player", player, "tutorial", tutorial, "spawnPoints", new[] { SpawnPoint(0), SpawnPoint(3) });
        var wall = Obj("wall");
        // A large sphere tagged Finish sits behind the scene. An object moving along -z from z =
        // 12 at height 4.6 first overlaps it when the centre distance drops below 50 plus its own
        // radius. For the bullet's 0.1 that is 50.1, near z = -19.9.
        wall.tag = "Finish";
        wall.transform.position = new Vector3(0, 4.6f, -70);
        wall.AddComponent<SphereCollider>().radius = 50;
        // The game scene gets its own hidden loading label and LoadingManager, as the menu does.
        Loading();
    }

    static void TestAds()
    {
        canvas = Obj("Canvas");
        var charText = Label("charText", canvas);
        var loadingPanel = Label("loadingPanel", canvas, "Loading...").gameObject;
        // With the GBNCloud stub, a book id stands for the file testbook.json in the books folder
        // beside the program.
        Add<TestAds>(Obj("TestAds"), "loadingPanel", loadingPanel, "charText", charText, "bookId", "testbook");
        Obj("SceneSwaper").AddComponent<SceneSwaper>();
        Add<WorldInit>(Obj("WorldInit"), "prefs", new[] { Sdk() });
    }

    /// <summary>The shop panel (items, upgrades and consumables tabs) with its ShopManager.</summary>
    static (GameObject, Text) Shop()
    {
        // The shop panel starts hidden and is returned with its money label for the caller's
        // GameManager.
        var shopPanel = Obj("shopPanel", canvas, false);
        var moneyText = Label("moneyText", shopPanel);
        var tabs = Obj("tabs", shopPanel);
        var panels = new[] { "itemsPanel", "upgradesPanel", "consumablesPanel" }.Select(n => Obj(n, shopPanel)).ToArray();
        // The three tab images pair by index with the three panels: itemsTab with itemsPanel, and
        // so on.
        Add<ShopTopPanelSwitcher>(tabs, "buttonsImages", new[] { "itemsTab", "upgradesTab", "consumablesTab" }.Select(n => Obj(n, tabs).AddComponent<Image>()).ToArray(),
            "panels", panels, "activatedImage", new Sprite { name = "activatedImage" }, "notActivatedImage", new Sprite { name = "notActivatedImage" });
        var itemName = Label("itemName", panels[0]);
        var itemPrice = Label("itemPrice", panels[0]);
        var buyButton = Obj("buyButton", panels[0]);
        buyButton.AddComponent<Button>();
        foreach (var name in new[] { "previousButton", "nextButton" }) Obj(name, panels[0]).AddComponent<Button>();
        var skins = new[] { "Classic", "Desert", "Forest", "Urban", "Gold", "Dragon" };
        // Each bar has five prices from 100 to 300. This matches the five segments per slot and
        // maximumUpgradeLvl 5.
        var bars = new[] { "Power", "Zoom", "Stability" }.Select((name, i) => new ShopManager.UpgradeBars
        {
            name = name, upgradePrices = new[] { 100, 150, 200, 250, 300 }, slot = Slot("upgradeSlot" + i, panels[1]),
        }).ToArray();
        var consumableSlot = Obj("consumableSlot", panels[2]);
        var slot = Add<ConsumableSlot>(consumableSlot, "countText", Label("countText", consumableSlot), "consumableName",
            Label("consumableName", consumableSlot), "priceText", Label("priceText", consumableSlot));
        Obj("buyConsumableButton", consumableSlot).AddComponent<Button>();
        // Prices are index times 200: Classic 0, Desert 200, up to Dragon 1000.
        Add<ShopManager>(shopPanel, "items", skins.Select((name, i) => new ShopManager.Item { name = name, price = i * 200, Texture = new Texture { name = name } }).ToArray(),
            "upgradeBars", bars, "consumables", new[] { new ShopManager.Consumable { name = "SmartBullet", price = 150, slot = slot } },
            "itemCameraController", Add<ItemCameraController>(Obj("itemCameraController"), "itemsPoints",
                Enumerable.Range(0, 6).Select(i => new Vector3(i * 2, 0, 0)).ToArray()),
            "itemName", itemName, "itemPrice", itemPrice, "buyButton", buyButton, "maximumUpgradeLvl", 5);
        return (shopPanel, moneyText);
    }

    /// <summary>
    /// Unlike the other builders, this sets UpgradeSlot's fields by plain assignment, as they are
    /// public.
    /// </summary>
    static UpgradeSlot Slot(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        var slot = go.AddComponent<UpgradeSlot>();
        slot.upgradeName = Label("upgradeName", go);
        slot.upgradeButton = Obj("upgradeButton", go);
        slot.upgradeButton.AddComponent<Button>();
        slot.costText = Label("costText", go);
        slot.moneySymbol = Obj("moneySymbol", go);
        slot.segments = Enumerable.Range(0, 5).Select(i => Obj("segment" + i, go).AddComponent<Image>()).ToArray();
        slot.activeSegment = new Sprite { name = "activeSegment" };
        slot.notActiveSegment = new Sprite { name = "notActiveSegment" };
        return slot;
    }

    static GameObject Difficult()
    {
        var panel = Obj("difficultPanel", canvas, false);
        // There are four difficulty buttons, tutorial first, passed in this order to
        // DifficultPanel.
        var buttons = new[] { "tutorialButton", "easyButton", "mediumButton", "hardButton" }.Select(n => Obj(n, panel).AddComponent<Button>()).ToArray();
        Add<DifficultPanel>(panel, "difficultButtons", buttons);
        return panel;
    }

    static void Loading()
    {
        var loadingPanel = Label("loadingPanel", canvas, "Loading...").gameObject;
        // Hidden until LoadingManager shows it.
        loadingPanel.SetActive(false);
        Add<LoadingManager>(Obj("LoadingManager"), "loadingPanel", loadingPanel);
    }

    /// <summary>The SDK prefab that WorldInit spawns: the ad loader and the cloud.</summary>
    static GameObject Sdk()
    {
        var sdk = GameObject.Prefab("SDK");
        sdk.AddComponent<GBNHZinit>();
        sdk.AddComponent<GBNCloud>();
        return sdk;
    }

    static GameObject Effect(string name)
    {
        var fx = GameObject.Prefab(name);
        fx.AddComponent<ParticleSystem>();
        return fx;
    }

    static GameObject Block(string name)
    {
        var block = GameObject.Prefab(name);
        block.AddComponent<MeshFilter>();
        block.AddComponent<MeshRenderer>();
        return block;
    }

    /// <summary>A unit prefab: its Bot, Animator and a sphere collider tagged Bot; armed units also shoot and detect.</summary>
    static GameObject Unit<T>(string name, WarningDetector.DetectionType? detection) where T : Bot, new()
    {
        // Units are tagged Bot, and every unit gets an Animator in the bot's animator field, a
        // default sphere collider and a DamageManager.
        var unit = GameObject.Prefab(name);
        unit.tag = "Bot";
        var bot = unit.AddComponent<T>();
        Set(bot, "animator", unit.AddComponent<Animator>());
        unit.AddComponent<SphereCollider>();
        unit.AddComponent<DamageManager>();
        if (detection != null)
        {
            // Only armed units get a shoot particle and a WarningDetector that points back at
            // their Bot.
            Set(bot, "shootParticle", unit.AddComponent<ParticleSystem>());
            Add<WarningDetector>(unit, "botScript", bot, "detectionType", detection.Value);
            // Only enemies get a stay time of 1 to 3 seconds. Swat units are armed but keep their
            // defaults.
            if (bot is Enemy) Set(bot, "stayMinTime", 1f, "stayMaxTime", 3f);
        }
        return unit;
    }

    static MissionController.SpawnPointInfo SpawnPoint(float x)
    {
        // Each call makes two new root objects: the player waypoint, placed and turned like the
        // player, and one building waypoint left where Obj puts it.
        var player = Obj("waypointForPlayer");
        player.transform.position = new Vector3(x, 4.6f, 12);
        player.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        return new MissionController.SpawnPointInfo { waypointForPlayer = player.transform, waypointsForBuilding = new[] { Obj("waypointForBuilding").transform } };
    }

    static GameManager.Panel Panel(GameManager.GameState state, GameObject panel) =>
        new GameManager.Panel { state = state, gameObjects = new[] { panel } };

    /// <summary>
    /// The object is parented before SetActive, so an inactive child of an active parent stays
    /// inactive.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With no parent, the object is a root. Scene loading destroys roots, and their children
        // with them.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A label is an object with a Text whose text defaults to empty.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "") => Add<Text>(Obj(name, parent), "text", text);

    /// <summary>
    /// The component is added first and its fields set afterwards, so any code run by AddComponent
    /// sees the fields unset.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>Sets serialized fields, public or not, as a scene file would: name, value, name, value...</summary>
    public static void Set(object target, params object[] fields)
    {
        // The arguments must alternate name and value. With an odd count, the last name has no
        // value and fields[i + 1] is out of range.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The search starts again from the runtime type for each pair.
            var t = target.GetType();
            FieldInfo field;
            // DeclaredOnly with a walk up BaseType finds private fields of base classes, which
            // GetField on a derived type does not return. Past object, BaseType is null, so it
            // throws MissingFieldException naming the target's type.
            while ((field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) == null)
                t = t.BaseType ?? throw new MissingFieldException(target.GetType().Name, (string)fields[i]);
            field.SetValue(target, fields[i + 1]);
        }
    }
}
