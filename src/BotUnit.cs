/*
 * Pairs one BaseUnit with its bot and with BotUnitAttack and BotUnitMove helpers that score its
 * actions. CalculatePriority refreshes the unit's possible actions, may start a repair instead,
 * and otherwise writes a TotalPriority into each action. Bot.SelectUnit later compares these
 * scores across units and passes the winner to ExecuteCommand.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotUnit
{
    /// <summary>
    /// All posible moves
    /// </summary>
    public List<BotUnitAction> PossibleMoves;

	/// <summary>
	/// Bot unit
	/// </summary>
    public BaseUnit Unit;

    public Bot Bot;

    /// <summary>
    /// Unit attack prediction
    /// </summary>
    private BotUnitAttack attack;

    /// <summary>
    /// Unit move prediction
    /// </summary>
    private BotUnitMove move;

    public BotUnit(BaseUnit unit, Bot bot)
    {
        PossibleMoves = new List<BotUnitAction>();
        Unit = unit;
        Bot = bot;
        attack = new BotUnitAttack(this);
        move = new BotUnitMove(Bot, Unit);
    }
    
	/// <summary>
	/// Execute action
	/// </summary>
	/// <param name="action">Action.</param>
	public void ExecuteCommand(BotUnitAction action)
	{
		switch (action.ActionType)
		{
            case UnitActionCommandEnum.Attack:
			// A plain attack fires from the unit's current waypoint, while MoveAttack fires from
			// the action's waypoint.
			Unit.AttackMove(Unit.Waypoint,action.Target);
			break;
            case UnitActionCommandEnum.Move:
			Unit.Move(action.Waypoint);
			break;
            case UnitActionCommandEnum.MoveAttack:
			Unit.AttackMove(action.Waypoint,action.Target);
			break;
		}
	}

    public static BotUnit Prepare(BaseUnit unit, Bot bot)
    {
        return new BotUnit(unit, bot);
    }

    /// <summary>
    /// Calculate priority
    /// </summary>
    public bool CalculatePriority()
    {
        PossibleMoves = Unit.AllPossibleMoves();

        // A unit whose ActivateTurn is still ahead of the current turn gets its moves listed but
        // none of them scored.
        if (Unit.ActivateTurn > Bot.gm.TurnNumber)
            return false;

        #region Repair

        // A unit with CurrentStats below 3 tries to repair while the bot's repair count is within
        // its cap. EvaluateRefill itself starts the repair and any move, and the moves are cleared
        // so SelectUnit cannot pick this unit again on this pass.
        if (Unit.Stats.CurrentStats < 3 && Bot.currentRepair <= Bot.maximumRepair && move.EvaluateRefill(this))
        {
            PossibleMoves = new List<BotUnitAction>();
		    return true;
        }

        #endregion

        #region Attack

        // Prepare must come before the scoring loop, because MoveCalculation depends on the Path
        // it builds for this unit.
        move.Prepare();
        foreach (BotUnitAction t in PossibleMoves)
        {
            switch (t.ActionType)
            {
                case UnitActionCommandEnum.Move:
                    move.MoveCalculation(t);
                    break;
                case UnitActionCommandEnum.Attack:
                    attack.CalculateAttack(t);
                    break;
                case UnitActionCommandEnum.MoveAttack:
                    attack.CalculateMoveAttack(t);
                    break;
            }
        }

        #endregion

        return false;
    }
}
