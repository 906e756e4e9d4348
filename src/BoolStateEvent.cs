/*
 * Holds a bool and raises onStateChange with the new value each time State is assigned, even when
 * the value is unchanged.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoolStateEvent : MonoBehaviour
{
    [SerializeField]
    private bool state;
    [SerializeField]
    private OnStateChange onStateChange;

    public bool State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            onStateChange.Invoke(State);
        }
    }

    public void SwitchState()
    {
        State = !State;
    }

    /// <summary>
    /// Stores the inverse of the argument: passing true sets State to false and raises the event
    /// with false.
    /// </summary>
    public void SetStateReverse(bool state)
    {
        State = !state;
    }

    [System.Serializable]
    public class OnStateChange : UnityEvent<bool> {}
    
    private void Start()
	{
	}

    void Update()
    {
    }
}
