/*
 * Stores the camera offset and rotation; in play mode a button raises onValueChanged so listening
 * cameras reapply values edited in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "FollowCameraSettings", menuName = "Game/Camera/FollowCameraSettings")]
public class FollowCameraSettings : SerializedScriptableObject
{
	[SerializeField]
	public Vector3 positionOffset;
	[SerializeField]
	public Vector3 followRotation;

	[HideInInspector]
	public UnityEvent onValueChanged;
	
	[HideInEditorMode]
	[Button("UpdateValues")]
	private void OnValueChanged()
	{
		onValueChanged.Invoke();	
	}
}
