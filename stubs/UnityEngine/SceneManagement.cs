// Stand-in for the Unity engine's UnityEngine.SceneManagement (not Unity's code).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    /// <summary>
    /// LoadScene destroys every object not kept by DontDestroyOnLoad and builds the scene from
    /// &lt;Engine.DataPath&gt;/Scenes/&lt;name&gt;.json at the start of the next Engine.Step
    /// (Engine.LoadScene does it at once).
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
