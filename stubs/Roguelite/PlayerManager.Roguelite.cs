// Stand-in for the roguelite game's player manager (its part of the global PlayerManager): the player's
// object, its controller and the room the player is in.
using UnityEngine;

public partial class PlayerManager
{
    internal static GameObject roguelitePlayer;
    internal static BaseRoom rogueliteRoom;

    public static bool IsInstantiated => GetPlayerController();

    public static GameObject GetPlayer() { return roguelitePlayer; }

    public static PlayerController GetPlayerController() { return roguelitePlayer ? roguelitePlayer.GetComponent<PlayerController>() : null; }

    public static BaseRoom GetCurrentPlayerRoom() { return rogueliteRoom; }
}
