/*
 * Ties a scene object to a TargetInfo so QuestController can credit tasks that match it.
 */
using UnityEngine;

public class TaskTarget : MonoBehaviour
{
    [SerializeField] public TargetInfo info;
}
