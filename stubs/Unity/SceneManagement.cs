// Stand-in for Unity's SceneManager: the load takes effect at the end of the frame, as Unity's does.
namespace UnityEngine.SceneManagement;

public static class SceneManager {
    public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
}
