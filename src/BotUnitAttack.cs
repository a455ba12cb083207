using UnityEngine;

public class BotUnitAttack
{
    private BotUnit unit;

    public BotUnitAttack(BotUnit Unit)
    {
        unit = Unit;
    }

    public void CalculateAttack(BotUnitAction target)
    {
        // Example: normalized priority 0.5 gives 80, not adjacent adds 80 for 160, and ammo damage
        // 12 makes 172. A direct attack scores 30 more than the same move-attack.
        target.TotalPriority = CurrentTargetPriority(target)*100 + 30;
        if (IsNeighbour(unit.Unit.Waypoint,target.Target.Unit))
            target.TotalPriority -= 20;
        else
            target.TotalPriority += 80;

        AddDamageValue(target);
    }

    private void AddDamageValue(BotUnitAction target)
    {
        target.TotalPriority += (target.Ammo).AmmoStats.Damage;
    }

    public void CalculateMoveAttack(BotUnitAction target)
    {
        // An occupied destination gets -100, which SelectUnit never picks.
        if (target.Waypoint.Unit != null)
        {
            target.TotalPriority = -100;
            return;
        }

        target.TotalPriority = CurrentTargetPriority(target)*100;

        if (IsNeighbour(target.Waypoint, target.Target.Unit))
            target.TotalPriority -= 20;
        else
            target.TotalPriority += 80;
        AddDamageValue(target);
    }


    /// <summary>
    /// Every attacked unit must be in this frame's Bot.Targets, or this throws.
    /// </summary>
    float CurrentTargetPriority(BotUnitAction t)
    {
        foreach (BotUnitTarget target in unit.Bot.Targets)
        {
            if (target.Unit == t.Target.Unit)
                return target.AttackPriority;
        }
        throw new System.Exception("Incorrect target!");
    }

    bool IsNeighbour(Waypoint w, BaseUnit unit)
    {
        // Adjacency counts air connections only.
        foreach (WaypointConnection connection in w.AirNeighbours)
        {
            if (connection.Target.Unit == unit)
                return true;
        }
        return false;
    }
}
