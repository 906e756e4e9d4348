/*
 * Tracks which PickUp objects are within reach and holds at most one at a time. Add and Remove
 * calls update the list and report whether anything is available. GrabRandom takes a random item
 * only when nothing is held, and DropCurrent releases it. Grab and drop are raised both on this
 * controller's events and on the item's own events.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class GrabController : MonoBehaviour
{
    [SerializeField] private OnAvailabilityChange onAvailabilityChange;
    [SerializeField] private OnGrab onGrab;
    [SerializeField] private OnDrop onDrop;
    
    /// <summary>
    /// Null when nothing is held; GrabRandom does nothing while it is set.
    /// </summary>
    private PickUp _current;

    [HideInEditorMode]
    [ReadOnly]
    [ShowInInspector]
    private List<PickUp> _availableItems = new List<PickUp>();

    public void GrabRandom()
    {
        if (_current == null && _availableItems.Count > 0)
        {
            _current = GetRandomItem();
            onGrab.Invoke(_current);
            _current.onGrab.Invoke(_current);
        }
    }

    public void DropCurrent()
    {
        if (_current != null)
        {
            onDrop.Invoke(_current);
            _current.onDrop.Invoke(_current);
            _current = null;
        }
    }

    private PickUp GetRandomItem()
    {
        return _availableItems[Random.Range(0, _availableItems.Count)];
    }

    public void AddAvailableItem(PickUp item)
    {
        // Duplicates are not checked, so an item added twice is listed twice and needs two
        // removals before it is gone.
        _availableItems.Add(item);
        CheckAvailability();
    }

    public void AddAvailableItem(Component item)
    {
        // A non-PickUp component is not added.
        if (item is PickUp)
        {
            AddAvailableItem(item as PickUp);
        }
    }

    public void RemoveAvailableItem(PickUp item)
    {
        _availableItems.Remove(item);
        CheckAvailability();
    }

    public void RemoveAvailableItem(Component item)
    {
        // A non-PickUp component becomes null here, so List.Remove finds nothing, but availability
        // is still reported.
        RemoveAvailableItem(item as PickUp);
    }

    public void CheckAvailability()
    {
        onAvailabilityChange.Invoke(_availableItems.Count > 0);
    }
	
	private void Start()
	{
	}

    void Update()
    {
    }

    [System.Serializable]
    private class OnAvailabilityChange : UnityEvent<bool>
    {
    }

    [System.Serializable]
    private class OnGrab : UnityEvent<PickUp>
    {
    }

    [System.Serializable]
    private class OnDrop : UnityEvent<PickUp>
    {
    }
}
