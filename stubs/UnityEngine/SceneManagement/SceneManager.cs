// Stand-in for UnityEngine.SceneManagement.SceneManager: only records which scenes were loaded.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly HashSet<string> loaded = new HashSet<string>();

        public static Scene GetSceneByName(string name)
        {
            return new Scene(loaded.Contains(name) ? name : null);
        }

        /// <summary>
        /// Single mode unloads nothing here, and earlier names stay valid in GetSceneByName; in
        /// Unity, Single closes all other loaded scenes.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            loaded.Add(sceneName);
            Debug.Log("LoadScene " + sceneName + " " + mode);
        }

        internal static void Clear()
        {
            loaded.Clear();
        }
    }
}
