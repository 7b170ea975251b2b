// Stand-in scene of the runandgun game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class RunAndGunScene
    {
        public static void Load()
        {
        }
    }
}
