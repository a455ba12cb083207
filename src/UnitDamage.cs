using UnityEngine;

/// <summary>
/// One exchange of fire, worked out before the battle is shown; UnitManager.AttackProcess applies
/// the losses.
/// </summary>
public class UnitDamage
{
    public bool IsDefenderShooting;
    public int AttackerLoses;
    public int DefenderLoses;

    /// <summary>
    /// The attacker fires the first weapon of the target; the defender fires back with its first
    /// weapon that reaches the attacker at that distance. Both fire at their strength before the
    /// exchange.
    /// </summary>
    public static UnitDamage Calculate(BaseUnit attacker, UnitTarget target, GameManager gm)
    {
        UnitDamage result = new UnitDamage();
        result.DefenderLoses = Fire(attacker, target.AmmoStats[0], target.Unit, gm);
        foreach (CurrentAmmoStats weapon in target.Unit.Stats.AmmoStats)
        {
            if (weapon.CanAttack(attacker.Stats.TargetType, target.Distance, target.Unit.Stats.TargetType))
            {
                result.IsDefenderShooting = true;
                result.AttackerLoses = Fire(target.Unit, weapon, attacker, gm);
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Uses one round and plays its sound. Losses: damage × strength / full strength × (1 + XP/10)
    /// × 30 / armour, rounded, never more than the target's strength; player 1 adds the campaign's
    /// damage and armour bonuses. Example: damage 10 at full strength and XP 1 against armour 30
    /// gives 11.
    /// </summary>
    static int Fire(BaseUnit shooter, CurrentAmmoStats weapon, BaseUnit target, GameManager gm)
    {
        weapon.CurrentAmount--;
        gm.audio.PlayOneShot(gm.SoundByType(weapon.AmmoStats.Ammo.SoundType));
        float damage = weapon.AmmoStats.Damage;
        if (shooter.PlayerID == 1)
            damage += gm.PlayerStats.Campaign.DamageBonus(shooter.Unit.UnitType);
        float armor = target.Unit.Armor;
        if (target.PlayerID == 1)
            armor += gm.PlayerStats.Campaign.ArmorBonus(target.Unit.UnitType);
        float strength = (float)shooter.Stats.CurrentStats / shooter.Unit.FullStats;
        int loses = Mathf.RoundToInt(damage * strength * (1 + shooter.Stats.XPLevel / 10f) * 30 / armor);
        return Mathf.Min(loses, target.Stats.CurrentStats);
    }
}
