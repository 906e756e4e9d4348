/*
 * Raises a UnityEvent set up in the inspector once, from Start.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class StartEvent : MonoBehaviour
{
    [SerializeField] public OnStart onStart;

    [Serializable]
    public class OnStart : UnityEvent {}

    private void Start()
    {
        onStart.Invoke();
    }

    private void Update()
    {

    }
}
