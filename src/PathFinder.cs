using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* search over the map's waypoints, kept in the search fields that each Waypoint holds for it.
/// </summary>
public class PathFinder
{
    public List<Waypoint> allWayPoints;

    /// <summary>
    /// Centre-to-centre distance of neighbouring tiles (MapCreator), so the straight-line estimate
    /// never exceeds the steps left.
    /// </summary>
    const float TileDistance = 5.254148f;

    /// <summary>
    /// Tiles from the first step to the goal, empty when there is no way (or from is the goal).
    /// The plain search (false, false) goes over the links of the given kind and not through a tile
    /// held by another team, though the goal may be held. isPassingUnits lets it through such tiles
    /// too and isAllLinks takes every link: both together measure the hex distance.
    /// </summary>
    public List<Waypoint> FindPath(Waypoint from, Waypoint to, TargetTypeEnum type, int teamID, bool isPassingUnits, bool isAllLinks)
    {
        foreach (Waypoint w in allWayPoints)
        {
            w.IsInOpenList = false;
            w.IsInClosedList = false;
            w.Parent = null;
        }
        List<Waypoint> open = new List<Waypoint>();
        from.DistanceTraveled = 0;
        from.DistanceToGoal = Vector3.Distance(from.Position, to.Position) / TileDistance;
        from.IsInOpenList = true;
        open.Add(from);
        while (open.Count > 0 && !to.IsInClosedList)
        {
            Waypoint current = open[0];
            foreach (Waypoint w in open)
            {
                if (w.DistanceTraveled + w.DistanceToGoal < current.DistanceTraveled + current.DistanceToGoal)
                    current = w;
            }
            open.Remove(current);
            current.IsInOpenList = false;
            current.IsInClosedList = true;
            foreach (WaypointConnection connection in isAllLinks ? current.Neighbours : Links(current, type))
            {
                Waypoint next = connection.Target;
                if (next.IsInClosedList || (next != to && !isPassingUnits && next.IsOccupyByAnotherTeam(teamID)))
                    continue;
                float traveled = current.DistanceTraveled + connection.Distance;
                if (next.IsInOpenList && traveled >= next.DistanceTraveled)
                    continue;
                next.DistanceTraveled = traveled;
                next.DistanceToGoal = Vector3.Distance(next.Position, to.Position) / TileDistance;
                next.Parent = current;
                if (!next.IsInOpenList)
                {
                    next.IsInOpenList = true;
                    open.Add(next);
                }
            }
        }
        List<Waypoint> path = new List<Waypoint>();
        if (!to.IsInClosedList)
            return path;
        for (Waypoint w = to; w != from; w = w.Parent)
            path.Insert(0, w);
        return path;
    }

    /// <summary>
    /// Links of a kind: land units go over land, navy and submarines over sea, air over every tile.
    /// </summary>
    public static List<WaypointConnection> Links(Waypoint w, TargetTypeEnum type)
    {
        if (type == TargetTypeEnum.Land)
            return w.LandNeighbours;
        if (type == TargetTypeEnum.Air)
            return w.AirNeighbours;
        return w.SeaNeighbours;
    }
}
