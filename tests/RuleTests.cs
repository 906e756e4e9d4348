/*
 * Narrower tests of the rules the scene tests rely on: speed precedence, pooling by kind, belt
 * membership, skin index wrapping, task limits, quest order, timeout, and the searcher and grab
 * logic. Some tests build bare objects after Engine.Reset, set private fields through Engine.Set
 * and wire events through Engine.Wire, without loading a scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void StopBeatsSlow()
    {
        Start();
        ConveyorSettings settings = Assets.conveyor;
        settings.inSlowMode = true;
        Assert.Equal(0.5f, settings.ConveyorSpeed);
        // Slow mode alone gives 0.5; with stop mode also on the speed is 0, so stop wins.
        settings.inStopMode = true;
        Assert.Equal(0f, settings.ConveyorSpeed);
    }

    [Fact]
    public void PoolReusesOnlyItemsOfTheSameKind()
    {
        Start();
        // Only apples are generated here. Completing the quest returns the live apples, so the
        // clone set can be compared after the next quest starts.
        Assets.conveyor.generatingPrefabs = Assets.items.Take(1).Select(i => (ConveyorController.IItem)i.GetComponent<Item>()).ToList();
        Do("tap Play", "wait 0.2", "tap Complete");
        Item[] Clones() => Resources.FindObjectsOfTypeAll<Item>().Where(i => i.name.EndsWith("(Clone)")).ToArray();
        Item[] apples = Clones();
        Do("tap Next", "wait 2");
        // The next quest reuses those same apple clones and makes no new ones.
        Assert.Equal(apples, Clones());
        Assert.Equal(2, Items.Length);
        Assets.conveyor.generatingPrefabs = Assets.items.Skip(1).Take(1).Select(i => (ConveyorController.IItem)i.GetComponent<Item>()).ToList();
        // After switching to bananas the clone count reaches 4, so the pooled apples are not
        // reused for bananas and every live item is a banana.
        Do("tap Complete", "tap Next", "wait 2");
        Assert.Equal(4, Clones().Length);
        Assert.All(Items, i => Assert.StartsWith("Banana", i.name));
    }

    [Fact]
    public void InsertItemLeavesAnItemOnTheBeltAlone()
    {
        StartGame();
        var belt = Find<ConveyorController>("BeltA");
        Item item = Items.First();
        // Inserting an item that is already on the belt must leave exactly one entry for it.
        belt.InsertItem((ConveyorController.IMovable)item);
        Assert.Single(Engine.Get<List<ConveyorController.IMovable>>(belt, "_controlledMovables"), m => m == (object)item);
    }

    [Fact]
    public void BeltDragsThePlayerWhoStaysWhenTheQuestEnds()
    {
        StartGame();
        // The player steps left onto belt A for half a second, then stands. The belt keeps x near
        // -2 and carries the player past z = 4.3, and completing the quest leaves the player
        // active.
        Do("axis Horizontal -1", "wait 0.5", "axis Horizontal 0", "wait 1");
        Assert.Equal(-2, Player.position.x, 1);
        Assert.True(Player.position.z > 4.3f);
        Do("tap Complete");
        Assert.True(Player.gameObject.activeSelf);
    }

    [Fact]
    public void SkinIndexWrapsAnyStepAndIgnoresOutOfRange()
    {
        Start();
        Game.PlayerSettings settings = Assets.player;
        // With three skins, -4 from 0 gives 2 and +4 from 2 gives 0. Setting 3 or -1 directly is
        // ignored, so the index stays 0.
        settings.ShiftCurrentSkin(-4);
        Assert.Equal(2, settings.CurrentSkin);
        settings.ShiftCurrentSkin(4);
        Assert.Equal(0, settings.CurrentSkin);
        settings.CurrentSkin = 3;
        settings.CurrentSkin = -1;
        Assert.Equal(0, settings.CurrentSkin);
    }

    [Fact]
    public void TaskNeverPassesItsCountAndQuestCompletesOnlyWhenAllAreFull()
    {
        StartGame();
        List<QuestInfo.TaskInfo> tasks = Quest.CurrentQuest.tasks;
        // A count of 2 on a task needing 1 is rejected and Current stays 0. Only once both tasks
        // are full does CheckCompletion show Next.
        tasks[0].Current = 2;
        Assert.Equal(0, tasks[0].Current);
        tasks[0].Current = 1;
        Quest.CheckCompletion(Quest.CurrentQuest);
        Assert.Null(Find<Button>("Next"));
        tasks[1].Current = 2;
        Quest.CheckCompletion(Quest.CurrentQuest);
        Assert.NotNull(Find<Button>("Next"));
    }

    [Fact]
    public void QuestBagGivesEachQuestOnceBeforeAnyRepeats()
    {
        StartGame();
        var drawn = new List<string>();
        // Six quests in a row: each run of three must contain three different descriptions.
        for (int i = 0; i < 6; i++)
        {
            drawn.Add(TextOf("Description"));
            Do("tap Complete", "tap Next");
        }
        Assert.Equal(3, drawn.Take(3).Distinct().Count());
        Assert.Equal(3, drawn.Skip(3).Distinct().Count());
    }

    [Fact]
    public void TimerRunningOutFailsTheQuest()
    {
        StartGame();
        // The timer runs out between 44 and 45 seconds, showing Retry and clearing the items.
        Do("wait 44");
        Assert.Null(Find<Button>("Retry"));
        Do("wait 1");
        Assert.NotNull(Find<Button>("Retry"));
        Assert.Empty(Items);
        // Complete sets the time scale to 0, so Speed1 is tapped to let the 46 seconds pass; a
        // completed quest's timer must not fail it.
        Do("tap Retry", "tap Complete", "tap Speed1", "wait 46");
        Assert.Null(Find<Button>("Retry"));
    }

    [Fact]
    public void SearcherHoldsBackWhatIsOffAndLosesWhatLeaves()
    {
        Engine.Reset();
        var grab = new GameObject("Player").AddComponent<GrabController>();
        var zone = new GameObject("Reach");
        zone.transform.position = new Vector3(0, 0, 10);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var item = new GameObject("Item");
        item.AddComponent<BoxCollider>();
        var pickUp = item.AddComponent<PickUp>();
        pickUp.enabled = false;
        var searcher = zone.AddComponent<ObjSearcher>();
        Engine.Set(searcher, "searchType", pickUp);
        Engine.Set(searcher, "ignoreDisabled", true);
        Engine.Wire(searcher, "onFind", grab, "AddAvailableItem");
        Engine.Wire(searcher, "onLostObj", grab, "RemoveAvailableItem");
        var available = Engine.Get<List<PickUp>>(grab, "_availableItems");

        // The item starts inside the trigger zone with its PickUp disabled, and ignoreDisabled
        // keeps it out of the list.
        item.transform.position = zone.transform.position;
        Engine.Run(0.1f);
        Assert.Empty(available);
        pickUp.enabled = true;
        Engine.Run(0.1f);
        Assert.Equal(new[] { pickUp }, available);
        // Deactivating the object counts as leaving the zone.
        item.SetActive(false);
        Engine.Run(0.1f);
        Assert.Empty(available);
        pickUp.enabled = false;
        item.SetActive(true);
        Engine.Run(0.1f);
        // Destroying the item while it sits in the zone must log nothing; the log is attached only
        // now, so earlier lines are not counted.
        Object.Destroy(item);
        Engine.Log = log.Add;
        Engine.Run(0.1f);
        Assert.Empty(log);
    }

    [Fact]
    public void GrabHoldsOneItemAtATimeAndNothingWithNoneAvailable()
    {
        Engine.Reset();
        var grab = new GameObject("Player").AddComponent<GrabController>();
        int grabs = 0;
        // A collider without PickUp adds nothing, so grabbing and dropping with none available do
        // nothing.
        grab.AddAvailableItem(new GameObject("Wall").AddComponent<BoxCollider>());
        grab.GrabRandom();
        grab.DropCurrent();
        foreach (string name in new[] { "A", "B" })
        {
            var pickUp = new GameObject(name).AddComponent<PickUp>();
            pickUp.onGrab.AddListener(p => grabs++);
            grab.AddAvailableItem(pickUp);
        }
        // The second grab is ignored while one item is held; only after a drop can another be
        // grabbed.
        grab.GrabRandom();
        grab.GrabRandom();
        Assert.Equal(1, grabs);
        grab.DropCurrent();
        grab.GrabRandom();
        Assert.Equal(2, grabs);
    }

    [Fact]
    public void MissingTranslationThrows()
    {
        Start();
        // The text has only an English entry, so reading it in Russian throws
        // KeyNotFoundException.
        var text = new LocalizedString { translations = new Dictionary<Language, string> { [Language.English] = "Hello" } };
        Do("lang russian");
        Assert.Throws<KeyNotFoundException>(() => text.Value);
    }
}
