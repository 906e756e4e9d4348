/*
 * Raises onGameStart once in Start and exposes Time.timeScale as a property that events can set.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class GameController : MonoBehaviour
{
	[SerializeField]
	private UnityEvent onGameStart;
	
	public float TimeScale
	{
		get
		{
			return Time.timeScale;
		}
		set
		{
			Time.timeScale = value;
		}
	}
	
	private void Start()
	{
		onGameStart.Invoke();
	}

	void Update () {
    }
}
