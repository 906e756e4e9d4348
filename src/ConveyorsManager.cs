/*
 * Collects the ConveyorControllers under conveyorsContainer at Awake and forwards commands to each
 * of them: start, clear, slow, stop and reactivate. It can also return an item through a randomly
 * chosen conveyor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConveyorsManager : MonoBehaviour
{
    [SerializeField]
    private Transform conveyorsContainer;
    private List<ConveyorController> _conveyors = new List<ConveyorController>();

    private void Awake()
    {
        // GetComponentsInChildren without arguments skips inactive objects, and the list is never
        // refreshed after Awake.
        _conveyors.AddRange(conveyorsContainer.GetComponentsInChildren<ConveyorController>());
    }

    public void ReturnItemToRandomConveyor(ConveyorController.IMovable item)
    {
        GetRandomConveyor().ReturnItem(item);
    }

    public void ReturnItemToRandomConveyor(Component item)
    {
        GetRandomConveyor().ReturnItem(item);
    }

    private ConveyorController GetRandomConveyor()
    {
        // The int overload of Random.Range excludes the upper bound, so any conveyor can be
        // picked; with an empty list the indexing throws.
        return _conveyors[Random.Range(0, _conveyors.Count)];
    }

    public void StartAll()
    {
        foreach (var conveyorController in _conveyors)
        {
            conveyorController.StartGenerator();
        }
    }

    public void ClearAll()
    {
        foreach (var conveyour in _conveyors)
        {
            conveyour.ClearObjects();
        }
    }

    /// <summary>
    /// Each conveyor runs its own timer of time seconds.
    /// </summary>
    public void SlowAll(int time)
    {
        foreach (var conveyour in _conveyors)
        {
            conveyour.SlowConveyour(time);
        }
    }

    public void StopAll(int time)
    {
        foreach (var conveyour in _conveyors)
        {
            conveyour.StopConveyour(time);
        }
    }

    public void ActivateAll()
    {
        foreach (var conveyour in _conveyors)
        {
            conveyour.ActivateConveyour();
        }
    }
}
