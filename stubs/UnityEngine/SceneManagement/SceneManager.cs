// Stand-in for the Unity engine: SceneManager; no scene is rendered here, so a load is reported and remembered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The name of the scene last asked for; the host clears it once it has loaded that scene.</summary>
		public static string loadedScene { get; set; }

		public static void LoadScene(string sceneName)
		{
			loadedScene = sceneName;
			Debug.Log("LoadScene " + sceneName);
		}
	}
}
