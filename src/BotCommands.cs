using System.Collections.Generic;
/// <summary>
/// Command to BOT
/// </summary>
public class BotCommand
{
    /// <summary>
    /// Type of command
    /// </summary>
    public BotCommandEnum CommandType;
    /// <summary>
    /// Position of waypoint
    /// </summary>
    public int PosX;
    /// <summary>
    /// Position of waypoint
    /// </summary>
    public int PosZ;
    /// <summary>
    /// ID of target
    /// </summary>
    public int ID;
    /// <summary>
    /// Type of targeting
    /// </summary>
    public TargetTypeEnum TargetType;
    /// <summary>
    /// Command can be executed
    /// </summary>
    public bool IsActive = true;
    /// <summary>
    /// Mission is accomplished
    /// </summary>
    public bool Accomplished;
    /// <summary>
    /// Command priority
    /// </summary>
    public int Priority = 20;
}

/// <summary>
/// BotUnitMove uses the first active command whose target type matches the unit, and adds no goal
/// when PosX or PosZ is 0.
/// </summary>
public class BotConfiguration
{
    /// <summary>
    /// Created empty by the constructor, so commands can be added without a null check.
    /// </summary>
    public List<BotCommand> Commands;

    public BotConfiguration()
    {
        Commands = new List<BotCommand>();
    }
}
