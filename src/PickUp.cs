/*
 * Carries the grab and drop events that GrabController raises on the item itself, each passing
 * this PickUp to its listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class PickUp : MonoBehaviour
{
    [SerializeField] public OnGrab onGrab;
    [SerializeField] public OnDrop onDrop;

    [System.Serializable]
    public class OnGrab : UnityEvent<PickUp>
    {
    }

    [System.Serializable]
    public class OnDrop : UnityEvent<PickUp>
    {
    }
    
    private void Start()
    {
    }

    void Update()
    {
    }
}
