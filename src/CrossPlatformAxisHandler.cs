/*
 * Each frame, reads the named axis from CrossPlatformInputManager, logs it through the debug flow
 * and raises onInput with it. Listeners are called every frame, even when the axis reads 0.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

public class CrossPlatformAxisHandler : MonoBehaviour
{
    [HideReferenceObjectPicker]
    [InlineProperty]
    [SerializeField]
    private DebugFlow debug;
    
    [SerializeField]
    private string axisName;
    [SerializeField]
    private OnInput onInput;
    
    private float _delta;

    private void Update()
    {
        _delta = CrossPlatformInputManager.GetAxis(axisName);
        debug.print("Cross platform delta for axis" + axisName + " :" + _delta);
        onInput.Invoke(_delta);
    }

    [System.Serializable]
    private class OnInput : UnityEvent<float>
    {
    }
}
