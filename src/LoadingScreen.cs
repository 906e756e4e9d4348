/*
 * Holds the slider that LoadingManager fills with the scene loading progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
	[SerializeField]
	public Slider progressBar;
}
