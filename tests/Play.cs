/*
 * Base for the scene-level tests: Start resets the engine, routes its log into a list and runs an
 * optional setup hook before the host is built, so the hook's values exist when the first scene
 * starts. Do passes each action string to the host and joins what the host returns. Tests run one
 * at a time because Engine holds shared static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes on a fresh stand-in, with the example's own actions.
/// </summary>
public abstract class Play
{
    /// <summary>
    /// Every Engine.Log line of the current test lands here; tests compare it whole or count
    /// entries.
    /// </summary>
    protected readonly List<string> log = new List<string>();
    protected Host host;

    protected GameAssets Assets => host.assets;
    protected static Transform Player => UnityEngine.Object.FindObjectsOfType<MovementController>().Single().transform;
    protected static Item[] Items => UnityEngine.Object.FindObjectsOfType<Item>();
    protected static QuestController Quest => Find<QuestController>("Quest");
    protected static string Counts => string.Join(" ", UnityEngine.Object.FindObjectsOfType<UITaskHelper>().Select(r => r.GetComponentInChildren<Text>().text));

    protected void Start(Action before = null)
    {
        Engine.Reset();
        Engine.Log = log.Add;
        before?.Invoke();
        host = new Host();
    }

    protected void StartGame(Action before = null)
    {
        Start(before);
        Do("tap Play", "wait 0.2");
    }

    /// <summary>
    /// Each action's result is concatenated, so an empty string means every action went through.
    /// </summary>
    protected string Do(params string[] actions) => string.Concat(actions.Select(host.Do));

    /// <summary>Grabs and throws back what comes in reach until done.</summary>
    protected void GrabUntil(Func<bool> done)
    {
        // Each round is 0.2 seconds of game time, so at most 60 seconds pass before it gives up
        // without failing.
        for (int i = 0; i < 300 && !done(); i++) Do("tap Grab", "wait 0.1", "tap Drop", "wait 0.1");
    }

    /// <summary>
    /// Returns null when no component of that type has the name, which tests use to check that an
    /// object is absent.
    /// </summary>
    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    /// <summary>
    /// TextOf has no null guard, so a missing Text throws NullReferenceException.
    /// </summary>
    protected static string TextOf(string name) => Find<Text>(name).text;
}
