/*
 * Builds the Menu and Game scenes from the shared GameAssets, for Engine.LoadScene to run by name.
 * Each builder creates an inactive root, then adds children with Node, components and their fields
 * with Add, and event links with Engine.Wire or persistent button calls. Only then does it
 * activate the root, so Awake and OnEnable run on a fully wired scene. Common adds what both
 * scenes share and hands back the loader and the debug panel. Fields are named by strings, so a
 * renamed field shows up as MissingFieldException while the scene is being built.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu and Game scenes, built as the editor would load them: objects under an inactive root,
/// fields filled and events wired as in the inspector, then the root switched on.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before Engine.LoadScene, whose dictionary lookup throws KeyNotFoundException for an
    /// unregistered name. Both builders use the same assets object, so every load makes new objects
    /// from the same assets.
    /// </summary>
    public static void Register(GameAssets assets)
    {
        Engine.AddScene("Menu", () => Menu(assets));
        Engine.AddScene("Game", () => Game(assets));
    }

    private static void Menu(GameAssets a)
    {
        var root = new GameObject("Menu");
        // Engine wakes components when their object becomes active in the hierarchy; keeping the
        // root off until the end lets every field and event be set first.
        root.SetActive(false);
        var loader = Common(a, root.transform, out Transform debug);
        Add<DestroyOnStart>(Add<Text>(Node("EditorNote", root.transform), "value", "Preview only").gameObject);
        // Disabled, and Engine calls Start only for enabled behaviours, so this component's Start
        // never runs while it stays off.
        Add<DestroyOnStart>(Add<Text>(Node("Showcase", root.transform), "value", "New skins soon").gameObject).enabled = false;

        var preview = Add<PlayerInstance>(Node("Preview", root.transform), "settings", a.player);
        Engine.Set(preview, "instanceContainer", preview.transform);
        // The preview model is created from StartEvent's onStart, once the scene has started.
        Add<StartEvent>(Node("StartEvent", root.transform)).onStart.AddPersistentCall(preview, "CreatePlayer");
        Add<LocalizedText>(Node("Title", root.transform), "text", GameAssets.Words("Skins", "Скины"));

        var shop = Add<UISkinShopHandler>(Node("SkinShop", root.transform), "cash", a.money);
        Engine.Set(shop, "skinCostPlace", Add<Text>(Node("SkinCost", shop.transform)));
        var owned = Node("Owned", shop.transform);
        Add<LocalizedText>(owned, "text", GameAssets.Words("Owned", "Куплено"));
        var buy = Button("BuySkin", shop.transform, shop, "BuyCurrentSkin");
        // The buy button's visibility follows this BoolStateEvent. The shop drives it through
        // SetStateReverse with the same open state that sets Owned's visibility.
        var buyShown = Add<BoolStateEvent>(buy.gameObject);
        Engine.Wire(buyShown, "onStateChange", buy.gameObject, "SetActive");
        Engine.Wire(shop, "onSkinOpenState", owned, "SetActive");
        Engine.Wire(shop, "onSkinOpenState", buyShown, "SetStateReverse");
        // Property setters are wired by their accessor name, so the event's bool sets
        // Button.interactable.
        Engine.Wire(shop, "onSkinBuyAviabilityState", buy, "set_interactable");
        Engine.Wire(preview, "onSkinSelect", shop, "SelectSkin");
        // The fixed arguments -1 and 1 are passed to MoveSkinValue on each click.
        Button("PrevSkin", shop.transform, preview, "MoveSkinValue", -1);
        Button("NextSkin", shop.transform, preview, "MoveSkinValue", 1);

        foreach (BonusInfo bonus in a.bonuses)
        {
            var row = Node("Bonus" + bonus.name, root.transform);
            // One row per bonus, for example BonusSlow with SlowCount, SlowCost and BuySlow. The
            // buy button gets no click call here; the handler receives it as its buyButton field.
            Add<UIBonusShopHandler>(row, "bonusInfo", bonus, "cash", a.money, "countHandler", Add<Text>(Node(bonus.name + "Count", row.transform)),
                "costHandler", Add<Text>(Node(bonus.name + "Cost", row.transform)), "buyButton", Button("Buy" + bonus.name, row.transform));
        }

        // Loads the Game scene through the loader returned by Common.
        var play = Button("Play", root.transform, loader, "LoadScene", "Game");
        Add<LocalizedTextMeshPro>(play.gameObject, "text", GameAssets.Words("Play", "Играть"));
        Button("RateUs", root.transform, loader, "RateUs");
        var link = Add<URLButton>(Node("Link", root.transform), "URL", "https://example.com/more-games");
        // The link's Button is added separately and calls Open on the URLButton set up above.
        link.gameObject.AddComponent<Button>().onClick.AddPersistentCall(link, "Open");
        root.SetActive(true);
    }

    private static void Game(GameAssets a)
    {
        var root = new GameObject("Game");
        root.SetActive(false);
        var loader = Common(a, root.transform, out Transform debug);

        // The player starts at z 4, between the belts at x -2 and 2.
        var player = Node("Player", root.transform, 0, 0, 4);
        var mover = Add<MovementController>(player, "setting", a.movement);
        player.GetComponent<CharacterController>().radius = 0.4f;
        var model = Node("Model", player.transform);
        // The mover's move magnitude feeds the Animator float Speed, which Host.Show prints as the
        // player's speed.
        Engine.Wire(mover, "onMoveMagnitude", Add<AnimatorFloatSetter>(player, "floatName", "Speed", "animator", Add<Animator>(model)), "Set");
        var grab = Add<GrabController>(player);
        var reach = Node("Reach", player.transform);
        // The reach trigger is centred one unit up and half a unit ahead: 4 wide, 2 high, and from
        // z -0.5 to 1.5 in the player's space.
        Add<BoxCollider>(reach, "isTrigger", true, "center", new Vector3(0, 1, 0.5f), "size", new Vector3(4, 2, 2));
        var searcher = Add<ObjSearcher>(reach, "searchType", a.items[0].GetComponent<PickUp>(), "ignoreDisabled", true);
        // Pick-ups the reach finds are offered to the grab controller, and lost ones are
        // withdrawn.
        Engine.Wire(searcher, "onFind", grab, "AddAvailableItem");
        Engine.Wire(searcher, "onLostObj", grab, "RemoveAvailableItem");
        var hand = Add<TransformSetter>(Node("Hand", player.transform));
        var conveyors = Add<ConveyorsManager>(Node("Conveyors", root.transform));
        Engine.Set(conveyors, "conveyorsContainer", conveyors.transform);
        // BeltA at x -2 and BeltB at x 2 under the manager; belts[0] is the one that takes thrown
        // items back.
        var belts = new[] { Belt("BeltA", -2, conveyors, mover, a), Belt("BeltB", 2, conveyors, mover, a) };
        var instance = Add<PlayerInstance>(player, "settings", a.player, "instanceContainer", model.transform);
        // These axis names are the ones the host's axis action sets: Vertical calls Move,
        // Horizontal calls Strafe and Turn calls Rotate.
        foreach (var (axis, method) in new[] { ("Vertical", "Move"), ("Horizontal", "Strafe"), ("Turn", "Rotate") })
            Engine.Wire(Add<CrossPlatformAxisHandler>(Node(axis + "Axis", root.transform), "axisName", axis), "onInput", mover, method);

        var camera = Add<FollowCameraController>(Node("Camera", root.transform), "settings", a.followCamera);
        camera.gameObject.AddComponent<Camera>();
        // Fixed arguments: the camera's Target becomes the player's transform. The hand setter
        // gets the Model node, where PlayerInstance creates the model whose Hand child holds a
        // TransformSetterHelper.
        Engine.Wire(instance, "onPlayerCreation", camera, "set_Target", player.transform);
        Engine.Wire(instance, "onPlayerCreation", hand, "SetTransformByHelper", model.transform);

        var quest = Add<QuestController>(Node("Quest", root.transform), "possibleQuests", a.quests.ToList());
        var game = Add<GameController>(Node("GameController", root.transform));
        var hud = Node("HUD", root.transform).transform;
        Engine.Wire(quest, "onNewQuest", Add<UIQuestDescriptionHandler>(hud.gameObject, "descriptionPlace", Add<Text>(Node("Description", hud))), "SetDescription");
        // Every new quest sets the description and rebuilds the task rows from the taskRow prefab
        // inside the Tasks layout.
        Engine.Wire(quest, "onNewQuest", Add<UIQuestHelperHandler>(hud.gameObject, "prefabElement", a.taskRow.GetComponent<UITaskHelper>(),
            "container", Add<LayoutGroup>(Node("Tasks", hud))), "SetNewElements");
        Engine.Wire(quest, "onQuestTimer", Add<Slider>(Node("Timer", hud)), "set_value");
        // The same reward event that pays into the money asset also fills the win panel's reward
        // text further down.
        Engine.Wire(quest, "onQuestReward", a.money, "DeltaMoney");

        var grabButton = Button("Grab", hud, grab, "GrabRandom");
        // Stays off until the grab controller reports an item in reach through
        // onAvailabilityChange.
        grabButton.interactable = false;
        Engine.Wire(grab, "onAvailabilityChange", grabButton, "set_interactable");
        Button("Drop", hud, grab, "DropCurrent");
        // Searchers forwarded to turn the grabbed pick-up into its item: held items leave the belts,
        // thrown ones go back into the first belt's flow.
        var holder = Forwarder("Holder", player.transform, reach, a);
        var thrower = Forwarder("Thrower", player.transform, reach, a);
        Engine.Wire(grab, "onGrab", holder, "RecieveFromOtherSource");
        // Every belt is told to stop controlling the grabbed item, whichever belt carried it.
        foreach (var belt in belts) Engine.Wire(holder, "onFind", belt, "StopControlItem");
        Engine.Wire(grab, "onGrab", hand, "SetObject");
        // Each grab counts toward the current quest's task for the item's target.
        Engine.Wire(grab, "onGrab", quest, "IncrementTaskByTarget");
        Engine.Wire(grab, "onDrop", thrower, "RecieveFromOtherSource");
        Engine.Wire(thrower, "onFind", belts[0], "InsertItem");
        Button("Slow", hud, conveyors, "SlowAll", 5);
        Button("Stop", hud, conveyors, "StopAll", 5);
        Button("Start", hud, conveyors, "ActivateAll");
        Button("Help", hud, quest, "IncrementRandomly");
        Button("Menu", hud, loader, "LoadScene", "Menu");

        var win = Panel("WinPanel", root.transform, GameAssets.Words("Quest complete!", "Задание выполнено!"));
        var reward = Add<UIQuestRewardHandler>(win, "rewardPlace", Add<Text>(Node("Reward", win.transform)));
        Engine.Wire(quest, "onQuestReward", reward, "set_Value");
        // Double calls RepeatQuestReward, doubles the shown reward and hides itself for the rest
        // of this win.
        var twice = Button("Double", win.transform, quest, "RepeatQuestReward");
        twice.onClick.AddPersistentCall(reward, "MultiplyReward", 2);
        twice.onClick.AddPersistentCall(twice.gameObject, "SetActive", false);
        var next = Button("Next", win.transform, quest, "SetNewRandomQuest");
        // Next shows Double again, so the next win offers it once more.
        next.onClick.AddPersistentCall(twice.gameObject, "SetActive", true);

        var fail = Panel("FailPanel", root.transform, GameAssets.Words("Time is up", "Время вышло"));
        // Next is in this list too, so it also hides its own panel and restores the time scale, as
        // the retry buttons do.
        var retries = new[] { Button("Continue", fail.transform, quest, "RestartQuestSaveProgress"), Button("Retry", fail.transform, quest, "RestartQuestLoseProgress"), next };
        foreach (var (panel, ending) in new[] { (win, "onQuestCompletion"), (fail, "onQuestFailed") })
        {
            Engine.Wire(quest, ending, panel, "SetActive", true);
            // Time stops while a result panel is up; the retry buttons and Next set it back to 1.
            Engine.Wire(quest, ending, game, "set_TimeScale", 0f);
            // A player dragged by a belt is in its pool: taken out first, so clearing keeps it.
            foreach (var belt in belts) Engine.Wire(quest, ending, belt, "RemoveFromPool", mover);
            Engine.Wire(quest, ending, conveyors, "ClearAll");
        }
        foreach (var button in retries)
        {
            // Each button hides the panel it sits under, whether that is the win panel or the fail
            // panel.
            button.onClick.AddPersistentCall(button.transform.parent.gameObject, "SetActive", false);
            button.onClick.AddPersistentCall(game, "set_TimeScale", 1f);
        }

        // These go on the debug panel made by Common and end the quest at once.
        Button("Complete", debug, quest, "DebugCompleteQuest");
        Button("Fail", debug, quest, "FailQuest");
        // On game start, time scale returns to 1, the player model is created, the belts start and
        // the first quest is drawn.
        Engine.Wire(game, "onGameStart", game, "set_TimeScale", 1f);
        Engine.Wire(game, "onGameStart", instance, "CreatePlayer");
        Engine.Wire(game, "onGameStart", conveyors, "StartAll");
        Engine.Wire(game, "onGameStart", quest, "SetNewRandomQuest");
        root.SetActive(true);
    }

    /// <summary>What both scenes hold: start-up, the persistent object, loading, money and the debug panel.</summary>
    private static LoadingManager Common(GameAssets a, Transform root, out Transform debug)
    {
        Add<StartupDestroyer>(Add<StartupDisabler>(Node("Startup", root)).gameObject);
        // The services prefab, which holds the asset container, is handed to PersistentPrefab.
        Add<PersistentPrefab>(Node("Persistent", root), "obj", a.services);
        var screen = Add<LoadingScreen>(Node("Loading", root));
        // The loading screen is in the scene but switched off at start; the loader sits on the
        // same object.
        Add<DisableOnStart>(screen.gameObject);
        screen.progressBar = Add<Slider>(Node("LoadingBar", screen.transform));
        var loader = Add<LoadingManager>(screen.gameObject, "loadingScreen", screen);
        // A public field, so it is set directly instead of by name; the RateUs button calls the
        // loader.
        loader._rateUs = "https://example.com/rate";
        var money = Add<Text>(Node("Money", root));
        // The money text object carries its own handler and is the only entry in moneyFields.
        Add<MoneyUIHandler>(money.gameObject, "moneyFields", new System.Collections.Generic.List<Text> { money }, "moneyImplementation", a.money);

        var stuff = Add<TestStuff>(Node("Debug", root));
        debug = stuff.transform;
        // This debug panel is shared by both scenes; the out parameter lets Game add its own
        // buttons to it.
        Button("Low", debug, stuff, "SetGraphicsToLow");
        Button("Medium", debug, stuff, "SetGraphicsToMedium");
        Button("Speed1", debug, stuff, "SetTimeScale", 1f);
        Button("Speed2", debug, stuff, "SetTimeScale", 2f);
        return loader;
    }

    private static ConveyorController Belt(string name, float x, ConveyorsManager manager, MovementController mover, GameAssets a)
    {
        // The belt node sits at (x, 0.5, 0) under the manager; Start is at its origin and End is
        // 12 units ahead on z.
        var belt = Add<ConveyorController>(Node(name, manager.transform, x, 0.5f, 0), "settings", a.conveyor);
        Engine.Set(belt, "startPoint", Node("Start", belt.transform).transform);
        Engine.Set(belt, "endPoint", Node("End", belt.transform, 0, 0, 12).transform);
        Engine.Set(belt, "objContainer", Node("Items", belt.transform).transform);
        // The belt's end returns the items that reach it.
        var end = Add<ObjSearcher>(Node("EndZone", belt.transform, 0, 0, 12), "searchType", a.items[0].GetComponent<Item>(), "ignoreDisabled", true);
        Add<BoxCollider>(end.gameObject, "isTrigger", true);
        Engine.Wire(end, "onFind", manager, "ReturnItemToRandomConveyor");
        // The belt's surface drags whoever walks onto it.
        var surface = Add<ObjSearcher>(Node("Surface", belt.transform, 0, -0.25f, 6), "searchType", mover);
        // Centred 0.25 down and at z 6, the box spans z 0 to 12 and y -0.5 to 0 of the belt, and
        // is 1 wide.
        Add<BoxCollider>(surface.gameObject, "isTrigger", true, "size", new Vector3(1, 0.5f, 12));
        Engine.Wire(surface, "onFind", belt, "InsertItem");
        Engine.Wire(surface, "onLostObj", belt, "StopControlItem");
        // Leaving the surface both stops control and takes the player out of the pool, as the
        // quest endings also do.
        Engine.Wire(surface, "onLostObj", belt, "RemoveFromPool");
        return belt;
    }

    /// <summary>
    /// A searcher with no trigger of its own: it uses the reach collider and is fed objects through
    /// RecieveFromOtherSource.
    /// </summary>
    private static ObjSearcher Forwarder(string name, Transform player, GameObject reach, GameAssets a) =>
        Add<ObjSearcher>(Node(name, player), "searchType", a.items[0].GetComponent<Item>(), "useSpecificCollider", true, "_collider", reach.GetComponent<Collider>());

    private static GameObject Panel(string name, Transform root, LocalizedString title)
    {
        var panel = Node(name, root);
        // Panels start hidden; the quest endings switch them on.
        Add<DisableOnStart>(panel);
        Add<LocalizedText>(Node(name + "Title", panel.transform), "text", title);
        return panel;
    }

    private static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var node = new GameObject(name);
        // worldPositionStays is false, so x, y and z are relative to the parent.
        node.transform.SetParent(parent, false);
        node.transform.localPosition = new Vector3(x, y, z);
        return node;
    }

    /// <summary>Adds a component and fills its fields, given as name, value pairs.</summary>
    private static T Add<T>(GameObject node, params object[] fields) where T : Component
    {
        var component = node.AddComponent<T>();
        // Name, value pairs: an odd count throws IndexOutOfRangeException on the last name, and an
        // unknown name throws MissingFieldException.
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    private static Button Button(string name, Transform parent, Object target = null, string method = null, params object[] argument)
    {
        var button = Add<Button>(Node(name, parent));
        // Without a target no click call is added; the bonus rows use this for buttons that their
        // handler drives.
        if (target != null) button.onClick.AddPersistentCall(target, method, argument);
        return button;
    }
}
