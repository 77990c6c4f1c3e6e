// Stand-in for UnityEngine.SceneManagement: a load happens at the next frame and builds the scene from the Player's scene table.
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

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName);
        }
    }
}
