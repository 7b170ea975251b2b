// Stand-in for the brick game (global namespace): the game state and its game mode, the local game and
// gameplay controllers, the controller of the falling brick, the bricks and their modifiers, and the
// tower the bricks land on.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>The ordinary game mode; ToString() gives the type name, as the pack compares it.</summary>
public partial class GameMode { }

public partial class SinglePlayerPuzzleGameMode : GameMode { }

public partial class EndlessPuzzleGameMode : GameMode { }

/// <summary>Holds the name of the state the game is in.</summary>
public partial class StateMachine
{
    public string currentState;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeState(string state)
    {
        currentState = state;
    }
}

/// <summary>Holds the game mode; once the game state is loaded it starts the local game.</summary>
public partial class GameStateController : MonoBehaviour
{
    internal GameMode _gameMode;
    internal LocalGameController _localGameController;
    readonly StateMachine _stateMachine = new StateMachine();

    void Start()
    {
        _stateMachine.ChangeState("Game");
        _OnDelayedStateLoaded();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void _OnDelayedStateLoaded()
    {
        _localGameController._Init();
    }
}

/// <summary>The local player's game: starts its gameplay.</summary>
public partial class LocalGameController : MonoBehaviour
{
    internal LocalGamePlayController _localGamePlayController;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void _Init()
    {
        _localGamePlayController._Init();
    }
}

/// <summary>
/// The local player's gameplay: spawns the bricks (10 above the tower top), lands the falling brick on
/// the tower when it reaches the top, and casts spells.
/// </summary>
public partial class LocalGamePlayController : MonoBehaviour
{
    internal BrickControl _brickControl;
    internal Tower _tower;
    bool _brickSpawning = true;
    public readonly List<string> spellsCast = new List<string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void _Init()
    {
        SpawnBrick(false);
    }

    void Update()
    {
        Brick brick = _brickControl._brick;
        if (brick.transform.position.y > _tower._towerParts.Count) return;
        _tower._towerParts.Add(brick);
        _brickControl._brick = null;
        SpawnBrick(false);
    }

    void SpawnBrick(bool special)
    {
        if (!_brickSpawning) return;
        Brick brick = new GameObject(special ? "Special brick" : "Brick").AddComponent<Brick>();
        brick.special = special;
        brick.transform.position = new Vector3(0f, _tower._towerParts.Count + 10f, 0f);
        _brickControl._brick = brick;
    }

    /// <summary>Removes the falling brick; no brick spawns until spawning is resumed.</summary>
    public void RemoveCurrentBrick()
    {
        Destroy(_brickControl._brick.gameObject);
        _brickControl._brick = null;
        _brickSpawning = false;
    }

    public void ResumeBrickSpawning()
    {
        _brickSpawning = true;
    }

    public void SpawnSpecialBrick()
    {
        SpawnBrick(true);
        System.Console.WriteLine("[brick] special brick spawned");
    }

    void _OnSpellCast(string spell)
    {
        spellsCast.Add(spell);
        System.Console.WriteLine("[brick] spell cast: " + spell);
    }
}

/// <summary>
/// Moves the falling brick: each update down by its speed per second (at least minBrickSpeed, at most
/// maxBrickDropSpeed when that is not negative), sideways and turning on the player's input.
/// </summary>
public partial class BrickControl : MonoBehaviour
{
    public float minBrickSpeed = 2f;
    public float maxBrickDropSpeed = -1f;
    internal float _speed = 3f;
    internal Brick _brick;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        float speed = Mathf.Max(_speed, minBrickSpeed);
        if (maxBrickDropSpeed >= 0f) speed = Mathf.Min(speed, maxBrickDropSpeed);
        _brick.transform.position -= new Vector3(0f, speed * Time.deltaTime, 0f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void MoveHorizontal(float value)
    {
        _brick.transform.position += new Vector3(value, 0f, 0f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Rotate(float value)
    {
        _brick.transform.Rotate(0f, 0f, value);
    }
}

/// <summary>A part of the tower; bricks are one kind, other parts stay when bricks are removed.</summary>
public partial class TowerPart : MonoBehaviour { }

public partial class Brick : TowerPart
{
    internal float _scale = 1f;
    public BrickModifier modifier;
    public bool special;

    void _SetScale(float scale)
    {
        _scale = scale;
    }

    public void ApplyModifier(BrickModifier modifier)
    {
        this.modifier = modifier;
    }
}

public partial class BrickModifier { }

public partial class GrassyBrickModifier : BrickModifier { }

public partial class PetrifyBrickModifier : BrickModifier
{
    public PetrifyBrickModifier(bool first, bool second) { }
}

/// <summary>The landed parts; parts queued for removal go on the tower's next update.</summary>
public partial class Tower : MonoBehaviour
{
    internal readonly List<TowerPart> _towerParts = new List<TowerPart>();
    readonly List<TowerPart> _partsToRemove = new List<TowerPart>();

    public int brickCount => _towerParts.Count(p => p is Brick);

    /// <summary>The pack passes false for the flag; the stand-in has no use for it.</summary>
    public void RemoveTowerPartInNextUpdate(TowerPart part, bool flag)
    {
        _partsToRemove.Add(part);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        foreach (TowerPart part in _partsToRemove)
        {
            _towerParts.Remove(part);
            Destroy(part.gameObject);
        }
        if (_partsToRemove.Count > 0) System.Console.WriteLine("[brick] " + _partsToRemove.Count + " tower part(s) removed");
        _partsToRemove.Clear();
    }
}
