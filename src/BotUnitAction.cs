using UnityEngine;

/// <summary>
/// One candidate action of a bot unit. SelectUnit compares only TotalPriority and does not read
/// Priority.
/// </summary>
public class BotUnitAction
{
    /// <summary>
    /// Type of action
    /// </summary>
    public UnitActionCommandEnum ActionType;

    /// <summary>
    /// Waypoint, where should be action executed
    /// </summary>
    public Waypoint Waypoint;

    /// <summary>
    /// Target of an action
    /// </summary>
    public UnitTarget Target;

    /// <summary>
    /// Selected ammo for action
    /// </summary>
    public CurrentAmmoStats Ammo;

    /// <summary>
    /// Is action refilling
    /// </summary>
    public bool IsPossibleRepair;

    /// <summary>
    /// This is calculated value of action to do
    /// </summary>
    public float TotalPriority;

    /// <summary>
    /// This is prepared value of action (for movement)
    /// </summary>
    public float Priority;

    /// <summary>
    /// Returns only attack
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static BotUnitAction OnlyAttackTarget(UnitTarget target)
    {
        // Uses the first ammo entry, so the target needs at least one entry in AmmoStats.
        return new BotUnitAction
        {
            Target = target,
            Ammo = target.AmmoStats[0],
            ActionType = UnitActionCommandEnum.Attack
        };
    }

    public static BotUnitAction OnlyMove(Waypoint waypoint)
    {
        BotUnitAction a = new BotUnitAction();
        a.Waypoint = waypoint;
        a.ActionType = UnitActionCommandEnum.Move;

        return a;
    }

    /// <summary>
    /// Same ammo rule as OnlyAttackTarget. Waypoint is where the unit moves before attacking.
    /// </summary>
    public static BotUnitAction AttackMove(Waypoint waypoint, UnitTarget target)
    {
        return new BotUnitAction
        {
            Waypoint = waypoint,
            Target = target,
            Ammo = target.AmmoStats[0],
            ActionType = UnitActionCommandEnum.MoveAttack
        };
    }
}
