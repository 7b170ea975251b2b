// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the name of the loaded scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string loaded = "";

        public static Scene GetActiveScene() { return new Scene { name = loaded }; }

        public static void LoadScene(string sceneName) { loaded = sceneName; }
    }
}
