using UnityEngine;

namespace Assets.Scripts.Shared
{
    /// <summary>
    /// The game's scene loading over the engine's, remembering the scene each load started from.
    /// </summary>
    public static class SceneManager
    {
        private static string previousScene = string.Empty;

        public static string ActiveSceneName
        {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
        }

        /// <summary>The menu was loaded from the game scene.</summary>
        public static bool IsReturnFromGameScene
        {
            get { return previousScene == "game"; }
        }

        /// <summary>The menu was loaded again while it was the active scene.</summary>
        public static bool MenuSceneRestarted
        {
            get { return previousScene == URLManager.MENU_SCENE; }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            previousScene = ActiveSceneName;
            return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        }
    }
}
