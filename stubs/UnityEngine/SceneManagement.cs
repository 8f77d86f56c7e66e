// Stand-in for the engine's scene manager: scenes are built by the builders that the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Called during a frame, the load takes place at the end of that frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
