// Stand-in for UnityEngine.SceneManagement: a load happens at the next frame and builds the scene from the Player's scene table.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name ?? ""; }
        }

        public bool isLoaded
        {
            get { return !string.IsNullOrEmpty(_name); }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = Engine.RootObjects();
            roots.RemoveAll(go => go._dontDestroyOnLoad);
            return roots.ToArray();
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public static class SceneManager
    {
        internal static Scene _activeScene = new Scene("");

        public static Scene GetActiveScene()
        {
            return _activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestScene(sceneName);
        }
    }
}
