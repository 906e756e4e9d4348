/*
 * Runs one quest at a time and reports on it through UnityEvents. It picks quests at random
 * without repeats until all have been used, and times each run with a coroutine. It counts task
 * progress from TaskTarget hits and announces a new quest, timer ticks, failure, completion and
 * reward. Setting CurrentQuest clears the completion flag and raises onNewQuest, after which
 * callers call StartTimer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class QuestController : MonoBehaviour
{
    [System.Serializable] private class OnNewQuest : UnityEvent<QuestInfo> { };
    [System.Serializable] private class OnQuestCompletion : UnityEvent<QuestInfo> { };
    [System.Serializable] private class OnQuestFailed : UnityEvent<QuestInfo> { };
    [System.Serializable] private class OnQuestTimer : UnityEvent<float> { };
    [System.Serializable] private class OnQuestReward : UnityEvent<int> { };

    [SerializeField] private OnNewQuest onNewQuest;
    [SerializeField] private OnQuestCompletion onQuestCompletion;
    [SerializeField] private OnQuestFailed onQuestFailed;
    [SerializeField] private OnQuestTimer onQuestTimer;
    [SerializeField] private OnQuestReward onQuestReward;

    [SerializeField] private List<QuestInfo> possibleQuests;

    [ShowInInspector, ReadOnly]
    private QuestInfo currentQuest;
    public QuestInfo CurrentQuest
    {
        get => currentQuest;
        // Also runs when a quest is assigned to itself, which the restart methods use to raise
        // onNewQuest again and re-arm completion.
        set
        {
            currentQuest = value;
            _completed = false;
            onNewQuest.Invoke(CurrentQuest);
        }
    }

    /// <summary>
    /// Counts restarts that lose progress; every third one resets it to 0 and shows a large banner.
    /// </summary>
    private int _counterLvl;
    /// <summary>
    /// Guards CheckCompletion, so onQuestCompletion fires at most once per run.
    /// </summary>
    private bool _completed;
    private Coroutine questTimer;
    /// <summary>
    /// Counts down from the quest's time in frame steps and reports what is left each frame. At 60
    /// seconds and 50 fps that is about 3000 ticks. The last tick can report a small negative value
    /// before onQuestFailed is raised.
    /// </summary>
    IEnumerator QuestTimer()
    {
        var timer = CurrentQuest.time;
        while (timer > 0)
        {
            // Yields before the first decrement, so the first tick lands on the next frame.
            yield return null;
            timer -= Time.deltaTime;
            onQuestTimer.Invoke(timer);
        }
        onQuestFailed.Invoke(CurrentQuest);
    }

    public void StartTimer()
    {
        if (questTimer != null)
        {
            // Stopping the previous countdown first keeps only one timer running, so a stale one
            // cannot fail the new run.
            StopCoroutine(questTimer);
        }
        questTimer = StartCoroutine(QuestTimer());
    }

    private void Awake()
    {
        // Every completion stops the timer and pays out the quest's reward through onQuestReward.
        onQuestCompletion.AddListener((info) =>
        {
            // Set before anything else so further CheckCompletion calls in this run do nothing.
            _completed = true;
            StopCoroutine(questTimer);
            onQuestReward.Invoke(info.reward);
        });
    }

    void Start()
    {
        UpdatePossibleIndexes();
    }

    private List<int> _indexPile = new List<int>();
    /// <summary>
    /// Refills the pile with every quest index, 0 to Count - 1.
    /// </summary>
    private void UpdatePossibleIndexes()
    {
        _indexPile = new List<int>();
        for (int i = 0; i < possibleQuests.Count; i++)
        {
            _indexPile.Add(i);
        }
    }

    /// <summary>
    /// Draws and removes one remaining index. With 3 quests, each comes up once in any 3 draws
    /// before a refill, and a refill can hand back the quest just played.
    /// </summary>
    private QuestInfo GetRandomQuest()
    {
        if (_indexPile.Count == 0)
        {
            UpdatePossibleIndexes();
        }

        // The integer Random.Range excludes its upper bound, so the draw stays within the pile.
        var indexToReturn = _indexPile[Random.Range(0, _indexPile.Count)];
        // Removing by value is exact here, because each index is in the pile only once.
        _indexPile.Remove(indexToReturn);
        // The drawn quest's change listeners are cleared and its task counts zeroed before it is
        // handed out.
        possibleQuests[indexToReturn].ResetDependencies();
        possibleQuests[indexToReturn].ResetCounts();
        return possibleQuests[indexToReturn];
    }

    public void SetNewRandomQuest()
    {
        // The outgoing quest is cleared first so its tasks no longer notify old listeners.
        if (CurrentQuest != null)
        {
            CurrentQuest.ResetDependencies();
            CurrentQuest.ResetCounts();
        }
        CurrentQuest = GetRandomQuest();
        StartTimer();
    }

    public void RestartQuestSaveProgress()
    {
        // Task counts are kept; only onNewQuest and a full timer are given again.
        CurrentQuest = CurrentQuest;
        StartTimer();
    }

    public void RestartQuestLoseProgress()
    {
        _counterLvl++;
        if (_counterLvl == 3)
        {
            _counterLvl = 0;
            AdsController.Instance().TryToShowLargeBanner();
        }

        // Listeners are cleared and counts zeroed before the quest is reassigned, so anything that
        // subscribes again on onNewQuest starts with a single subscription and zero progress.
        CurrentQuest.ResetDependencies();
        CurrentQuest.ResetCounts();
        CurrentQuest = CurrentQuest;
        StartTimer();
    }

    public void FailQuest()
    {
        // Stops the countdown so it cannot raise onQuestFailed a second time when it runs out.
        StopCoroutine(questTimer);
        onQuestFailed.Invoke(CurrentQuest);
    }
    public void DebugCompleteQuest()
    {
        // Fills every task, then raises completion directly without going through CheckCompletion;
        // the completion listener then sets _completed.
        foreach (var item in CurrentQuest.tasks)
        {
            item.Current = item.Count;
        }
        onQuestCompletion.Invoke(CurrentQuest);
    }

    public void RepeatQuestReward()
    {
        // Raises onQuestReward again with the same amount and leaves the completion state
        // unchanged.
        onQuestReward.Invoke(CurrentQuest.reward);
    }

    /// <summary>
    /// Number of single-step increments IncrementRandomly spreads over unfinished tasks.
    /// </summary>
    [SerializeField] int bonusIncrement = 3;

    public void CheckCompletion(QuestInfo quest)
    {
        // Complete only when every task reached its count, once a quest run; an empty task list
        // counts as complete.
        if (!_completed && quest.tasks.TrueForAll(x => x.Current == x.Count))
        {
            onQuestCompletion.Invoke(quest);
        }
    }

    public void IncrementTaskByTarget(TaskTarget target)
    {
        CurrentQuest.IncrementByTarget(target.info);
        CheckCompletion(CurrentQuest);
    }

    public void IncrementTaskByTarget(Component target)
    {
        // GetComponent looks only on the same game object; a component without a TaskTarget is
        // ignored.
        var result = target.GetComponent<TaskTarget>();

        if (result != null)
        {
            IncrementTaskByTarget(result);
        }
    }

    public void IncrementRandomly()
    {
        // FindAll returns a new list, so removing from it does not touch the quest's tasks.
        var unfinishedTasks = CurrentQuest.tasks.FindAll(x => x.Current < x.Count);
        int count = bonusIncrement;

        // Stops early when every task is full. For example, with 3 steps and tasks at 4/5 and 0/2,
        // the first task leaves the list once it reaches 5.
        while (count > 0 && unfinishedTasks.Count > 0)
        {
            var rnd = Random.Range(0, unfinishedTasks.Count);
            // Goes through the Current setter, so each step notifies that task's listeners.
            unfinishedTasks[rnd].Current += 1;
            count -= 1;

            if (unfinishedTasks[rnd].Current == unfinishedTasks[rnd].Count)
            {
                unfinishedTasks.RemoveAt(rnd);
            }
        }

        CheckCompletion(CurrentQuest);
    }
}
