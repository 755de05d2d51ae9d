// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): scenes are builders registered with Host.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the current frame: destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
