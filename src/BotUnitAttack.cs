/*
 * Scores attack and move-and-attack actions for one bot unit. The score starts from the target's
 * normalised AttackPriority from Bot.Targets, adds or subtracts according to whether the firing
 * waypoint touches the target, and then adds the ammo damage. Targets must already be built by
 * Bot.FindTargets.
 */
using UnityEngine;

public class BotUnitAttack
{
    private BotUnit botUnit;

    public BotUnitAttack(BotUnit Unit)
    {
        botUnit = Unit;
    }

    public void CalculateAttack(BotUnitAction action)
    {
        // For target priority 0.5 and damage 20: 50 + 30 = 80, then +80 when not adjacent gives
        // 160, plus 20 gives 180. When adjacent it is 80 − 20 + 20 = 80, so firing from a distance
        // wins.
        action.TotalPriority = CurrentTargetPriority(action)*100 + 30;
        if (IsNeighbour(botUnit.Unit.Waypoint,action.Target.Unit))
            action.TotalPriority -= 20;
        else
            action.TotalPriority += 80;

        AddDamageValue(action);
    }

    private void AddDamageValue(BotUnitAction action)
    {
        action.TotalPriority += action.Ammo.AmmoStats.Damage;
    }

    public void CalculateMoveAttack(BotUnitAction action)
    {
        if (action.Waypoint.Unit != null)
        {
            // Moving onto an occupied waypoint scores −100, so SelectUnit, which needs a score
            // above zero, never picks it.
            action.TotalPriority = -100;
            return;
        }

        action.TotalPriority = CurrentTargetPriority(action)*100;

        if (IsNeighbour(action.Waypoint, action.Target.Unit))
            action.TotalPriority -= 20;
        else
            action.TotalPriority += 80;
        AddDamageValue(action);
    }


    float CurrentTargetPriority(BotUnitAction action)
    {
        foreach (BotUnitTarget target in botUnit.Bot.Targets)
        {
            if (target.Unit == action.Target.Unit)
                return target.AttackPriority;
        }
        // Every action target is expected to appear in Bot.Targets; an unmatched one raises an
        // exception.
        throw new System.Exception("Incorrect target!");
    }

    bool IsNeighbour(Waypoint w, BaseUnit unit)
    {
        // Adjacency is tested only over the waypoint's AirNeighbours connections, by checking
        // whether a neighbour holds the given unit.
        foreach (WaypointConnection connection in w.AirNeighbours)
        {
            if (connection.Target.Unit == unit)
                return true;
        }
        return false;
    }
}
