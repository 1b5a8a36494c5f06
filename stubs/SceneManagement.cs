// Stands in for Unity's scene manager: loading a scene makes it the active one, whose name the host reads.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    private static Scene active;

    public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };
    public static Scene GetActiveScene() => active;
}
