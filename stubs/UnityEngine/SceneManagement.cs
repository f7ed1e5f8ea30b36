// Stand-in for the Unity engine: scene loading (UnityEngine.SceneManagement), done by PlayerLoop.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { buildIndex = PlayerLoop.activeScene }; }

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadSceneAsync(int sceneBuildIndex) { PlayerLoop.pendingScene = sceneBuildIndex; }

		public static void LoadSceneAsync(string sceneName) { LoadSceneAsync(Array.IndexOf(PlayerLoop.scenes, sceneName)); }

		internal static void Loaded()
		{
			if (sceneLoaded == null)
			{
				return;
			}
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try
				{
					handler(GetActiveScene(), LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					PlayerLoop.Report(e);
				}
			}
		}
	}
}
