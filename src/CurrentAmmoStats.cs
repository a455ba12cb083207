/// <summary>
/// Tracks one ammo slot of a unit: its definition through AmmoStats.Ammo, its remaining count and
/// its display letter. Both CanAttack overloads return false when no rounds remain, then require
/// the target type in PossibleTargets and the attacker's type in ShootFrom. The distance overload
/// also requires MinRange &lt;= distance &lt;= MaxRange, inclusive, so with range 2–3 a distance of
/// 1 fails and 3 passes.
/// </summary>
public class CurrentAmmoStats
{
	public AmmoStats		AmmoStats;
	public int				CurrentAmount;

	public string Letter;

	public CurrentAmmoStats ()
	{
	}

	public bool CanAttack(TargetTypeEnum targetType, int distance,TargetTypeEnum attacker)
	{
		if(CurrentAmount <= 0)
			return false;
		
		bool isListed = false;

		foreach(var target in AmmoStats.Ammo.PossibleTargets)
		{
			if(target.PossibleTarget == targetType)
				isListed = true;
		}

		if(!isListed)
			return false;

		isListed = false;
		
		foreach(var target in AmmoStats.Ammo.ShootFrom)
		{
			if(target.PossibleTarget == attacker)
				isListed = true;
		}
		
		if(!isListed)
			return false;

		if(distance >= AmmoStats.Ammo.MinRange && distance <= AmmoStats.Ammo.MaxRange)
			return true;
		
		return false;
	}

	public bool CanAttack(TargetTypeEnum targetType,TargetTypeEnum attacker)
	{
		if(CurrentAmount <= 0)
			return false;
		
		bool isListed = false;
		
		foreach(var target in AmmoStats.Ammo.PossibleTargets)
		{
			if(target.PossibleTarget == targetType)
				isListed = true;
		}
		
		if(!isListed)
			return false;
		
		foreach(var target in AmmoStats.Ammo.ShootFrom)
		{
			if(target.PossibleTarget == attacker)
				return true;
		}
		
		return false;
	}
}
