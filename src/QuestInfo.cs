/*
 * Quest asset holding tasks, each needing a count of hits on a TargetInfo, plus a localized
 * description, a time limit in seconds and a reward. Progress lives in TaskInfo.Current, which
 * notifies a per-task delegate on each accepted change. ResetCounts zeroes progress and
 * ResetDependencies drops those subscribers. IncrementByTarget advances every unfinished task
 * aimed at a given target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[CreateAssetMenu(fileName = "QuestInfo", menuName = "Game/Task/QuestInfo")]
public class QuestInfo : SerializedScriptableObject
{
    [SerializeField, HideReferenceObjectPicker, InlineProperty]
    private DebugFlow debug;

    [Serializable]
    public class TaskInfo
    {
        [SerializeField] public TargetInfo target;
        [SerializeField] private int count = 1;

        public int Count { get => count; private set => count = value; }
        
        public int Current 
        {
            get => current;
            set
            {
                // Values above count are ignored without notifying; with count 3, setting 4 leaves
                // 3. Values at or below count, negatives included, are taken.
                if (value <= count)
                {
                    current = value;
                    onCurrentChange?.Invoke(this);
                }
            }
        }

        [HideInInspector]
        public System.Action<TaskInfo> onCurrentChange;

        [HideInEditorMode]
        private int current;
        
    }

    /// <summary>
    /// Serialized by Odin rather than Unity, which lets it hold these custom types.
    /// </summary>
    [NonSerialized, OdinSerialize]
    public List<TaskInfo> tasks;
    [NonSerialized, OdinSerialize]
    public LocalizedString description;
    [SerializeField]
    public float time = 60;
    [SerializeField]
    public int reward = 50;

    private void Awake()
    {
        // Clears listeners and progress whenever the asset is loaded.
        ResetDependencies();
        ResetCounts();
    }

    public void ResetCounts()
    {
        foreach (var item in tasks)
        {
            debug.print($"Quest with name {name} reset task with target {item.target.name}");
            item.Current = 0;
        }
    }

    public void ResetDependencies()
    {
        foreach (var item in tasks)
        {
            item.onCurrentChange = null;
        }
    }

    public void IncrementByTarget(TargetInfo target)
    {
        // Targets are compared by reference. Each matching unfinished task rises by one through
        // the setter, so two tasks on the same target both advance and both notify.
        tasks.FindAll(x => x.target == target && x.Current < x.Count).ForEach(x => ++x.Current);
    }
}
