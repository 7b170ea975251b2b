// Stand-in for the run-and-gun game's player registry (PlayerManager, its run-and-gun part): the players of
// the loaded level by their id.
using System.Collections.Generic;

public partial class PlayerManager
{
    internal static readonly Dictionary<PlayerId, AbstractPlayerController> levelPlayers = new Dictionary<PlayerId, AbstractPlayerController>();

    /// <summary>The player with that id in the loaded level, or null when none is there.</summary>
    public static AbstractPlayerController GetPlayer(PlayerId id)
    {
        return levelPlayers.TryGetValue(id, out AbstractPlayerController player) ? player : null;
    }

    public static T GetPlayer<T>(PlayerId id) where T : AbstractPlayerController
    {
        return GetPlayer(id) as T;
    }
}
