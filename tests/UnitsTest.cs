/*
 * Battle tests on the first mission, each reached through Play.ToBattle, with units located by the
 * tile they stand on. The tests drive selection markers, moving, attacking and refilling through
 * player commands. They then call reach, path finding, target finding and damage calculation
 * directly, comparing the results with fixed expected values. Helpers reduce tile lists to sorted
 * short names, and target lists to "tile:distance:ammo" strings, so that a whole result fits in
 * one equality check.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UnitsTest
{
    static Waypoint Tile(string name)
    {
        return GameObject.Find("Waypoint-" + name).GetComponent<Waypoint>();
    }

    /// <summary>
    /// Counts every object in the scene with exactly this name; the tests use it to count marker
    /// clones.
    /// </summary>
    static int Count(string name)
    {
        return System.Array.FindAll((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), g => g.name == name).Length;
    }

    static string Names(List<Waypoint> tiles)
    {
        List<string> names = new List<string>();
        foreach (Waypoint w in tiles)
            names.Add(w.name.Replace("Waypoint-", ""));
        names.Sort();
        return string.Join(" ", names);
    }

    /// <summary>
    /// Keeps only the Move actions, so the result is the set of tiles the unit can walk to.
    /// </summary>
    static List<Waypoint> Reach(BaseUnit unit)
    {
        List<Waypoint> tiles = new List<Waypoint>();
        foreach (BotUnitAction a in unit.AllPossibleMoves())
            if (a.ActionType == UnitActionCommandEnum.Move)
                tiles.Add(a.Waypoint);
        return tiles;
    }

    /// <summary>
    /// Looks for targets as if the unit stood on the given tile. For example, "X8-Z3:2:1" means a
    /// target on X8-Z3, two tiles away, with one usable ammo entry.
    /// </summary>
    static string Targets(BaseUnit unit, string from)
    {
        unit.FindPossibleTargets(Tile(from), false);
        string s = "";
        foreach (UnitTarget t in unit.PossibleTargets)
            s += t.Unit.Waypoint.name.Replace("Waypoint-", "") + ":" + t.Distance + ":" + t.AmmoStats.Count + " ";
        return s.Trim();
    }

    /// Selection, move and target markers, each once however often the unit is selected; gone after a right click.
    [Fact]
    public void SelectShowsMarkersOnce()
    {
        Play.ToBattle();
        Play.Do("map Waypoint-X7-Z1");
        // The move markers are counted after the first selection, and the second selection must
        // neither add to that count nor duplicate the selection or targeting markers.
        int moves = Count("HexMarker(Clone)");
        Play.Do("map Waypoint-X7-Z1");
        Assert.Equal(1, Count("Selection(Clone)"));
        Assert.Equal(1, Count("Targeting(Clone)"));
        Assert.Equal(3, moves);
        Assert.Equal(moves, Count("HexMarker(Clone)"));
        Play.Do("right");
        Assert.Equal(0, Count("Selection(Clone)") + Count("Targeting(Clone)") + Count("HexMarker(Clone)"));
    }

    /// The tank walks to the clicked tile, held only on arrival; taking the last enemy base there wins the game.
    [Fact]
    public void MoveWalksAndHoldsTheNewTile()
    {
        Play.ToBattle();
        BaseUnit tank = Play.UnitOn("X2-Z3");
        // The enemy base is moved onto the tank's destination, so arriving there captures the last
        // enemy base.
        Tile("X7-Z5").IsEnemyBase = false;
        Tile("X3-Z4").IsEnemyBase = true;
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X3-Z4");
        Assert.Equal(UnitStatusEnum.Moving, tank.Status);
        // While the tank is still Moving, the old tile keeps holding it. The new tile takes it
        // only after the walk.
        Assert.Same(tank, Play.UnitOn("X2-Z3"));
        Play.Do("wait 3");
        Assert.Null(Play.UnitOn("X2-Z3"));
        Assert.Same(tank, Play.UnitOn("X3-Z4"));
        Assert.Equal(Tile("X3-Z4").transform.position, tank.transform.position);
        Assert.True(tank.Stats.IsMoved);
        Assert.Equal(UnitStatusEnum.Ready, tank.Status);
        Assert.True(Tile("X3-Z4").IsPlayerBase);
        Assert.Equal(GameStatusEnum.GameWin, Play.Game.Status);
    }

    /// The destroyer hits the submarine 2 tiles off (6 × 1.1 × 30 / 120 → 2, no torpedo reply); the fighter moves to kill a weak tank.
    [Fact]
    public void AttackCostsStrengthAndAmmoAndKills()
    {
        Play.ToBattle();
        BaseUnit ship = Play.UnitOn("X7-Z1");
        BaseUnit sub = Play.UnitOn("X8-Z3");
        Play.Do("map Waypoint-X7-Z1", "map Waypoint-X8-Z3", "wait 3");
        Assert.Equal(8, sub.Stats.CurrentStats);
        Assert.Equal(10, ship.Stats.CurrentStats);
        Assert.Equal(3, ship.Stats.AmmoStats[0].CurrentAmount);
        Assert.True(ship.Stats.IsAttacked);
        Assert.Equal(GameStatusEnum.Turn, Play.Game.Status);
        BaseUnit tank = Play.UnitOn("X6-Z5");
        // The tank is left with strength 1, so a single hit from the fighter destroys it.
        tank.Stats.CurrentStats = 1;
        BaseUnit fighter = Play.UnitOn("X3-Z2");
        fighter.FindPossibleTargets(Tile("X6-Z4"), false);
        // AttackMove first moves the fighter to X6-Z4 and then attacks from there.
        fighter.AttackMove(Tile("X6-Z4"), fighter.PossibleTargets.Find(t => t.Unit == tank));
        Play.Do("wait 5");
        Assert.Same(fighter, Play.UnitOn("X6-Z4"));
        Assert.True(tank == null);
        Assert.Null(Tile("X6-Z5").Unit);
        // The other side is left with two units, and the game carries on.
        Assert.Equal(2, Play.Game.Players[1].UnitManager.Units.Count);
        Assert.Equal(GameStatusEnum.Turn, Play.Game.Status);
    }

    /// A weak tank on its own base may refill at the next turn; the repair completes at the turn after.
    [Fact]
    public void RefillOnOwnBaseCompletesNextTurn()
    {
        Play.ToBattle();
        BaseUnit tank = Play.UnitOn("X2-Z3");
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X2-Z2", "wait 3");
        // With strength 5 and XP level 2, the tank is short of strength, so a refill is possible
        // at the start of the next turn.
        tank.Stats.CurrentStats = 5;
        tank.Stats.XPLevel = 2;
        Play.Click("End turn");
        Play.Do("wait 60");
        Play.Click("Start turn");
        Assert.True(tank.CanRefill);
        Play.Do("map Waypoint-X2-Z2");
        Play.Click("Refill");
        Assert.True(tank.Stats.IsRepair);
        Assert.False(tank.CanRefill);
        Play.Click("End turn");
        Play.Do("wait 60");
        Play.Click("Start turn");
        // The repair restores strength to 10 and costs one XP level, from 2 down to 1.
        Assert.Equal(10, tank.Stats.CurrentStats);
        Assert.Equal(1, tank.Stats.XPLevel);
        Assert.False(tank.Stats.IsRepair);
    }

    /// Refill only on the unit's own side's base and only when short of strength or ammo.
    [Fact]
    public void RefillNeedsOwnBaseAndALack()
    {
        Play.ToBattle();
        BaseUnit art = Play.UnitOn("X1-Z2");
        BaseUnit enemy = Play.UnitOn("X6-Z5");
        // The artillery is put on X2-Z2 with full stats, so there is nothing to refill. Cutting
        // its ammo to 1 makes a refill possible.
        art.Waypoint = Tile("X2-Z2");
        art.DetermineUnitRefill();
        Assert.False(art.CanRefill);
        art.Stats.AmmoStats[0].CurrentAmount = 1;
        art.DetermineUnitRefill();
        Assert.True(art.CanRefill);
        // X7-Z5 is the other side's base, so the same artillery can't refill there, while the
        // weakened enemy can.
        art.Waypoint = Tile("X7-Z5");
        art.DetermineUnitRefill();
        Assert.False(art.CanRefill);
        enemy.Stats.CurrentStats = 9;
        enemy.Waypoint = Tile("X7-Z5");
        enemy.DetermineUnitRefill();
        Assert.True(enemy.CanRefill);
    }

    /// Each kind moves over its own links, never through another team's unit, ending on free tiles.
    [Fact]
    public void ReachFollowsTheKindsLinks()
    {
        Play.ToBattle();
        // The ship reaches only these three sea tiles.
        Assert.Equal("X7-Z2 X8-Z1 X8-Z2", Names(Reach(Play.UnitOn("X7-Z1"))));
        List<Waypoint> land = Reach(Play.UnitOn("X7-Z4"));
        Assert.Contains(Tile("X6-Z3"), land);
        // X6-Z5 holds the other side's tank, so the land unit can't end there.
        Assert.DoesNotContain(Tile("X6-Z5"), land);
        Assert.True(land.TrueForAll(w => w.TileType == TileTypeEnum.Land));
        List<Waypoint> air = Reach(Play.UnitOn("X3-Z2"));
        Assert.Contains(Tile("X7-Z2"), air);
        Assert.Contains(Tile("X6-Z2"), air);
        Assert.True(air.TrueForAll(w => w.Unit == null));
    }

    /// A* goes around another team's tile, may end on a held goal, and finds nothing when there is no way.
    [Fact]
    public void FindPathAvoidsOtherTeams()
    {
        Play.ToBattle();
        PathFinder finder = Play.Game.map.pathFinder;
        // With 1 as the fourth argument the path bends around X7-Z4, which holds the other side's
        // unit. With 2 it goes straight through X7-Z4.
        Assert.Equal("X6-Z4 X7-Z5 X8-Z5", Names(finder.FindPath(Tile("X7-Z3"), Tile("X8-Z5"), TargetTypeEnum.Land, 1, false, false)));
        Assert.Equal("X7-Z4 X8-Z5", Names(finder.FindPath(Tile("X7-Z3"), Tile("X8-Z5"), TargetTypeEnum.Land, 2, false, false)));
        // The goal X6-Z5 is occupied, yet the path may still end on it.
        Assert.Equal("X6-Z5", Names(finder.FindPath(Tile("X5-Z5"), Tile("X6-Z5"), TargetTypeEnum.Land, 1, false, false)));
        Assert.Empty(finder.FindPath(Tile("X7-Z1"), Tile("X8-Z4"), TargetTypeEnum.Navy, 1, false, false));
        Assert.Empty(finder.FindPath(Tile("X6-Z2"), Tile("X7-Z2"), TargetTypeEnum.Land, 1, false, false));
        Assert.Equal(3, finder.FindPath(Tile("X7-Z1"), Tile("X8-Z4"), TargetTypeEnum.Navy, 1, true, true).Count);
    }

    /// Targets by weapon range and kind, only where the team sees, none after attacking.
    [Fact]
    public void TargetsByRangeAndKind()
    {
        Play.ToBattle();
        BaseUnit ship = Play.UnitOn("X7-Z1");
        BaseUnit art = Play.UnitOn("X1-Z2");
        Assert.Equal("X8-Z3:2:1", Targets(ship, "X7-Z1"));
        // From X8-Z2 the ship is one tile from the submarine and two from the unit on X7-Z4.
        Assert.Equal("X8-Z3:1:1 X7-Z4:2:1", Targets(ship, "X8-Z2"));
        Assert.Equal("X7-Z4:2:1", Targets(art, "X5-Z4"));
        Assert.Equal("", Targets(art, "X6-Z4"));
        // Once no one in the player's team is recorded as seeing X8-Z3, the submarine there is no
        // longer a target.
        Tile("X8-Z3").PlayerSeeMe.Clear();
        Assert.Equal("", Targets(ship, "X7-Z1"));
        ship.Stats.IsAttacked = true;
        Assert.Equal("", Targets(ship, "X8-Z2"));
    }

    /// Losses both ways by the formula, return fire only when a loaded weapon reaches, capped by strength, and player 1's campaign bonuses.
    [Fact]
    public void DamageBothWays()
    {
        Play.ToBattle();
        GameManager g = Play.Game;
        BaseUnit tank = Play.UnitOn("X2-Z3");
        BaseUnit enemy = Play.UnitOn("X6-Z5");
        enemy.Stats.XPLevel = 5;
        // CanAttackLand picks the tank's ammo that can hit a land target at distance 1.
        UnitTarget near = new UnitTarget { Unit = enemy, AmmoStats = tank.Stats.CanAttackLand(1, TargetTypeEnum.Land), Distance = 1 };
        UnitDamage d = UnitDamage.Calculate(tank, near, g);
        Assert.Equal(new[] { 1, 2 }, new[] { d.DefenderLoses, d.AttackerLoses });
        // Calculate only works out the losses. Both units still hold 5 ammo afterwards.
        Assert.Equal(new[] { 5, 5 }, new[] { tank.Stats.AmmoStats[0].CurrentAmount, enemy.Stats.AmmoStats[0].CurrentAmount });
        BaseUnit art = Play.UnitOn("X1-Z2");
        d = UnitDamage.Calculate(art, new UnitTarget { Unit = enemy, AmmoStats = art.Stats.AmmoStats, Distance = 2 }, g);
        // At distance 2 the enemy has no weapon that reaches, so it does not fire back.
        Assert.Equal(new[] { 1, 0 }, new[] { d.DefenderLoses, d.AttackerLoses });
        Assert.False(d.IsDefenderShooting);
        foreach (CampaignUpgrade u in Play.Stats.Campaign.Upgrades)
            u.Rank = 3;
        d = UnitDamage.Calculate(tank, near, g);
        Assert.Equal(new[] { 2, 1 }, new[] { d.DefenderLoses, d.AttackerLoses });
        // A defender with strength 1 loses only 1, and the attacker then loses nothing.
        enemy.Stats.CurrentStats = 1;
        d = UnitDamage.Calculate(tank, near, g);
        Assert.Equal(new[] { 1, 0 }, new[] { d.DefenderLoses, d.AttackerLoses });
        // With its only ammo at 0, the defender cannot fire back.
        enemy.Stats.AmmoStats[0].CurrentAmount = 0;
        Assert.False(UnitDamage.Calculate(tank, near, g).IsDefenderShooting);
    }
}
