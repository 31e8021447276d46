// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the host registers each scene
// as the code that builds it; a load replaces the scene at the end of the frame
// (between frames, at once). Not the engine.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Registers the code that builds a scene (no scene files here).</summary>
        public static void AddScene(string sceneName, Action build) { PlayerLoop.scenes[sceneName] = build; }

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.loadingOperation = null;
            PlayerLoop.Load(sceneName);
        }

        /// <summary>Progress rises by 0.3 a frame up to 0.9, then waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            PlayerLoop.loadingScene = sceneName;
            return PlayerLoop.loadingOperation = new AsyncOperation();
        }
    }
}
