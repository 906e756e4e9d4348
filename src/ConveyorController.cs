/*
 * Runs one conveyor. A coroutine started by StartGenerator releases a random prefab item every
 * generatorDelay seconds unless stop mode is on, placing it at startPoint and pushing it toward
 * endPoint. Instances are pooled in _pool and reused when an inactive one with the same Identity
 * exists. _controlledMovables holds the items whose push is refreshed when slow, stop or activate
 * changes the speed. The Component overloads let UnityEvents pass any component and act only when
 * it implements IMovable, while speed and the slow and stop flags come from the settings asset.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

public class ConveyorController : MonoBehaviour
{
    /// <summary>
    /// Identity matches pooled instances to the prefab they came from, and the match compares the
    /// two objects by reference.
    /// </summary>
    public interface IItem: IMovable
    {
        object Identity { get; }
    }
    
    /// <summary>
    /// The contract the conveyor relies on: the item's GameObject, a push toward a point at a
    /// speed, and a way to give up control.
    /// </summary>
    public interface IMovable
    {
        GameObject Mono { get; }
        void MoveToPointWithSpeed(Vector3 point, float speed);
        void DisableControl();
    }

    [SerializeField]
    private OnItemCreeation onItemCreeation;

    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private Transform endPoint;

    [SerializeField]
    private ConveyorSettings settings;

    [SerializeField]
    private Transform objContainer;

    /// <summary>
    /// Each StartGenerator call starts another coroutine and overwrites this handle.
    /// </summary>
    private Coroutine _generator;

    /// <summary>
    /// Items the conveyor currently steers; slow, stop and activate re-aim each of them toward
    /// endPoint.
    /// </summary>
    private List<IMovable> _controlledMovables = new List<IMovable>();
    /// <summary>
    /// Every instance this conveyor created or had inserted, active or not; inactive ones are
    /// reused by GetRandomItem and all are deactivated by ClearObjects.
    /// </summary>
    private List<IMovable> _pool = new List<IMovable>();

    private IEnumerator Generator()
    {
        // The delay is built once when the generator starts, so later changes to generatorDelay do
        // not affect a running generator.
        WaitForSeconds delay = new WaitForSeconds(settings.generatorDelay);
        while (true)
        {
            // In stop mode only the release is skipped and the wait still runs, so releases resume
            // on the first tick after stop mode ends.
            if(!settings.inStopMode)
            ReleaseRandomItem();
            yield return delay;
        }
    }

    private void ReleaseRandomItem()
    {
        // The item is placed and activated before it is pushed, and listeners receive it only once
        // it is moving, whether it is new or reused.
        IMovable item = GetRandomItem();
        InitItem(item);
        MoveItem(item);
        onItemCreeation.Invoke(item);
    }
    
    private IMovable GetRandomItem()
    {
        // Picks a prefab uniformly; the int overload of Random.Range excludes the upper bound, so
        // with 3 prefabs the index is 0, 1 or 2.
        IItem type = settings.generatingPrefabs[Random.Range(0, settings.generatingPrefabs.Count)];
        // Active instances are still on the belt and are skipped, and pooled entries that are not
        // IItem are never chosen.
        IMovable result = _pool.Find(x => x is IItem && ((x as IItem).Identity == type.Identity) && !x.Mono.activeSelf);
        if (result == null)
        {
            // With no match a new instance is created under objContainer and added to the pool for
            // later reuse.
            result = Instantiate(type.Mono, objContainer).GetComponent<IMovable>();
            _pool.Add(result);
        }
        return result;
    }

    private void InitItem(IMovable item)
    {
        item.Mono.transform.position = startPoint.position;
        item.Mono.transform.rotation = startPoint.rotation;
        item.Mono.gameObject.SetActive(true);
    }

    private void MoveItem(IMovable item)
    {
        // Adding to the controlled list lets the slow and stop bonuses re-aim this item. A reused
        // item may still be listed from its last run, and is not listed twice.
        if (!_controlledMovables.Contains(item))
        {
            _controlledMovables.Add(item);
        }
        item.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
    }

    public void StartGenerator()
    {
        _generator = StartCoroutine(Generator());
    }

    /// <summary>
    /// Deactivating and reparenting makes the item reusable by GetRandomItem if it is still pooled;
    /// it is not removed from _controlledMovables.
    /// </summary>
    public void ReturnItem(IMovable item)
    {
        item.Mono.SetActive(false);
        item.Mono.transform.parent = objContainer;
    }

    public void ReturnItem(Component item)
    {
        if (item is IMovable)
        {
            // A disabled Behaviour is left as it is, just as Item's move methods ignore calls
            // while disabled.
            if (item is Behaviour && !(item as Behaviour).enabled)
            {
                return;
            }
            
            ReturnItem(item as IMovable);
        }
    }

    /// <summary>
    /// DisableControl is called even when the item is not in the controlled list.
    /// </summary>
    public void StopControlItem(IMovable item)
    {
        item.DisableControl();
        if (_controlledMovables.Contains(item))
        {
            _controlledMovables.Remove(item);
        }
    }

    public void StopControlItem(Component item)
    {
        if (item is IMovable)
        {
            StopControlItem(item as IMovable);
        }
    }

    /// <summary>
    /// After removal the conveyor neither reuses nor clears this item.
    /// </summary>
    public void RemoveFromPool(IMovable item)
    {
        if(_pool.Contains(item))
        {
            _pool.Remove(item);
        }
    }

    public void RemoveFromPool(Component item)
    {
        if (item is IMovable)
        {
            RemoveFromPool(item as IMovable);
        }
    }

    /// <summary>
    /// Items already steered are ignored; otherwise insertion runs as a coroutine over several
    /// frames.
    /// </summary>
    public void InsertItem(IMovable item)
    {
        if(!_controlledMovables.Contains(item))
        {
            StartCoroutine(Inserter(item));
        }
    }

    public void InsertItem(Component item)
    {
        if (item is IMovable)
        {
            InsertItem(item as IMovable);
        }
    }

    private IEnumerator Inserter(IMovable item)
    {
        WaitForEndOfFrame delay = new WaitForEndOfFrame();
        // An item that came from elsewhere joins this pool, so ClearObjects and reuse cover it.
        if (!_pool.Contains(item))
        {
            _pool.Add(item);    
        }
        //calculating throwind direction ignoring prespectiv (3d - 2d)
        Vector3 lineDirection = (endPoint.position - startPoint.position) / Vector3.Distance(endPoint.position, startPoint.position);
        Vector3 toPoint = item.Mono.transform.position - startPoint.position;
        // Projects the item onto the start-to-end line: with start (0,0,0), end (10,0,0) and the
        // item at (4,3,0), dot is 4 and heightPoint is (4,0,0).
        float dot = Vector3.Dot(toPoint, lineDirection);
        Vector3 heightPoint = startPoint.position + dot * lineDirection;

        // The item is first pushed toward the line at insertionForce, then polled at each end of
        // frame until it is within insertionCheckDistance.
        item.MoveToPointWithSpeed(heightPoint, settings.insertionForce);
        while (Vector3.Distance(item.Mono.transform.position, heightPoint) > settings.insertionCheckDistance)
        {
            yield return delay;
        }
        // Only after reaching the line is the item sent along the belt and listed as controlled,
        // so bonuses that start during its approach do not re-aim it.
        item.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        _controlledMovables.Add(item);
    }

    public void ClearObjects()
    {
        // Deactivates every pooled instance, active or not, and leaves the controlled list as it
        // is.
        foreach (IMovable item in _pool)
        {
            ReturnItem(item);
        }
    }

    [System.Serializable] private class OnItemCreeation : UnityEvent<IMovable>
    { }
    
    public void SlowConveyour(int time)
    {
        StartCoroutine(SlowTime(time));
    }
    
    /// <summary>
    /// Each re-aim reads ConveyorSpeed after the flag changes, so items take the slow speed and
    /// later the normal one; if stop mode is also set they get 0 both times.
    /// </summary>
    private IEnumerator SlowTime(int time)
    {
        WaitForSeconds delay = new WaitForSeconds(time);
        settings.inSlowMode = true;

        foreach (var movable in _controlledMovables)
        {
            movable.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        }

        yield return delay;
        settings.inSlowMode = false;
        
        foreach (var movable in _controlledMovables)
        {
            movable.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        }
    }

    public void StopConveyour(int time)
    {
        StartCoroutine(StopTime(time));
    }

    /// <summary>
    /// Works like SlowTime with the stop flag: while it is set, controlled items are re-aimed with
    /// a force of 0 and the generator releases nothing.
    /// </summary>
    private IEnumerator StopTime(int time)
    {
        WaitForSeconds delay = new WaitForSeconds(time);
        settings.inStopMode = true;

        foreach (var movable in _controlledMovables)
        {
            movable.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        }

        yield return delay;
        settings.inStopMode = false;
        
        foreach (var movable in _controlledMovables)
        {
            movable.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        }
    }

    public void ActivateConveyour()
    {
        // Stop mode is cleared and the controlled items are pushed again at once. Slow mode and any
        // running StopTime coroutines are left alone.
        settings.inStopMode = false;

        foreach (var movable in _controlledMovables)
        {
            movable.MoveToPointWithSpeed(endPoint.position, settings.ConveyorSpeed);
        }
    }
}
