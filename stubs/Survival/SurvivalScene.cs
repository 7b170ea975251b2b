// Stand-in scene of the survival game: builds the objects the pack patches or reads.
namespace Stubs
{
    public static class SurvivalScene
    {
        public static void Load()
        {
        }
    }
}
