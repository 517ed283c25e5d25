// Plain stand-in for Unity's scene manager; Host holds the scenes.
namespace UnityEngine.SceneManagement;

public record struct Scene(string name, int buildIndex);

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Host.Scenes.Length;

    public static Scene GetActiveScene() => Host.sActive;

    // Takes effect at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) { Host.sLoad = sceneBuildIndex; }
}
