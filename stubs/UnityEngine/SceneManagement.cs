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

		internal static void RaiseActiveSceneChanged(Scene previous, Scene next)
		{
			if (activeSceneChanged != null)
			{
				activeSceneChanged(previous, next);
			}
		}

		internal static void ClearHandlers()
		{
			activeSceneChanged = null;
		}
	}
}
