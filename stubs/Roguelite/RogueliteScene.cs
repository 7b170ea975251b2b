// Stand-in scene of the roguelite game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class RogueliteScene
    {
        public static void Load()
        {
        }
    }
}
