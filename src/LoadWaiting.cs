using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene's component. Scene changes pass through the loading scene, which then opens
/// the scene asked for; it is also the first scene, so it prepares a new install.
/// </summary>
public class LoadWaiting : MonoBehaviour {

	private static string nextScene;

	public static void LoadScene(string name)
	{
		nextScene = name;
		SceneManager.LoadScene(SceneName.loading);
	}

	void Start()
	{
		ConfigManager.EnvSetup();
		string name = string.IsNullOrEmpty(nextScene) ? SceneName.home : nextScene;
		nextScene = null;
		SceneManager.LoadScene(name);
	}
}
