// Stand-in scene of the brawler game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class BrawlerScene
    {
        public static void Load()
        {
        }
    }
}
