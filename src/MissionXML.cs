using System.Collections.Generic;

/// <summary>
/// Mission definition; BuildID is the level that plays it
/// </summary>
public class MissionXML : BasicItem
{
    public int BuildID;
    /// <summary>
    /// Briefing text of the mission screen
    /// </summary>
    public string Info;
    public int Reward;
    public List<VictoryCondition> VictoryConditions;
    public List<DefeatCondition> DefeatConditions;
    public List<ActionEvent> Events;
    /// <summary>
    /// The bots' entries
    /// </summary>
    public List<PlayerMission> Players;

    public MissionXML()
    {
        preffix = "MISSION";
        VictoryConditions = new List<VictoryCondition>();
        DefeatConditions = new List<DefeatCondition>();
        Events = new List<ActionEvent>();
        Players = new List<PlayerMission>();
    }

    /// <summary>
    /// Adds the victory by destroying every enemy unit and the defeat by losing every own unit
    /// </summary>
    public void AddDefaultCondition()
    {
        VictoryCondition victory = new VictoryCondition();
        victory.Default = true;
        VictoryConditions.Add(victory);
        DefeatConditions.Add(new DefeatCondition());
    }

    /// <summary>
    /// GameWin when any victory condition holds, else GameLose when any defeat condition holds, else Turn
    /// </summary>
    public GameStatusEnum Validate(GameManager gm)
    {
        foreach (VictoryCondition vc in VictoryConditions)
        {
            if (vc.IsDone(gm))
                return GameStatusEnum.GameWin;
        }
        foreach (DefeatCondition dc in DefeatConditions)
        {
            if (dc.IsDone(gm))
                return GameStatusEnum.GameLose;
        }
        return GameStatusEnum.Turn;
    }

    /// <summary>
    /// The events of this turn
    /// </summary>
    public List<ActionEvent> EventsByTurn(int turn)
    {
        List<ActionEvent> result = new List<ActionEvent>();
        foreach (ActionEvent item in Events)
        {
            if (item.Turn == turn)
                result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// True when no player of team 1 (isPlayerTeam) or of the other teams has a unit left
    /// </summary>
    public static bool IsTeamDestroyed(GameManager gm, bool isPlayerTeam)
    {
        foreach (BasePlayer p in gm.Players)
        {
            if ((p.TeamID == 1) == isPlayerTeam && p.UnitManager.Units.Count > 0)
                return false;
        }
        return true;
    }
}

/// <summary>
/// Victory condition of a mission
/// </summary>
public class VictoryCondition
{
    /// <summary>
    /// Added by AddDefaultCondition
    /// </summary>
    public bool Default;
    public VictoryTypeEnum Type;

    public bool IsDone(GameManager gm)
    {
        if (Type == VictoryTypeEnum.KillAll)
            return MissionXML.IsTeamDestroyed(gm, false);
        foreach (Waypoint w in gm.map.waypointMap.Waypoints)
        {
            if (w.IsEnemyBase)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Line of the mission screen
    /// </summary>
    public string Description(GameManager gm)
    {
        if (Type == VictoryTypeEnum.KillAll)
            return "- kill all units";
        return "- capture all enemy bases";
    }
}

/// <summary>
/// Defeat condition of a mission
/// </summary>
public class DefeatCondition
{
    public DefeatTypeEnum Type;
    /// <summary>
    /// Last turn of a turn limit
    /// </summary>
    public int Turn;

    public bool IsDone(GameManager gm)
    {
        if (Type == DefeatTypeEnum.LoseAll)
            return MissionXML.IsTeamDestroyed(gm, true);
        return gm.TurnNumber > Turn;
    }

    /// <summary>
    /// Line of the mission screen, after "- " or "OR "
    /// </summary>
    public string Description(GameManager gm)
    {
        if (Type == DefeatTypeEnum.LoseAll)
            return "all your units lost";
        return "more than " + Turn + " turns";
    }
}

/// <summary>
/// Event of a mission's turn
/// </summary>
public class ActionEvent
{
    public int Turn;
    public EventTypeEnum EventType;
    public string Message;
}

/// <summary>
/// A bot's entry of a mission
/// </summary>
public class PlayerMission
{
    public int PlayerID;
    public int TeamID;
    public List<BotCommand> MoveCommands;

    public PlayerMission()
    {
        MoveCommands = new List<BotCommand>();
    }
}
