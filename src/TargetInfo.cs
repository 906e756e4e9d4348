/*
 * Asset naming a task target with a localized name and a preview sprite, which the quest helper UI
 * shows for tasks aimed at it.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
[CreateAssetMenu(fileName = "TargetInfo", menuName = "Game/Task/TargetInfo")]

public class TargetInfo : SerializedScriptableObject
{
    [OdinSerialize]
    private LocalizedString targetName;
    [SerializeField]
    public UnityEngine.Sprite preview;
}
