// Stand-in for the run-and-gun game: its levels and world map, its level and plane players (controller,
// motor, weapons, animation, stats, input), the global speed, the saved filter and the debug invincibility.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public enum PlayerId { PlayerOne = 0, PLAYER_1 = PlayerOne, PlayerTwo = 1, PLAYER_2 = PlayerTwo }

public enum Weapon
{
    level_weapon_peashot, level_weapon_crackshot, level_weapon_spreadshot,
    level_weapon_chaser, level_weapon_lobber, level_weapon_roundabout,
}

/// <summary>The loaded level: its kind and its boss.</summary>
public partial class Level : MonoBehaviour
{
    public enum Kind { Boss, RunAndGun, Mausoleum }

    public static Level Current;

    public Kind kind;
    public bool hasBoss;
    public float bossHealth;
}

/// <summary>The loaded world map.</summary>
public partial class Map : MonoBehaviour
{
    public static Map Current;
}

/// <summary>The camera of a level, a plane level or the map; it stays where the scene puts it.</summary>
public partial class GameCamera : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update() { }
}

/// <summary>What a player presses: the stick and the buttons held.</summary>
public partial class PlayerInput : MonoBehaviour
{
    public enum Axis { Horizontal, Vertical }
    public enum Button { Shoot, Parry, Switch }

    public PlayerId playerId;
    public float horizontal, vertical;
    public bool shoot, parry, swap;

    /// <summary>
    /// No device is read here: both methods only return the public fields above, so a caller sets
    /// the stick and the buttons by hand, and they keep those values until they are set again.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetAxis(Axis axis) { return axis == Axis.Horizontal ? horizontal : vertical; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetButton(Button button) { return button == Button.Shoot ? shoot : button == Button.Parry ? parry : swap; }
}

public partial class AbstractPlayerController : MonoBehaviour
{
    public PlayerId id;
    public PlayerStatsManager stats;
    public PlayerInput input;
}

public partial class PlayerStatsManager : MonoBehaviour
{
    public static bool DebugInvincible;

    public static void DebugToggleInvincible()
    {
        DebugInvincible = !DebugInvincible;
        Console.WriteLine("[runandgun] debug invincibility " + (DebugInvincible ? "on" : "off"));
    }

    public PlayerId id;
    public int Health { get; private set; } = 3;
    public bool dead;

    public void SetHealth(int health) { Health = health; }

    /// <summary>One hit: a health point lost, and death at zero; none while debug invincible.</summary>
    void TakeDamage()
    {
        if (DebugInvincible || dead) return;
        Health = Math.Max(Health - 1, 0);
        if (Health > 0) return;
        dead = true;
        Console.WriteLine("[runandgun] " + id + " died");
    }
}

// ---- Level players ----

public partial class LevelPlayerController : AbstractPlayerController
{
    public LevelPlayerMotor motor;
    public LevelPlayerWeaponManager weaponManager;
    public LevelPlayerAnimationController animationController;

    void Update()
    {
        if (!weaponManager.FreezePosition) motor.Move(input.GetAxis(PlayerInput.Axis.Horizontal));
        if (input.GetButton(PlayerInput.Button.Parry)) motor.Parry();
        if (input.GetButton(PlayerInput.Button.Switch)) weaponManager.NextWeapon();
        if (input.GetButton(PlayerInput.Button.Shoot)) weaponManager.StartShooting(); else weaponManager.EndShooting();
    }
}

public partial class LevelPlayerMotor : MonoBehaviour
{
    public class Properties
    {
        public float jumpPower = -0.755f;
        public float dashSpeed = 1100f;
        public float moveSpeed = 490f;
    }

    Properties properties = new Properties();
    float jumpPower = -0.755f;
    public bool JumpEnabled { get; private set; } = true;
    public int parries;

    public void DisableJump() { JumpEnabled = false; }
    public void EnableJump() { JumpEnabled = true; }

    public void Move(float x) { transform.position.x += x * properties.moveSpeed * Time.deltaTime * CupheadTime.GlobalSpeed; }

    public void Parry() { parries++; }
}

public partial class LevelPlayerWeaponManager : MonoBehaviour
{
    public bool FreezePosition;
    public AbstractLevelWeapon CurrentWeapon = new AbstractLevelWeapon();
    Weapon currentWeapon = Weapon.level_weapon_peashot;

    void SwitchWeapon(Weapon weapon)
    {
        currentWeapon = weapon;
        Console.WriteLine("[runandgun] " + name + " switched to " + weapon);
    }

    /// <summary>The switch button: the next weapon of the list.</summary>
    public void NextWeapon() { SwitchWeapon((Weapon)(((int)currentWeapon + 1) % Enum.GetValues<Weapon>().Length)); }

    public void StartShooting() { CurrentWeapon.beginFiring(AbstractLevelWeapon.Mode.Single); }
    public void EndShooting() { CurrentWeapon.endFiring(AbstractLevelWeapon.Mode.Single); }
}

public partial class AbstractLevelWeapon
{
    public enum Mode { Single }

    public bool firing;

    internal void beginFiring(Mode mode) { firing = true; }
    internal void endFiring(Mode mode) { firing = false; }
}

public partial class LevelPlayerAnimationController : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha = 1f;

    public void SetColor(Color color) { this.color = color; }
    void SetAlpha(float alpha) { this.alpha = alpha; }
}

// ---- Plane players ----

public partial class PlanePlayerController : AbstractPlayerController
{
    public PlanePlayerMotor motor;
    public PlanePlayerWeaponManager weaponManager;
    public PlanePlayerAnimationController animationController;

    void Update()
    {
        motor.Move(input.GetAxis(PlayerInput.Axis.Horizontal), input.GetAxis(PlayerInput.Axis.Vertical));
        if (input.GetButton(PlayerInput.Button.Shoot)) weaponManager.StartShooting(); else weaponManager.EndShooting();
    }
}

public partial class PlanePlayerMotor : MonoBehaviour
{
    public class Properties
    {
        public float speed = 520f;
        public float shrunkSpeed = 720f;
    }

    public Properties properties = new Properties();

    public void Move(float x, float y) { transform.position += new Vector3(x, y, 0f) * (properties.speed * Time.deltaTime * CupheadTime.GlobalSpeed); }
}

public partial class PlanePlayerWeaponManager : MonoBehaviour
{
    public AbstractPlaneWeapon CurrentWeapon = new AbstractPlaneWeapon();

    public void StartShooting() { CurrentWeapon.beginFiring(AbstractPlaneWeapon.Mode.Single); }
    public void EndShooting() { CurrentWeapon.endFiring(AbstractPlaneWeapon.Mode.Single); }
}

public partial class AbstractPlaneWeapon
{
    public enum Mode { Single }

    public bool firing;

    internal void beginFiring(Mode mode) { firing = true; }
    internal void endFiring(Mode mode) { firing = false; }
}

public partial class PlanePlayerAnimationController : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha = 1f;

    public void SetColor(Color color) { this.color = color; }
    void SetAlpha(float alpha) { this.alpha = alpha; }
}

// ---- Global settings ----

public static partial class CupheadTime
{
    public static float GlobalSpeed = 1f;
}

public partial class BlurGamma
{
    public enum Filter { Default, NoFilter }
}

/// <summary>The saved player data; its filter is the screen filter the game draws with.</summary>
public partial class PlayerData
{
    public static PlayerData Data = new PlayerData();

    public BlurGamma.Filter filter = BlurGamma.Filter.Default;
}
