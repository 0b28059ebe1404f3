// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host rebuilds the scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Asks the host to rebuild the scene (EngineHost.OnLoadScene); inside a frame, at its end.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
