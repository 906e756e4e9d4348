/*
 * Watches a trigger collider for objects that carry a component of searchType's runtime type,
 * reporting them through onFind and later through onLostObj. Objects arrive through OnTriggerEnter
 * or RecieveFromOtherSource. Each FixedUpdate reports as lost any tracked collider whose bounds no
 * longer intersect this collider. With ignoreDisabled, a found Behaviour that is disabled is held
 * back, then reported in a later FixedUpdate once it is enabled and still overlapping.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public class ObjSearcher : MonoBehaviour
{
    [System.Serializable]
    private class OnFindObj : UnityEvent<Component> {}

    [System.Serializable]
    private class OnLostObj : UnityEvent<Component> {}
    
    /// <summary>
    /// Pairs a held-back component with the collider used to test whether it is still in range.
    /// </summary>
    private class DisabledComponent
    {
        public Collider collider;
        public Component component;

        public DisabledComponent(Collider col, Component com)
        {
            collider = col;
            component = com;
        }
    }
    
    /// <summary>
    /// Colliders counted as inside; entries are not deduplicated, so an object found twice is
    /// listed twice.
    /// </summary>
    private List<Collider> _founded = new List<Collider>();
    private List<DisabledComponent> disabled = new List<DisabledComponent>();

    [HideReferenceObjectPicker]
    [InlineProperty]
    [SerializeField]
    private DebugFlow debug;
    
    /// <summary>
    /// Only its runtime type is used, as the type to look for on entering objects.
    /// </summary>
    [SerializeField]
    private Component searchType;
    [SerializeField]
    private bool ignoreDisabled;
    [SerializeField]
    [PropertyTooltip("Or get from object automatically")]
    private bool useSpecificCollider;
    [ShowIf("useSpecificCollider")]
    [SerializeField]
    private Collider _collider;
    
    [SerializeField]
    private OnFindObj onFind;
    [SerializeField]
    private OnLostObj onLostObj;

    private void Awake()
    {
        // Without a chosen collider, or with none assigned, the collider on this object is used.
        if (!useSpecificCollider || _collider == null)
        {
            _collider = GetComponent<Collider>();   
        }
    }

    private void FixedUpdate()
    {
        // Iterates a copy because LostItem removes from _founded inside the loop; destroyed
        // colliders compare equal to null and are skipped.
        foreach (Collider col in _founded.ToList())
        {
            if(col == null) continue;
            // The test uses axis-aligned bounds, so rotated or non-box colliders can count as
            // overlapping a little beyond their shapes.
            if (!col.bounds.Intersects(_collider.bounds))
            {
                LostItem(col);
            }
        }

        if (ignoreDisabled)
        {
            // Pending disabled components are dropped when they leave or are destroyed, and reported
            // once their behaviour becomes enabled while still overlapping.
            foreach (DisabledComponent pair in disabled.ToList())
            {
                if (pair.collider == null || !pair.collider.bounds.Intersects(_collider.bounds))
                {
                    disabled.Remove(pair);
                    continue;
                }
                
                if ((pair.component as Behaviour).enabled)
                {
                    if (pair.collider.bounds.Intersects(_collider.bounds))
                    {
                        onFind.Invoke(pair.component);
                        debug.print("Found disabled " + pair.component.name);
                        disabled.Remove(pair);
                    }
                }      
            }    
        }
    }

    public void RecieveFromOtherSource(Component item)
    {
        // Looks on the whole GameObject, so any component of the object can be passed in.
        Component result = item.GetComponent(searchType.GetType());
        if (result != null)
        {
            // The collider is tracked so the FixedUpdate bounds check can report the object lost
            // later; an object without one adds null, which that check skips.
            Collider col = item.GetComponent<Collider>();
            _founded.Add(col);
                
            if (ignoreDisabled && result is Behaviour && !(result as Behaviour).enabled)
            {
                disabled.Add(new DisabledComponent(item.GetComponent<Collider>(), result));
                return;
            }
            
            onFind.Invoke(result);
        }
    }

    private void LostItem(Collider col)
    {
        _founded.Remove(col);
        // Fires even for a held-back component that never got onFind; its pending entry is dropped
        // in the next FixedUpdate.
        onLostObj.Invoke(col.GetComponent(searchType.GetType()));
    }

    private void OnTriggerEnter(Collider other)
    {
        Component result = other.GetComponent(searchType.GetType());
        
        if (result != null)
        {
            _founded.Add(other);
            
            if (ignoreDisabled && result is Behaviour && !(result as Behaviour).enabled)
            {
                debug.print("Added disabled: " + result.name );
                disabled.Add(new DisabledComponent(other, result));
                return;
            }
            
            onFind.Invoke(result);
            debug.print("Find implementation: " + result.name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only tracked colliders are reported, so objects without the searched component never
        // cause a lost event.
        if (_founded.Contains(other))
        {
            LostItem(other);
        }
    }
}
