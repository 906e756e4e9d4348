/*
 * Tests that each drive a full session through the shared Play base: start the menu, usually tap
 * Play, then feed taps, axis values and waits to the host and check scene objects, UI texts and
 * the log. Every test begins from a reset engine, so no state carries between them. Item positions
 * are read as plain transform values, and private fields are read through Engine.Get.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One test a job of the scope, played through the example's scenes.</summary>
public class JobTests : Play
{
    [Fact]
    public void BeltsCarryItems()
    {
        // After 2.5 seconds items are expected on both sides of x = 0, so both belts are already
        // feeding. Each recorded item must then gain more than one unit of z in the next second.
        StartGame();
        Do("wait 2.5");
        var start = Items.ToDictionary(i => i, i => i.transform.position.z);
        Assert.Contains(Items, i => i.transform.position.x < 0);
        Assert.Contains(Items, i => i.transform.position.x > 0);
        Do("wait 1");
        Assert.All(start, s => Assert.True(s.Key.transform.position.z > s.Value + 1));
    }

    [Fact]
    public void BeltEndReturnsItemsAndQuestEndClearsBelts()
    {
        StartGame();
        // Twenty seconds is enough for items to reach the belt end, so clones are counted across
        // all objects, inactive ones included. The range 1 to 21 bounds how many were ever made,
        // and every live item must still lie before z = 12.
        Do("wait 20");
        Assert.InRange(Resources.FindObjectsOfTypeAll<Item>().Count(i => i.name.EndsWith("(Clone)")), 1, 2 * 11 - 1);
        Assert.All(Items, i => Assert.True(i.transform.position.z < 12));
        Do("tap Complete");
        Assert.Empty(Items);
    }

    [Fact]
    public void BeltBonusesStopStartAndSlow()
    {
        StartGame();
        Do("wait 1");
        Item item = Items.First();
        float z = item.transform.position.z;
        // While stopped the item keeps its z to three decimals, and the item count stays at 2
        // because no new items spawn.
        Do("tap Stop", "wait 1.5");
        Assert.Equal(z, item.transform.position.z, 3);
        Assert.Equal(2, Items.Length);
        // Two more seconds after Start bring two new items (4 in all), and the held item is
        // expected about 3 units further on, roughly 1.5 per second.
        Do("tap Start", "wait 2");
        Assert.Equal(4, Items.Length);
        Assert.Equal(z + 3, item.transform.position.z, 0);
        Do("wait 2");
        z = item.transform.position.z;
        // In slow mode one second moves the item about 0.5, matching the speed that
        // RuleTests.StopBeatsSlow reads from the settings.
        Do("tap Slow", "wait 1");
        Assert.Equal(0.5, item.transform.position.z - z, 1);
    }

    [Fact]
    public void PlayerMovesTurnsAndAnimates()
    {
        StartGame();
        // Full forward input for one second should leave the player near z = 7, with the
        // animator's Speed parameter near 3.
        Do("axis Vertical 1", "wait 1");
        Assert.Equal(7, Player.position.z, 0);
        Assert.Equal(3, Player.GetComponentInChildren<Animator>().GetFloat("Speed"), 1);
        // The move axis is zeroed first so only the turn acts; after a second of turning the
        // player should face roughly +x.
        Do("axis Vertical 0", "axis Turn 1", "wait 1");
        Assert.Equal(1, Player.forward.x, 1);
    }

    [Fact]
    public void GrabTakesAnItemIntoTheHandAndDropThrowsItBack()
    {
        StartGame();
        Do("wait 2");
        // Grab only becomes interactable once an item is within reach, so this polls in 0.1-second
        // steps for at most 5 seconds of game time.
        for (int i = 0; i < 50 && !Find<Button>("Grab").interactable; i++) Do("wait 0.1");
        Do("tap Grab", "wait 0.2");
        // The held item comes from the controller's private field. A grabbed item sits under a
        // parent carrying TransformSetter, with its PickUp and ConstantForce both switched off.
        PickUp held = Engine.Get<PickUp>(Player.GetComponent<GrabController>(), "_current");
        Assert.NotNull(held.transform.parent.GetComponent<TransformSetter>());
        Assert.False(held.enabled);
        Assert.False(held.GetComponent<ConstantForce>().enabled);
        // Dropping must restore all of this and return the item to belt A, near x = -2, and into
        // that belt's list of controlled movables.
        Do("tap Drop", "wait 1");
        Assert.Null(held.transform.parent);
        Assert.True(held.enabled);
        Assert.Equal(-2, held.transform.position.x, 1);
        Assert.Contains(held.GetComponent<Item>(), Engine.Get<IList>(Find<ConveyorController>("BeltA"), "_controlledMovables").Cast<object>());
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        StartGame();
        Transform camera = Object.FindObjectsOfType<Camera>().Single().transform;
        // The camera sits at player + (0, 6, -6), looking down 40 degrees about x; both are
        // compared through their printed forms.
        Assert.Equal((Player.position + new Vector3(0, 6, -6)).ToString(), camera.position.ToString());
        Assert.Equal((Quaternion.Euler(new Vector3(40, 0, 0)) * Vector3.forward).ToString(), camera.forward.ToString());
        Do("axis Vertical 1", "wait 1");
        Assert.Equal((Player.position + new Vector3(0, 6, -6)).ToString(), camera.position.ToString());
        Assets.followCamera.positionOffset = new Vector3(0, 3, -3);
        // OnValueChanged is non-public, so it is called by reflection; the camera must move to the
        // new offset at once, with no wait needed.
        typeof(FollowCameraSettings).GetMethod("OnValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Assets.followCamera, null);
        Assert.Equal((Player.position + new Vector3(0, 3, -3)).ToString(), camera.position.ToString());
    }

    [Fact]
    public void QuestIsShownCountedTimedAndRewarded()
    {
        StartGame();
        Assert.Equal("Grab an apple and two cherries", TextOf("Description"));
        // Each task row shows its item's picture, and Counts joins each row's "done/needed" text,
        // so "0/1 0/2" means no apple and no cherry yet.
        Assert.Equal(new[] { "Apple picture", "Cherry picture" }, Object.FindObjectsOfType<UITaskHelper>().Select(r => r.image.sprite.name));
        Assert.Equal("0/1 0/2", Counts);
        float timer = Find<Slider>("Timer").value;
        Do("wait 1");
        // The timer slider counts down one unit per second of game time.
        Assert.Equal(timer - 1, Find<Slider>("Timer").value, 1);
        // Passing a cherry's collider straight to the quest bumps only the cherry task, from 0/2
        // to 1/2.
        Quest.IncrementTaskByTarget(Items.First(i => i.name.StartsWith("Cherry")).GetComponent<Collider>());
        Assert.Equal("0/1 1/2", Counts);
        // Grabbing continues until the Next button exists, which marks the quest complete; the
        // reward of 100 is then both shown and added to the money.
        GrabUntil(() => Find<Button>("Next") != null);
        Assert.Equal("1/1 2/2", Counts);
        Assert.Equal("100", TextOf("Money"));
        Assert.Equal("+100", TextOf("Reward"));
    }

    [Fact]
    public void QuestFollowUps()
    {
        StartGame();
        GrabUntil(() => Counts != "0/1 0/2");
        string progress = Counts;
        // Continue after a fail resumes the same quest: progress is kept, the Continue button goes
        // away and time runs at normal speed again.
        Do("tap Fail", "tap Continue");
        Assert.Equal(progress, Counts);
        Assert.Null(Find<Button>("Continue"));
        Assert.Equal(1, Time.timeScale);
        // Three fail-and-retry rounds reset the counts to zero. The test expects exactly two
        // large-banner requests from these rounds.
        Do("tap Fail", "tap Retry", "tap Fail", "tap Retry", "tap Fail", "tap Retry");
        Assert.Equal("0/1 0/2", Counts);
        Assert.Equal(2, log.Count(l => l == "Ads: large banner requested"));
        // Double turns the 100 reward into 200 and removes its own button. On the next quest Help
        // fills both tasks, and the money goes from 200 to 280.
        Do("tap Complete", "tap Help", "tap Double");
        Assert.Equal("200", TextOf("Money"));
        Assert.Equal("+200", TextOf("Reward"));
        Assert.Null(Find<Button>("Double"));
        Do("tap Next", "tap Help");
        Assert.Equal("Grab a banana and a cherry", TextOf("Description"));
        Assert.Equal("1/1 1/1", Counts);
        Assert.Equal("280", TextOf("Money"));
    }

    [Fact]
    public void MoneyIsKeptAndShownInBothScenes()
    {
        StartGame();
        Do("tap Complete");
        Assert.Equal("100", TextOf("Money"));
        // Money is stored in PlayerPrefs under "playerMoney", and the menu scene reads the same
        // value after the scene change.
        Assert.Equal(100, PlayerPrefs.GetInt("playerMoney", 0));
        Do("tap Next", "tap Menu", "wait 0.2");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal("100", TextOf("Money"));
    }

    [Fact]
    public void SkinsWrapAroundAndColourTheModel()
    {
        // The preview's material is fetched afresh each time through the private instance field,
        // so every check sees the model built for the current skin.
        Start();
        Material Skin() => Engine.Get<GameObject>(Find<PlayerInstance>("Preview"), "_instance").GetComponentInChildren<Renderer>().sharedMaterials[0];
        Assert.True(Assets.skins[0].IsOpened);
        Assert.Equal(Color.white.ToString(), Skin().color.ToString());
        Do("tap NextSkin");
        Assert.Equal(Color.red.ToString(), Skin().color.ToString());
        // From skin 1, two steps back give 0 and then wrap to 2, the last of the three skins; one
        // step forward from 2 wraps back to 0 (white).
        Do("tap PrevSkin", "tap PrevSkin");
        Assert.Equal(Assets.skins[2].skinColor.ToString(), Skin().color.ToString());
        Assert.Equal("gold", Skin().mainTexture.name);
        Do("tap NextSkin");
        Assert.Equal(Color.white.ToString(), Skin().color.ToString());
    }

    [Fact]
    public void SkinShopSellsWhatTheMoneyCovers()
    {
        // Starting with 150, skin 1 costs 100, so buying leaves 50. The Buy button is then
        // replaced by the Owned label.
        Start(() => PlayerPrefs.SetInt("playerMoney", 150));
        Do("tap NextSkin");
        Assert.Equal("100", TextOf("SkinCost"));
        Assert.Null(Find<Text>("Owned"));
        Do("tap BuySkin");
        Assert.Equal("50", TextOf("Money"));
        Assert.True(Assets.skins[1].IsOpened);
        Assert.NotNull(Find<Text>("Owned"));
        Assert.Null(Find<Button>("BuySkin"));
        // Skin 2 costs 300, more than the 50 left, so the host refuses the tap and returns a
        // not-interactable message instead of pressing.
        Do("tap NextSkin");
        Assert.Equal("300", TextOf("SkinCost"));
        Assert.Equal("BuySkin is not interactable\n", Do("tap BuySkin"));
    }

    [Fact]
    public void BonusShopSellsWhatTheMoneyCovers()
    {
        // With 100 and a price of 50, two purchases are possible. After the second, 0 remains, so
        // BuyStop turns non-interactable and the stop count is 2.
        Start(() => PlayerPrefs.SetInt("playerMoney", 100));
        Assert.Equal("50", TextOf("StopCost"));
        Do("tap BuyStop");
        Assert.Equal("x1", TextOf("StopCount"));
        Assert.Equal("50", TextOf("Money"));
        Assert.True(Find<Button>("BuyStop").interactable);
        Do("tap BuyStop");
        Assert.Equal(2, Assets.bonuses[1].Count);
        Assert.False(Find<Button>("BuyStop").interactable);
    }

    [Fact]
    public void TextsFollowTheLanguage()
    {
        Start();
        Do("lang russian");
        Assert.Equal("Скины", TextOf("Title"));
        Assert.Equal("Играть", Find<TextMeshProUGUI>("Play").text);
        // A disabled localized text misses the language switch. Enabling it again brings it to the
        // current language, which is why "Play" reads English afterwards.
        var play = Find<LocalizedTextMeshPro>("Play");
        play.enabled = false;
        Do("lang english");
        play.enabled = true;
        Assert.Equal("Skins", TextOf("Title"));
        Assert.Equal("Play", Find<TextMeshProUGUI>("Play").text);
        // The quest description follows the language chosen before the scene loads. A language
        // change made between quests applies to the win panel title.
        Do("lang russian", "tap Play", "wait 0.2");
        Assert.Equal("Возьми яблоко и две вишни", TextOf("Description"));
        Do("tap Complete", "tap Next", "lang english", "tap Complete");
        Assert.Equal("Quest complete!", TextOf("WinPanelTitle"));
    }

    [Fact]
    public void ScenesLoadBehindTheLoadingScreen()
    {
        Start();
        var services = Object.FindObjectsOfType<ScriptableInstancesContainer>().Single();
        // After only 0.04 seconds the menu is still showing and the loading bar has started. By
        // then the log holds exactly one banner request.
        Do("tap Play", "wait 0.04");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.True(Find<Slider>("LoadingBar").value > 0);
        Assert.Equal(new[] { "Ads: large banner requested" }, log);
        Do("wait 0.2");
        Assert.Equal("Game", Engine.SceneName);
        Do("tap Menu", "wait 0.2");
        Assert.Equal("Menu", Engine.SceneName);
        // The same services container survives a round trip Menu to Game to Menu rather than being
        // recreated.
        Assert.Same(services, Object.FindObjectsOfType<ScriptableInstancesContainer>().Single());
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Start();
        // Each link tap logs one open-URL line, in tap order.
        Do("tap RateUs", "tap Link");
        Assert.Equal(new[] { "Open URL: https://example.com/rate", "Open URL: https://example.com/more-games" }, log);
    }

    [Fact]
    public void StartUpFiresEventsAndDisablesAndDestroysMarkedObjects()
    {
        DestroyOnStart marked = null;
        // The setup hook adds DestroyOnStart to a prefab before the host starts. That component
        // must still exist afterwards, and the only scene object left with it is Showcase.
        Start(() => marked = Engine.Prefab("Marked").AddComponent<DestroyOnStart>());
        Assert.True(marked != null);
        Assert.Equal("Showcase", Object.FindObjectsOfType<DestroyOnStart>().Single().name);
        // At start the loading screen is absent and the skin preview has already built its model.
        Assert.Null(Find<LoadingScreen>("Loading"));
        Assert.NotNull(Engine.Get<GameObject>(Find<PlayerInstance>("Preview"), "_instance"));
        Do("tap Play", "wait 0.2");
        Assert.Null(Find<Button>("Next"));
        Assert.Null(Find<Button>("Retry"));
        Assert.Equal(2, Items.Length);
        Assert.Equal("Grab an apple and two cherries", TextOf("Description"));
    }

    [Fact]
    public void DebugPanelOnlyInDevelopmentBuilds()
    {
        Start();
        // The debug buttons set the quality level (Low is 1, Medium is 2) and the time scale.
        Do("tap Low");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Do("tap Medium", "tap Speed2");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, Time.timeScale);
        // Completing a quest sets the time scale to 0, and Next brings it back to 1.
        Do("tap Speed1", "tap Play", "wait 0.2", "tap Complete");
        Assert.Equal(0, Time.timeScale);
        Do("tap Next");
        Assert.Equal(1, Time.timeScale);
        // A second start as a non-development build must create no debug panel.
        Start(() => Engine.DevelopmentBuild = false);
        Assert.Null(Find<TestStuff>("Debug"));
    }

    [Fact]
    public void IsInViewTellsWhatTheCameraSees()
    {
        Engine.Reset();
        // A bare camera is used here without any scene. Boxes carry both a renderer and a
        // collider.
        var camera = new GameObject("Camera").AddComponent<Camera>();
        GameObject Box(string name, float x, float z)
        {
            var box = new GameObject(name);
            box.transform.position = new Vector3(x, 0, z);
            box.AddComponent<Renderer>();
            box.AddComponent<BoxCollider>();
            return box;
        }
        // The box at z = 10 is visible, the one behind and the one far to the side are not. The
        // box at z = 20 lies straight behind Front, and the test expects it to be not in view.
        Assert.True(CALLATIXExtensions.IsInView(camera, Box("Front", 0, 10)));
        Assert.False(CALLATIXExtensions.IsInView(camera, Box("Behind", 0, -10)));
        Assert.False(CALLATIXExtensions.IsInView(camera, Box("Aside", 50, 10)));
        Assert.False(CALLATIXExtensions.IsInView(camera, Box("Hidden", 0, 20)));
    }
}
