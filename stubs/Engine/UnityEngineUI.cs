// Stand-in for Unity's UI module (UnityEngine.UI): the layout rebuilder the brawler's message feed calls.
namespace UnityEngine.UI
{
    /// <summary>The stand-in draws nothing, so there is no layout to rebuild.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
