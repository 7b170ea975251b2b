// Stand-in scene of the brick game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class BrickScene
    {
        public static void Load()
        {
        }
    }
}
