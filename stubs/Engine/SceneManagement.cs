// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): two brawler effects import the
// namespace and call none of its members.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
