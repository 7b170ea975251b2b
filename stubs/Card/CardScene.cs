// Stand-in scene of the card game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class CardScene
    {
        public static void Load()
        {
        }
    }
}
