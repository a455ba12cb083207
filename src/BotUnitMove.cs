/*
 * Chooses where one bot unit should head and scores its plain Move actions by how far along the
 * path to that destination they lie. Prepare runs in a fixed order: it gathers candidate
 * destinations from the mission's move commands and from catchable enemies, keeps the one with the
 * highest priority, and pathfinds to it. EvaluateRefill separately looks for a waypoint, current
 * or reachable, where the unit can refill, and starts the repair there.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotUnitMove
{
    /// <summary>
    /// All possible moves
    /// </summary>
	private List<BotUnitMoveTarget> MoveTargets;
    /// <summary>
    /// Current bot
    /// </summary>
	private Bot Bot;
    /// <summary>
    /// Current unit
    /// </summary>
    private BaseUnit Unit;
    /// <summary>
    /// Target
    /// </summary>
	private BotUnitMoveTarget CurrentTarget;
    /// <summary>
    /// Path to the target
    /// </summary>
	public List<Waypoint> Path;

	public BotUnitMove(Bot bot, BaseUnit unit)
	{
		Bot = bot;
        Unit = unit;
	}

    /// <summary>
    /// Prepare all
    /// </summary>
    public void Prepare()
    {
        PrepareMoveTargets();
        FindMoveTarget();
        PreparePath();
    }

    /// <summary>
    /// Calculate priority for move mode
    /// </summary>
    /// <param name="action"></param>
    public void MoveCalculation(BotUnitAction action)
    {
        int score = 0;
        // Without a path, the action keeps whatever TotalPriority it already had.
        if (Path == null || Path.Count == 0)
            return;
        foreach (Waypoint w in Path)
        {
            // Each waypoint passed adds 5, and the first empty match gets that sum plus 20. An
            // action at the third waypoint scores 15 + 20 = 35, so moves farther toward the target
            // score higher.
            score += 5;
            if (w == action.Waypoint && w.Unit == null)
            {
                action.TotalPriority = score + 20;
                break;
            }
        }
    }

    /// <summary>
    /// Predict refill
    /// </summary>
    public bool EvaluateRefill(BotUnit botUnit)
    {
        #region Check terminal on current position

        //Current tile
        Unit.DetermineUnitRefill();
        // Refilling on the current tile starts the repair without moving. Bot.DoAction then sets
        // this unit as currentUnit when CalculatePriority returns true.
        if (Unit.CanRefill)
        {
            //Can repair
            Unit.Stats.StartRepair();
            Bot.currentRepair++;
            return true;
        }

        #endregion

        Waypoint original = Unit.Waypoint;
        #region Check all moves for repair

        foreach (BotUnitAction action in botUnit.PossibleMoves)
        {
            if (action.ActionType != UnitActionCommandEnum.Move)
                continue;

            if (action.Waypoint.Unit != null)
                continue;

            // The unit's waypoint is changed only for a moment so that DetermineUnitRefill is
            // tested at the candidate tile.
            Unit.Waypoint = action.Waypoint;

            Unit.DetermineUnitRefill();
            if (Unit.CanRefill)
            {
                //Can go for repair and go back
                Bot.currentUnit = botUnit;
                Bot.Status = BotStatusTurn.ActiveUnit;
                Unit.Stats.StartRepair();

                //Return
                Unit.Waypoint = original;
                // The real waypoint is restored before Move, so the move starts from where the
                // unit actually stands.
                Unit.Move(action.Waypoint);

                Bot.currentRepair++;
                return true;
            }
        }

        #endregion

        // When no refill tile is found, the temporary waypoint changes are undone before returning
        // false.
        Unit.Waypoint = original;

        return false;
    }
    /// <summary>
    /// Prepare all move target
    /// </summary>
    private void PrepareMoveTargets()
    {
        MoveTargets = new List<BotUnitMoveTarget>();

        #region Bot move commands

        BotMoveCommand();

        #endregion

        #region Units

        foreach (BotUnitTarget target in Bot.Targets)
        {
			// An enemy becomes a destination only if this unit can attack it and is at least as
			// fast, so targets the unit could not catch are skipped.
			if (Unit.Stats.CanAttackTarget(target.Unit,Unit.Stats.TargetType) && Unit.Unit.MovementSpeed >= target.Unit.Unit.MovementSpeed)
            {
                BotUnitMoveTarget moveTarget = new BotUnitMoveTarget();
                moveTarget.Priority = target.AttackPriority;
                moveTarget.Waypoint = target.Unit.Waypoint;
                MoveTargets.Add(moveTarget);
            }
        }

        #endregion
    }

    /// <summary>
    /// Create path to targeted object
    /// </summary>
    private void PreparePath()
    {
        // A priority of 0 means no destination beat the empty starting target, so pathfinding is
        // skipped.
        if (CurrentTarget.Priority == 0)
            return;

		Path = Bot.gm.map.pathFinder.FindPath(Unit.Waypoint, CurrentTarget.Waypoint, Unit.Stats.TargetType, Bot.TeamID, false,false);
    }
    
    /// <summary>
    /// Select right target
    /// </summary>
    private void FindMoveTarget()
    {
        CurrentTarget = new BotUnitMoveTarget();
        foreach (BotUnitMoveTarget m in MoveTargets)
        {
            if (Unit.IsIgnoreMoveCommand)
            {
                List<Waypoint> waypoints = Bot.gm.map.pathFinder.FindPath(Unit.Waypoint, m.Waypoint, Unit.Stats.TargetType, Bot.TeamID, false, false);
                // For units with IsIgnoreMoveCommand, destinations whose path is longer than 5
                // waypoints are zeroed out, which keeps them close to where they are.
                if (waypoints.Count > 5)
                {
                    m.Priority = 0;
                    continue;
                }
            }

            // The strict comparison keeps the first of equal priorities and rejects any
            // destination whose priority is 0 or less.
            if (m.Priority > CurrentTarget.Priority)
                CurrentTarget = m;
        }
    }

    /// <summary>
    /// Search for move command into player instructions
    /// </summary>
    private void BotMoveCommand()
    {
        int x = 0;
        int z = 0;
        if (Bot.IsDebug)
            Bot.df.Log("Move commands " + Bot.Mission.MoveCommands.Count);
        // Only the first active command whose target type suits this unit is used.
        foreach (BotCommand command in Bot.Mission.MoveCommands)
        {
            if (!command.IsActive)
                continue;
            if (!Unit.IsSimilarTargetType(command.TargetType))
                continue;
            else
            {
                x = command.PosX;
                z = command.PosZ;
                break;
            }
        }
        // A coordinate of 0 on either axis is treated as meaning no command.
        if (x == 0 || z == 0 )
            return;

        BotUnitMoveTarget moveTarget = new BotUnitMoveTarget();
        moveTarget.Waypoint = Bot.gm.map.waypointMap.Waypoint(x, z);
        // A fixed priority of 5 outranks any enemy destination, since enemy priorities are
        // normalised to at most 1, so an active mission command takes precedence.
        moveTarget.Priority = 5;
        MoveTargets.Add(moveTarget);
    }
}

/// <summary>
/// Target for unit - for moving
/// </summary>
public class BotUnitMoveTarget
{
    /// <summary>
    /// Waypoint where unit goes
    /// </summary>
    public Waypoint Waypoint;
    /// <summary>
    /// Action priority
    /// </summary>
    public float Priority;
}
