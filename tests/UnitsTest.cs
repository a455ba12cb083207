using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class UnitsTest
{
    readonly ITestOutputHelper o;
    public UnitsTest(ITestOutputHelper o) { this.o = o; }

    string N(Waypoint w) { return w.name.Replace("Waypoint-", ""); }
    string L(IEnumerable<WaypointConnection> c) { string s = ""; foreach (var x in c) s += N(x.Target) + " "; return s; }

    [Fact]
    public void Probe()
    {
        Play.ToBattle();
        GameManager g = Play.Game;
        o.WriteLine("status " + g.Status + " players " + g.Players.Count);
        foreach (Waypoint w in g.map.waypointMap.Waypoints)
            o.WriteLine(N(w) + " odd=" + w.IsOdd + " type=" + w.TileType + " pos=" + w.transform.position + " unit=" + (w.Unit == null ? "-" : w.Unit.Unit.Name + w.PlayerID()) + " seen=" + string.Join(",", w.PlayerSeeMe) + " | all " + L(w.Neighbours) + "| land " + L(w.LandNeighbours) + "| sea " + L(w.SeaNeighbours));
        foreach (BasePlayer p in g.Players) foreach (BaseUnit u in p.UnitManager.Units) o.WriteLine(p.PlayerID + " " + u.Unit.Name + " " + N(u.Waypoint) + " xp " + u.Stats.XPLevel + " " + u.GetType().Name);
        o.WriteLine("upgrades " + Play.Stats.Campaign.Upgrades.Count);
        foreach (var up in Play.Stats.Campaign.Upgrades) o.WriteLine(up.ID + " " + up.Rank + " " + (up.Upgrade == null));
        Play.Do("map Waypoint-X2-Z3");
        BaseUnit t = Play.UnitOn("X2-Z3");
        o.WriteLine("selected " + (g.Players[0].UnitManager.SelectedUnit == t) + " targets " + t.PossibleTargets.Count);
        foreach (GameObject go in (GameObject[])Object.FindObjectsOfType(typeof(GameObject))) if (go.name.Contains("Clone")) o.WriteLine(go.name + " " + go.transform.position);
    }
}
static class Ext { public static string PlayerID(this Waypoint w) { return w.Unit.PlayerID.ToString(); } }
