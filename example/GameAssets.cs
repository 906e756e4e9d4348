/*
 * Builds every asset and prefab that the Menu and Game scenes are wired from. Assets come from
 * Engine.CreateAsset, which fills an asset's data before its Awake and OnEnable; prefabs come from
 * Engine.Prefab, whose objects run nothing until cloned. The field initializers run first. The
 * constructor then works in an order each step needs: targets before the item prefabs named after
 * them, items before the conveyor settings that list them, skins before the player settings, and
 * targets before the quests that index them. Private fields are set by name with Engine.Set, which
 * throws MissingFieldException for a name the type lacks.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The project's assets as a designer fills them: settings, skins, bonuses, quests and prefabs.
/// </summary>
public class GameAssets
{
    /// <summary>
    /// CreateAsset calls Awake, which makes this asset LocalizationSettings.Instance; the host's
    /// lang action switches the language through that property.
    /// </summary>
    public readonly LocalizationSettings localization = Engine.CreateAsset<LocalizationSettings>("LocalizationSettings");
    public readonly MoneyData money = Engine.CreateAsset<MoneyData>("Money");
    public readonly CrossPlatformInputState input = Engine.CreateAsset<CrossPlatformInputState>("InputSettings");
    public readonly MovementSettings movement = Engine.CreateAsset<MovementSettings>("MovementSettings", s =>
    {
        s.moveSpeed = 3;
        s.rotationSpeed = 90;
    });
    public readonly FollowCameraSettings followCamera = Engine.CreateAsset<FollowCameraSettings>("FollowCameraSettings", s =>
    {
        s.positionOffset = new Vector3(0, 6, -6);
        s.followRotation = new Vector3(40, 0, 0);
    });
    public readonly TargetInfo[] targets;
    public readonly GameObject[] items;
    public readonly ConveyorSettings conveyor;
    public readonly SkinInfo[] skins;
    public readonly PlayerSettings player;
    public readonly BonusInfo[] bonuses;
    public readonly QuestInfo[] quests;
    public readonly GameObject taskRow;
    public readonly GameObject services;

    public GameAssets()
    {
        string[][] kinds = { new[] { "Apple", "Яблоко" }, new[] { "Banana", "Банан" }, new[] { "Cherry", "Вишня" } };
        // Each pair is an English and a Russian name. The English one names the asset and, through
        // Item, its prefab, and both become the target's localized name.
        targets = kinds.Select(k => Engine.CreateAsset<TargetInfo>(k[0], t =>
        {
            Engine.Set(t, "targetName", Words(k[0], k[1]));
            t.preview = new Sprite { name = k[0] + " picture" };
        })).ToArray();
        // One prefab per target in the same order, so items[i] belongs to targets[i].
        items = targets.Select(Item).ToArray();
        conveyor = Engine.CreateAsset<ConveyorSettings>("ConveyorSettings", s =>
        {
            Engine.Set(s, "conveyorSpeed", 1.5f);
            s.insertionForce = 8;
            s.generatorDelay = 2;
            // The generator gets each prefab's Item component, and the prefabs field gets the
            // prefabs themselves, both in target order.
            s.generatingPrefabs = items.Select(i => (ConveyorController.IItem)i.GetComponent<Item>()).ToList();
            Engine.Set(s, "prefabs", items.ToList());
        });

        var gold = new Texture { name = "gold" };
        // Each tuple is name, cost, colour and texture. Gold is the only skin with a texture, so
        // useTexture is true only for it; Classic costs 0 and stays plain white.
        skins = new[] { ("Classic", 0, Color.white, null), ("Red", 100, Color.red, null), ("Gold", 300, new Color(1, 0.8f, 0.2f), gold) }
            .Select(s => Engine.CreateAsset<SkinInfo>(s.Item1, k =>
            {
                k.cost = s.Item2;
                k.skinColor = s.Item3;
                k.texture = s.Item4;
                k.useTexture = s.Item4 != null;
            })).ToArray();
        player = Engine.CreateAsset<PlayerSettings>("PlayerSettings", s =>
        {
            Engine.Set(s, "skins", skins.ToList());
            s.playerModelPrefab = PlayerModel();
        });

        // Bonus assets named Slow, Stop and Help. BonusInfo saves each count under its prefix plus
        // this name, such as bonusSlow, and the Game HUD names its bonus buttons the same way.
        bonuses = new[] { ("Slow", 30), ("Stop", 50), ("Help", 40) }
            .Select(b => Engine.CreateAsset<BonusInfo>(b.Item1, i => i.cost = b.Item2)).ToArray();

        // Each task pair is a target index and a count: Mix asks for one Banana (index 1) and one
        // Cherry (index 2) with time 40 and reward 80.
        quests = new[]
        {
            Quest("Apples", 30, 50, Words("Grab two apples", "Возьми два яблока"), (0, 2)),
            Quest("Mix", 40, 80, Words("Grab a banana and a cherry", "Возьми банан и вишню"), (1, 1), (2, 1)),
            Quest("Harvest", 45, 100, Words("Grab an apple and two cherries", "Возьми яблоко и две вишни"), (0, 1), (2, 2)),
        };

        // The quest task row prefab: UITaskHelper's image sits on the row itself, and its
        // countPlace is the Count child, where SetCount writes text such as 1/2.
        taskRow = Engine.Prefab("TaskRow");
        var count = new GameObject("Count").AddComponent<Text>();
        count.transform.SetParent(taskRow.transform, false);
        var row = taskRow.AddComponent<UITaskHelper>();
        row.image = taskRow.AddComponent<Image>();
        Engine.Set(row, "countPlace", count);

        services = Engine.Prefab("Services");
        // The container lists the ScriptableObjects found at this point, so Services has to be
        // built after every asset above.
        Engine.Set(services.AddComponent<ScriptableInstancesContainer>(), "instances", Resources.FindObjectsOfTypeAll<ScriptableObject>().ToList());
    }

    public static LocalizedString Words(string english, string russian) =>
        new LocalizedString { translations = new Dictionary<Language, string> { [Language.English] = english, [Language.Russian] = russian } };

    /// <summary>
    /// Makes the prefab for one target: a 0.5 box collider, a TaskTarget pointing back at the
    /// target, the PickUp the player grabs, and a renderer whose material carries the target's
    /// name.
    /// </summary>
    private static GameObject Item(TargetInfo target)
    {
        var item = Engine.Prefab(target.name);
        item.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        item.AddComponent<TaskTarget>().info = target;
        var pickUp = item.AddComponent<PickUp>();
        item.AddComponent<Renderer>().sharedMaterials.Add(new Material("_Color") { name = target.name });
        // The item's kind is its target: the pool reuses items of the same kind.
        var identity = item.AddComponent<Item>();
        Engine.Set(identity, "identityComponent", item.GetComponent<TaskTarget>());
        Engine.Set(identity, "useVariable", true);
        Engine.Set(identity, "variableName", "info");
        // A held item is no pick-up; a thrown one is released from the hand.
        var state = item.AddComponent<ComponentStateSetter>();
        Engine.Set(state, "componentType", pickUp);
        // The item itself is the argument to both calls, so grabbing turns its PickUp off and
        // dropping turns it back on.
        pickUp.onGrab.AddPersistentCall(state, "DisableComponent", item);
        pickUp.onDrop.AddPersistentCall(state, "EnableComponent", item);
        pickUp.onDrop.AddPersistentCall(item.AddComponent<TransformSetter>(), "ResetObject");
        return item;
    }

    /// <summary>
    /// Host.Show reads the first material of the model's child renderer, so the Skin material on
    /// Body is where a skin's colour and texture show. The Hand child at (0.4, 1, 0.5) carries the
    /// TransformSetterHelper that the Game scene's hand setter is pointed at.
    /// </summary>
    private static GameObject PlayerModel()
    {
        var model = Engine.Prefab("PlayerModel");
        var body = new GameObject("Body");
        body.transform.SetParent(model.transform, false);
        body.AddComponent<Renderer>().sharedMaterials.Add(new Material("_Color", "_MainTex") { name = "Skin" });
        var hand = new GameObject("Hand");
        hand.transform.SetParent(model.transform, false);
        hand.transform.localPosition = new Vector3(0.4f, 1, 0.5f);
        hand.AddComponent<TransformSetterHelper>();
        return model;
    }

    /// <summary>
    /// An instance method because it reads targets. The task list is built inside the CreateAsset
    /// call, so an index past the three targets throws IndexOutOfRangeException there.
    /// </summary>
    private QuestInfo Quest(string name, float time, int reward, LocalizedString description, params (int target, int count)[] tasks) =>
        Engine.CreateAsset<QuestInfo>(name, q =>
        {
            q.time = time;
            q.reward = reward;
            q.description = description;
            q.tasks = tasks.Select(t =>
            {
                var task = new QuestInfo.TaskInfo { target = targets[t.target] };
                Engine.Set(task, "count", t.count);
                return task;
            }).ToList();
        });
}
