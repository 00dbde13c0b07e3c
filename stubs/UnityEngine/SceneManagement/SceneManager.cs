// Stand-in of Unity's SceneManager: loads the scenes that the host registered with PlayerLoop.RegisterScene.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { name = PlayerLoop.activeScene };
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return PlayerLoop.LoadSceneAsync(sceneName);
		}

		public static void LoadScene(string sceneName)
		{
			PlayerLoop.LoadSceneAsync(sceneName);
		}
	}
}
