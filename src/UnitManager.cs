/*
 * Keeps one player's units and the battle now in progress. It tracks which unit is selected and
 * allows only one at a time. An attack starts with HumanPlayerAttack or Attack, which store the
 * attacker and target and call the GameManager's PrepareBattle. That calls CalculateBattle to get
 * unitDamage, and the GameManager's Update later calls AttackProcess to apply it. Dead units go
 * through RemoveUnit, which resets a human core unit's campaign XP and plays the unit's die
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManager
{
    public List<BaseUnit> Units;
    public int PlayerID;
    public BaseUnit SelectedUnit;    
    public bool IsAmmoDecision;
    public UnitTarget unitTarget;
    public BaseUnit attacker;
    public UnitDamage unitDamage;
    public bool IsFinishedBattle;

    public UnitManager(int playerID)
    {
        PlayerID = playerID;
        Units = new List<BaseUnit>();
    }

    public void SelectUnit(BaseUnit unit)
    {
        // Units of another player are ignored; selecting the current unit again does not deselect
        // it first.
        if (unit.player.PlayerID != PlayerID)
            return;
        if (SelectedUnit != null && unit != SelectedUnit)
        {
            SelectedUnit.DeselectUnit();
        }
        SelectedUnit = unit;
        SelectedUnit.SelectUnit();
    }

    public void ClearUnits()
    {
        // A new list replaces the old one, so any list an earlier caller holds keeps the old
        // units.
        Units = new List<BaseUnit>();
        SelectedUnit = null;
    }

    public void DeselectUnit()
    {
        if (SelectedUnit != null)
        {
            SelectedUnit.DeselectUnit();
            SelectedUnit = null;
        }
    }

    public void HumanPlayerAttack(BaseUnit target)
    {
        bool canAttack = false;
        // unitTarget is reset to an empty target even when the click is not a valid target. If
        // several entries match, the last one wins.
        unitTarget = new UnitTarget();
        foreach (UnitTarget ut in SelectedUnit.PossibleTargets)
        {
            if (ut.Unit == target)
            {
                unitTarget = ut;
                canAttack = true;
            }
        }
        if (!canAttack)
            return;
        attacker = SelectedUnit;

        attacker.player.gm.PrepareBattle();
    }

    public void Attack(BaseUnit Attacker, UnitTarget Target)
    {
        unitTarget = Target;
        attacker = Attacker;
        IsFinishedBattle = false;
        attacker.player.gm.PrepareBattle();
    }

    public void CalculateBattle(GameManager gameManager)
    {
        unitDamage = UnitDamage.Calculate(attacker, unitTarget, gameManager);
        attacker.LookAtPosition(unitTarget.Unit.transform.position);

        // The defender turns toward the attacker only at distance 1; ranged targets keep their
        // facing.
        if (unitTarget.Distance == 1)
            unitTarget.Unit.LookAtPosition(attacker.transform.position);
    }

    public void AttackProcess(GameManager gameManager)
    {
        // Losses are subtracted from CurrentStats. For example, 10 with AttackerLoses 4 leaves 6,
        // and the unit dies once it reaches 0 or below.
        attacker.Stats.CurrentStats -= unitDamage.AttackerLoses;
        attacker.Stats.IsAttacked = true;
        // A land unit cannot move after attacking; other movement types keep their move.
        if (attacker.Unit.MovementType == MovementTypeEnum.Land)
            attacker.Stats.IsMoved = true;

        unitTarget.Unit.Stats.CurrentStats -= unitDamage.DefenderLoses;
        unitTarget.Unit.DetargetMe();

        attacker.FinishAttack();

        if (unitTarget.Unit.Stats.CurrentStats <= 0)
        {
            unitTarget.Unit.player.UnitManager.RemoveUnit(unitTarget.Unit);
            // The dying unit's TargetType picks the explosion sound.
            if (unitTarget.Unit.Stats.TargetType == TargetTypeEnum.Submarine)
            {
                // For the target, the clip is only assigned to the camera here; the attacker's
                // death below plays its clip at once through PlayOneShot.
                gameManager.gameCamera.clip = gameManager.ExplosionSubmarine;
            }
            else
            {
                gameManager.gameCamera.clip = gameManager.Explosion;
            }

            // Human units' targets are recomputed only when the dead unit is not player 1's, and
            // RefreshPlayersTargets does so only on a human player's turn.
            if (unitTarget.Unit.player.PlayerID != 1)
            {
                RefreshPlayersTargets(gameManager);
            }
        }

        if (attacker.Stats.CurrentStats <= 0)
        {
            // The dying attacker is set to Ready before it is removed.
            attacker.Status = UnitStatusEnum.Ready;
            RemoveUnit(attacker);

            if (attacker.Stats.TargetType == TargetTypeEnum.Submarine)
            {
                gameManager.audio.PlayOneShot(gameManager.ExplosionSubmarine);
            }
            else
            {
                gameManager.audio.PlayOneShot(gameManager.Explosion);
            }

            if (attacker.player.PlayerID != 1)
            {
                RefreshPlayersTargets(gameManager);
            }
        }

        // Set at the end, so code polling IsFinishedBattle sees it only after both removals are
        // done.
        IsFinishedBattle = true;
    }

    private void RefreshPlayersTargets(GameManager gm)
    {
        if (gm.CurrentPlayer is Player)
        {
            // Players[0] is taken to be the human side; each unit recomputes its targets from its
            // current Waypoint.
            foreach (BaseUnit human in gm.Players[0].UnitManager.Units)
            {
                human.FindPossibleTargets(human.Waypoint, false);
            }
        }
    }

    /// <summary>
    /// Makes unit ID for this player at the position through a UnitPlacer, as the level's own units
    /// are made, and adds it to Units; its player, map and Init are left to the caller.
    /// </summary>
    public void SpawnUnit(int ID, Vector3 position)
    {
        GameObject placer = (GameObject)Object.Instantiate(Resources.Load("Terrain/UnitPlacer"), position, Quaternion.identity);
        UnitPlacer unitPlacer = placer.GetComponent<UnitPlacer>();
        unitPlacer.PlayerID = PlayerID;
        unitPlacer.UnitID = ID;
        unitPlacer.PlaceUnit();
        Transform group = GameObject.Find("PlayerMission" + PlayerID).transform;
        // Relies on PlaceUnit having made the new unit the last child of the PlayerMission group
        // for this player.
        Units.Add(group.GetChild(group.childCount - 1).GetComponent<BaseUnit>());
    }

    public void StartTurn()
    {
        foreach (BaseUnit item in Units)
        {
            item.StartTurn();
        }
        // The selection is cleared after every unit has started its turn.
        SelectedUnit = null;
    }

    public void RemoveUnit(BaseUnit unit)
    {
        if (unit.IsCoreUnit)
        {
            if (unit.PlayerID == 1) //human player and core unit
            {
                // When player 1 loses a core unit, the matching campaign entry's XP level goes
                // back to 1.
                foreach (CoreUnit cu in unit.player.gm.PlayerStats.Campaign.CoreUnits)
                {
                    if (cu.ID == unit.UnitID)
                    {
                        cu.XPLevel = 1;
                        break;
                    }
                }
            }
        }
        // The unit is deselected before removal so SelectedUnit never points at a removed unit.
        if (unit == SelectedUnit)
        {
            unit.DeselectUnit();
            SelectedUnit = null;
        }

        Units.Remove(unit);
        unit.DieEffect();
    }
}
