using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class FollowCameraController : MonoBehaviour
{
	[SerializeField]
	private FollowCameraSettings settings;
	
	private Camera _camera;
	private Transform _target;
	private UnityAction _onSettingsChanged;
	
	public Transform Target
	{
		get
		{
			return _target;
		}
		
		set
		{
			_target = value;
			OnTargetSet();
		}
	}
	
	private void Awake()
	{
		_camera = GetComponent<Camera>();
		// Pressing the settings button in play mode re-applies the offset and rotation to this
		// camera without re-parenting it.
		_onSettingsChanged = ()=>
		{
			UpdateOffset(settings.positionOffset);
		};
		settings.onValueChanged.AddListener(_onSettingsChanged);
	}
	
	private void OnDestroy()
	{
		// The settings asset outlives the camera, so the listener leaves with the camera.
		settings.onValueChanged.RemoveListener(_onSettingsChanged);
	}
	
	public void UpdateOffset(Vector3 offset)
	{
		transform.localPosition = offset;
		// The rotation is the settings rotation in the target's local space.
		transform.localRotation = Quaternion.Euler(settings.followRotation);
	}
	
	private void OnTargetSet()
	{
		// The camera becomes a child of the target, so the offset below is local to the target and
		// the camera follows it.
		transform.parent = Target;
		UpdateOffset(settings.positionOffset);
	}
}
