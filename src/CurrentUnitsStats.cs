/*
 * Keeps a unit's per-turn state: move, attack, retreat and repair flags, current stats, XP level
 * and a list of ammo slots built from the unit definition. Init must run before any ammo query,
 * since those iterate AmmoStats. Repair takes two phases: StartRepair locks the unit for the turn,
 * and the next StartTurn restores full stats and ammo and drops one XP level. Range and target
 * queries skip slots with no rounds left.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class CurrentUnitsStats
{
	public bool 							IsMoved;
	public bool								IsAttacked;
	public bool 							IsRetreated;
	public bool								IsRepair;
	public bool								IsPreviousMove;
	public bool								IsCoreUnit;

	public int 								CurrentStats;
	public int								XPLevel;

	public List<CurrentAmmoStats>			AmmoStats;

	public TargetTypeEnum					TargetType;

	public int								ID;

	public bool								IsIgnoreMoveCommand;

	/// <summary>
	/// Excluded from XML serialization, so it is not written or restored with the rest of this
	/// state.
	/// </summary>
	[XmlIgnore]
	public BasePlayer						player;	

	/// <summary>
	/// Starts XP at 1 and builds ammo slots at full count; IsIgnoreMoveCommand comes from the scene
	/// unit, TargetType from the definition.
	/// </summary>
	public void Init(UnitXML unit,BaseUnit baseUnit)
	{
		XPLevel = 1;
		InitAmmo(unit);
		IsIgnoreMoveCommand = baseUnit.IsIgnoreMoveCommand;
		TargetType = unit.TargetType;
	}

	/// <summary>
	/// True as soon as any slot has a positive count; an empty list gives false.
	/// </summary>
	public bool IsAmmo
	{
		get
		{
			foreach(var a in AmmoStats)
			{
				if(a.CurrentAmount > 0)
					return true;
			}

			return false;
		}

	}

	/// <summary>
	/// Replaces the whole slot list, discarding earlier counts; each entry's Ammo is looked up by
	/// AmmoID and written back onto the definition entry before the slot references it.
	/// </summary>
	void InitAmmo(UnitXML unit)
	{
		AmmoStats = new List<CurrentAmmoStats>();
		int i = 0;
		foreach(var a in unit.Ammo)
		{
			CurrentAmmoStats current = new CurrentAmmoStats();

			current.CurrentAmount = a.MaximumAmount;

			a.Ammo = GameManager.Data.AmmoByID(a.AmmoID);

			current.AmmoStats = a;

			// Letters follow list order, A to D; a fifth or later slot keeps a null Letter.
			switch(i)
			{
			case 0:current.Letter = "A";break;
			case 1:current.Letter = "B";break;
			case 2:current.Letter = "C";break;
			case 3:current.Letter = "D";break;
			}

			AmmoStats.Add(current);

			i++;
		}
	}

	/// <summary>
	/// Marks the unit as moved and attacked so it cannot act this turn, saving the prior move flag
	/// for StopRepair.
	/// </summary>
	public void StartRepair()
	{
		IsRepair = true;
		IsAttacked = true;
		IsPreviousMove = IsMoved;
		IsMoved = true;
	}

	/// <summary>
	/// Cancels a repair within the turn; IsAttacked is cleared outright rather than restored.
	/// </summary>
	public void StopRepair()
	{
		IsRepair = false;
		IsMoved = IsPreviousMove;
		IsAttacked = false;
	}

	public void StartTurn(UnitXML unit)
	{
		IsAttacked = false;
		IsMoved = false;
		IsRetreated = false;
		IsPreviousMove = false;

		// A repair begun last turn completes here; XP drops one but not below 1, so level 3
		// becomes 2 and level 1 stays 1.
		if(IsRepair)
		{
			CurrentStats = unit.FullStats;
			InitAmmo(unit);
			IsRepair = false;

			if(XPLevel > 1)
				XPLevel--;
		}
	}

	public int MaximumWeaponRange
	{
		get
		{
			int result = 0;
			foreach(var a in AmmoStats)
			{
				if(a.CurrentAmount == 0)
					continue;
				if(a.AmmoStats.Ammo.MaxRange > result)
					result = a.AmmoStats.Ammo.MaxRange;
			}

			return result;
		}
	}

	/// <summary>
	/// 100 is returned when no slot has rounds; slots with MinRange 2 and 1 give 1.
	/// </summary>
	public int MinimumWeaponRange
	{
		get
		{
			int result = 100;
			foreach(var a in AmmoStats)
			{
				if(a.CurrentAmount == 0)
					continue;
				if(a.AmmoStats.Ammo.MinRange < result)
					result = a.AmmoStats.Ammo.MinRange;
			}
			
			return result;
		}
	}
	
	/// <summary>
	/// The CanAttackNavy, Air, Submarine and Land wrappers call this with a fixed target type.
	/// </summary>
	List<CurrentAmmoStats> CanAttackTarget(int distance,TargetTypeEnum targetType,TargetTypeEnum attacker)
	{
		List<CurrentAmmoStats>  result = new List<CurrentAmmoStats>();
		
		foreach(var a in AmmoStats)
		{
			if(a.CanAttack(targetType,distance,attacker))
				result.Add(a);
		}
		
		return result;
	}
	
	/// <summary>
	/// Ignores distance: true if any loaded slot accepts both the target's type and the attacker's
	/// type.
	/// </summary>
	public bool CanAttackTarget(BaseUnit target,TargetTypeEnum attacker)
	{		
		foreach(var a in AmmoStats)
		{
			if(a.CanAttack(target.Stats.TargetType,attacker))
				return true;
		}
		
		return false;
	}
	
	public List<CurrentAmmoStats> CanAttackNavy(int distance,TargetTypeEnum attacker)
	{
		return CanAttackTarget(distance,TargetTypeEnum.Navy,attacker);
	}
	
	public List<CurrentAmmoStats> CanAttackAir(int distance,TargetTypeEnum attacker)
	{
		return CanAttackTarget(distance,TargetTypeEnum.Air,attacker);
	}
	
	public List<CurrentAmmoStats> CanAttackSubmarine(int distance,TargetTypeEnum attacker)
	{
		return CanAttackTarget(distance,TargetTypeEnum.Submarine,attacker);
	}
	
	public List<CurrentAmmoStats> CanAttackLand(int distance,TargetTypeEnum attacker)
	{
		return CanAttackTarget(distance,TargetTypeEnum.Land,attacker);
	}

	/// <summary>
	/// Keeps the first slot with the strictly greatest Damage; when none exceeds 0, a new empty
	/// CurrentAmmoStats comes back, not null.
	/// </summary>
	public CurrentAmmoStats HighestDamage(bool zeroAmmo)
	{
		int result = 0;

		CurrentAmmoStats final = new CurrentAmmoStats();

		foreach(var a in AmmoStats)
		{
			if(!zeroAmmo)
			{
				if(a.CurrentAmount ==0)
					continue;
			}
			if(a.AmmoStats.Damage > result)
			{
				result = a.AmmoStats.Damage;
				final = a;
			}
		}

		return final;
	}
}
