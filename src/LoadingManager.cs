/*
 * Starts an async scene load, asks AdsController to show a large banner, and shows the loading
 * screen, whose slider follows the load progress every frame until it finishes. RateUs opens the
 * URL stored in _rateUs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class LoadingManager : MonoBehaviour
{
	[SerializeField]
	private LoadingScreen loadingScreen;

	public string _rateUs;

	public void LoadScene(string scene)
	{
		AsyncOperation loading = SceneManager.LoadSceneAsync(scene);
		AdsController.Instance().TryToShowLargeBanner();
		StartCoroutine(GameLoader(loading));
	}

	public void RateUs()
	{
		Application.OpenURL(_rateUs);
	}

	private System.Collections.IEnumerator GameLoader(AsyncOperation loading)
	{
		loadingScreen.gameObject.SetActive(true);
		while(!loading.isDone)
		{
			loadingScreen.progressBar.value = loading.progress;
			yield return null;
		}
	}
}
