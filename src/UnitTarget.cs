using System.Collections.Generic;

/// <summary>
/// An enemy unit that a unit can fire at, with the weapons that reach it and the hex distance.
/// </summary>
public class UnitTarget
{
    public BaseUnit Unit;
    public List<CurrentAmmoStats> AmmoStats;
    public int Distance;
}
