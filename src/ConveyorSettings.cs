/*
 * Conveyor tuning asset holding the speeds, insertion and generator values, the prefabs the
 * generators pick from, and the runtime slow and stop flags, which every controller using this
 * asset reads and writes.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "ConveyorSettings", menuName = "Game/Conveyor/ConveyorSettings")]
public class ConveyorSettings : SerializedScriptableObject
{
    [SerializeField]
    private float conveyorSpeed = 1;

    [SerializeField]
    private float conveyourSlowSpeed = 0.5f;
    
    public float ConveyorSpeed
    {
        get
        {
            // Stop wins over slow: both flags set gives 0, only slow gives conveyourSlowSpeed (0.5
            // by default), and neither gives conveyorSpeed.
            if (!inSlowMode && !inStopMode)
                return conveyorSpeed;
            return inStopMode ? 0 : conveyourSlowSpeed;
        }
        private set { conveyorSpeed = value; }
    }

    [SerializeField]
    [Tooltip("How fast player can throw item in a flow")]
    public float insertionForce = 10;
    [SerializeField]
    [Tooltip("How close to the center of flow auto insert works")]
    public float insertionCheckDistance = 0.1f;
    
    [SerializeField]
    public float generatorDelay = 3;
    
    //commom parameters for all conveyours
    [SerializeField]
    public List<ConveyorController.IItem> generatingPrefabs;
    [SerializeField, Title("Reference creation", null, TitleAlignments.Left, true, true)]
    private List<GameObject> prefabs;

    /// <summary>
    /// These flags are plain public fields on the shared asset, so a change made by one conveyor is
    /// seen by all that reference it.
    /// </summary>
    [HideInInspector]
    public bool inSlowMode;
    
    [HideInInspector]
    public bool inStopMode;

}
