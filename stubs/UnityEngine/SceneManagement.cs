// Stand-in for Unity's engine: scene loading. Scenes are not written, so every scene is empty:
// LoadScene destroys every object not kept by DontDestroyOnLoad and makes the named scene active.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string sceneName)
        {
            name = sceneName;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeSceneName);
        }
    }
}
