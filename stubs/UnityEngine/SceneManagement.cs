// Stand-in for UnityEngine.SceneManagement: LoadScene takes effect at the end of the frame, when
// the host's builder for that name runs.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestLoad(sceneName);
		}

		internal static void RaiseActiveSceneChanged()
		{
			if (activeSceneChanged != null)
			{
				activeSceneChanged(new Scene(), new Scene());
			}
		}

		internal static void ClearHandlers()
		{
			activeSceneChanged = null;
		}
	}
}
