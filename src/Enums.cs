/// <summary>
/// Kind of a unit, also what a weapon can hit and fire from
/// </summary>
public enum TargetTypeEnum
{
    Land,
    Navy,
    Air,
    Submarine
}

/// <summary>
/// How a unit moves
/// </summary>
public enum MovementTypeEnum
{
    Land,
    Sea,
    Air
}

/// <summary>
/// Side of a hex tile
/// </summary>
public enum NeighbourTypeEnum
{
    West,
    East,
    NorthWest,
    EastNorth,
    SouthWest,
    EastSouth
}

public enum WaypointType
{
    NONE,
    Land,
    Air,
    Navy
}

/// <summary>
/// Kind of a map tile; MapCreator sets Normal, WaypointMap reads Land, one value
/// </summary>
public enum TileTypeEnum
{
    NONE,
    Normal,
    Sea,
    Shore,
    Land = Normal
}

/// <summary>
/// Over is the wrap sentinel
/// </summary>
public enum DifficultyEnum
{
    Easy,
    Normal,
    Hard,
    Over
}

/// <summary>
/// Over is the wrap sentinel
/// </summary>
public enum SoundVolumeEnum
{
    Off,
    Low,
    Medium,
    High,
    Over
}

/// <summary>
/// Member names are the names of the clips in Resources/Sounds
/// </summary>
public enum SoundTypeEnum
{
    Missile1,
    Missile2,
    Missile3,
    SoftGun,
    TankGun
}

public enum UnitStatusEnum
{
    Ready,
    Moving,
    Attacking
}

/// <summary>
/// A new bot starts in Calculating
/// </summary>
public enum BotStatusTurn
{
    Calculating,
    ActiveUnit,
    EndTurn
}

public enum BotCommandEnum
{
    Move
}

public enum UnitActionCommandEnum
{
    Move,
    Attack,
    MoveAttack
}

public enum EventTypeEnum
{
    InfoMessage
}

/// <summary>
/// Kind of a mission's victory condition
/// </summary>
public enum VictoryTypeEnum
{
    KillAll,
    CaptureBases
}

/// <summary>
/// Kind of a mission's defeat condition
/// </summary>
public enum DefeatTypeEnum
{
    LoseAll,
    TurnLimit
}

public enum MenuStatusEnum
{
    None,
    Menu,
    LoadGame,
    SaveGame,
    Options,
    RemovingAds,
    Credits
}

public enum MissionSelectStatusEnum
{
    Mission,
    Army,
    Upgrades,
    Menu
}

public enum IntroStatus
{
    WaitBeforeClear,
    FadeToClear,
    DisplayText,
    ClearToFade,
    END
}
