/*
 * Asset that exposes the active cross-platform input method. Setting CurrentMethod stores it in a
 * static field and switches CrossPlatformInputManager, so every instance reports the same method.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[CreateAssetMenu(fileName = "InputSettings", menuName = "Game/Controls/InputSettings")]
public class CrossPlatformInputState : SerializedScriptableObject
{
    private static CrossPlatformInputManager.ActiveInputMethod currentMethod;

    [ShowInInspector]
    [ReadOnly]
    public CrossPlatformInputManager.ActiveInputMethod CurrentMethod
    {
        get
        {
            return currentMethod;
        }
        set
        {
            currentMethod = value;
            CrossPlatformInputManager.SwitchActiveInputMethod(value);
        }
    }
	
	/// <summary>
	/// When the asset's Awake runs, builds outside the editor switch to touch input, and the editor
	/// uses hardware input.
	/// </summary>
	private void Awake()
	{
		if(!Application.isEditor)
		{
			CurrentMethod = CrossPlatformInputManager.ActiveInputMethod.Touch;
		}
		else
		{
			CurrentMethod = CrossPlatformInputManager.ActiveInputMethod.Hardware;
		}
	}
}
