// Stand-in for the survival game's global-namespace types: the player (first-person character, stats, camera,
// animator), the atmosphere, the HUD, enemy health and the player's preferences. Each holds its state in
// fields; the per-frame methods the pack patches are here so the engine step calls them.
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class FirstPersonCharacter : MonoBehaviour
{
    public bool crouch;
    public float gravity = 10f;
    public float jumpHeight = 2f;
    public bool allowFallDamage = true;
    // Set by the console's speedyrun command.
    public bool speedyRun;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

public partial class PlayerStats : MonoBehaviour
{
    public class Infection
    {
        public bool Infected;

        public void Cure() { Infected = false; }
    }

    public class Strength
    {
        public float MaxStrength = 99f;
        public float CurrentStrength = 20f;
    }

    // Health, Stamina and Energy run from 0 to 100; Fullness and Thirst from 0 to 1 (Thirst 1 is parched).
    public float Health = 100f;
    public float Stamina = 100f;
    public float Energy = 100f;
    public float Fullness = 0.5f;
    public float Thirst = 0.5f;
    public Infection BloodInfection = new Infection();
    public Infection FoodPoisoning = new Infection();
    public Strength PhysicalStrength = new Strength();
    // Hits that only play the hit reaction (the console's fakehitplayer).
    public int FakeHits;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

public partial class camFollowHead : MonoBehaviour
{
    /// <summary>The camera takes the player's field-of-view preference each frame.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        GetComponent<Camera>().fieldOfView = PlayerPreferences.Fov;
    }
}

public partial class playerAnimatorControl : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

public partial class TheForestAtmosphere : MonoBehaviour
{
    // Degrees round the day: 0 is noon, 180 midnight.
    public float TimeOfDay = 90f;
    // The weather the console's forcerain set.
    public string Weather = "sunny";

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

public partial class HudGui : MonoBehaviour
{
    // The message the to-do list shows.
    public string TodoListMessage = "";

    public void ShowTodoListMessage(string message)
    {
        TodoListMessage = message;
        System.Console.WriteLine("[survival] HUD: " + message);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

public partial class EnemyHealth : MonoBehaviour
{
    public int Health = 5000;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HitReal(int damage)
    {
        Health -= damage;
    }
}

public partial class PlayerPreferences
{
    public static float Fov = 65f;
    public static bool UseCrouchToggle;
}
