/*
 * Keeps one UI row per quest task and reuses rows from quest to quest. It creates missing rows
 * from a prefab, hides extra ones, and fills each visible row with the task's progress and target
 * preview. UpdateByTarget is subscribed to each task's change delegate, so later progress updates
 * the matching row.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestHelperHandler : MonoBehaviour
{
    [SerializeField, HideReferenceObjectPicker, InlineProperty]
    private DebugFlow debug;

    [SerializeField] private UITaskHelper prefabElement;
    [SerializeField] private LayoutGroup container;

    private List<UITaskHelper> currentElements = new List<UITaskHelper>();

    public void SetNewElements(QuestInfo quest)
    {
        SetNewElements(quest.tasks);
    }

    public void SetNewElements(List<QuestInfo.TaskInfo> tasks)
    {
        debug.print("Setting new elements in UI Quest Helper");

        debug.print("Count of tasks: " + tasks.Count);

        if (currentElements == null)
        {
            currentElements = new List<UITaskHelper>();
        }
        debug.print("Count of elements: " + currentElements.Count);

        // 2 rows and 5 tasks create 3 more; 5 rows and 2 tasks hide rows 2 to 4.
        if (currentElements.Count < tasks.Count)
        {
            var count = tasks.Count - currentElements.Count;

            for (int i = 0; i < count; i++)
            {
                var current = Instantiate(prefabElement, container.transform);
                currentElements.Add(current);
                debug.print("UI element created and added to list");
            }
        }
        else if (currentElements.Count > tasks.Count)
        {
            for (int i = tasks.Count; i < currentElements.Count; i++)
            {
                currentElements[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            // Turns back on rows that an earlier, shorter quest hid.
            currentElements[i].gameObject.SetActive(true);
            currentElements[i].SetCount(tasks[i].Current, tasks[i].Count);
            currentElements[i].image.sprite = tasks[i].target.preview;
            currentElements[i].target = tasks[i].target;
            // += appends, so calling this again for the same tasks without
            // QuestInfo.ResetDependencies adds the handler a second time.
            tasks[i].onCurrentChange += UpdateByTarget;
        }
    }

    public void UpdateByTarget(QuestInfo.TaskInfo info)
    {
        debug.print("Trying update element by info with target " + info.target.name);
        // The row is found by target reference, not by index.
        currentElements.Find(x => x.target == info.target).SetCount(info.Current, info.Count);
    }
}
