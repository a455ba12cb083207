/*
 * Builds the adjacency lists of every waypoint on a hex grid whose odd rows are shifted.
 * PrepareNeighbours runs four passes (all connections, then land, air and sea) and sets the shared
 * waypointType field before each, so AddNeighbour knows which list to fill and which target types
 * to accept. NormalLine and OddLine find neighbours by scanning the whole Waypoints list, so a
 * full rebuild costs time proportional to the square of the tile count. RefreshMap drops destroyed
 * waypoints and dead land links, then rebuilds everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaypointMap : MonoBehaviour
{
    [HideInInspector]
    public GameManager gameManager;
    public List<Waypoint> Waypoints;



    /// <summary>
    /// Mode read by AddNeighbour; it must be set before NormalLine or OddLine is called.
    /// </summary>
    WaypointType waypointType;

    public void PrepareNeighbours()
    {
        waypointType = WaypointType.NONE;
        PrepareAllNeighbours();

        waypointType = WaypointType.Land;
        PrepareLand();

        waypointType = WaypointType.Air;
        PrepareAir();

        waypointType = WaypointType.Navy;
        PrepareSea();
    }

    /// <summary>
    /// Prepare land neighbours
    /// </summary>
    void PrepareLand()
    {
        foreach (Waypoint w in Waypoints)
        {
            // Every waypoint gets a fresh list, even non-land ones, so old links never survive a
            // rebuild.
            w.LandNeighbours = new List<WaypointConnection>();
            if (w.TileType != TileTypeEnum.Land)
                continue;
            if (w.IsOdd == false)
            {
                NormalLine(w);
            }
            else
            {
                OddLine(w);
            }
        }
    }
    /// <summary>
    /// Prepare air neighbours
    /// </summary>
    void PrepareAir()
    {
        foreach (Waypoint w in Waypoints)
        {
            w.AirNeighbours = new List<WaypointConnection>();
            // NONE tiles get an empty list; every other tile links to any neighbour that is not
            // NONE.
            if (w.TileType == TileTypeEnum.NONE)
                continue;
            if (w.IsOdd == false)
            {
                NormalLine(w);
            }
            else
            {
                OddLine(w);
            }
        }
    }
    /// <summary>
    /// Prepare sea neighbours
    /// </summary>
    void PrepareSea()
    {
        foreach (Waypoint w in Waypoints)
        {
            w.SeaNeighbours = new List<WaypointConnection>();
            if (w.TileType != TileTypeEnum.Sea)
                continue;
            if (w.IsOdd == false)
            {
                NormalLine(w);
            }
            else
            {
                OddLine(w);
            }
        }
    }
    /// <summary>
    /// Prepare all neighbour for 3D ways
    /// </summary>
    void PrepareAllNeighbours()
    {
        foreach (Waypoint w in Waypoints)
        {
            w.Neighbours = new List<WaypointConnection>();
            if (w.IsOdd == false)
            {
                NormalLine(w);
            }
            else
            {
                OddLine(w);
            }
        }
    }

    /// <summary>
    /// Generate odd line
    /// </summary>
    /// <param name="w"></param>
    void OddLine(Waypoint w)
    {
        // Odd rows: for w at (4,3) the links are West (3,3), East (5,3), NorthWest (4,4),
        // EastNorth (5,4), SouthWest (4,2) and EastSouth (5,2).
        foreach (Waypoint other in Waypoints)
        {
            if(w == other)
                continue;
            if (other.X + 1 == w.X && w.Z == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.West);

            if (other.X - 1 == w.X && w.Z == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.East);

            //NorthWest
            if (other.X == w.X && w.Z + 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.NorthWest);

            if (other.X - 1 == w.X && w.Z + 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.EastNorth);

            if (other.X == w.X && w.Z - 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.SouthWest);

            if (other.X - 1 == w.X && w.Z - 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.EastSouth);
        }
    }
    /// <summary>
    /// Generate normal line
    /// </summary>
    /// <param name="w"></param>
    void NormalLine(Waypoint w)
    {
        // Even rows shift diagonals toward lower X: for w at (4,2) the links are East (5,2), West
        // (3,2), NorthWest (3,3), EastNorth (4,3), SouthWest (3,1) and EastSouth (4,1).
        foreach (Waypoint other in Waypoints)
        {
            if (w == other)
                continue;
            if(other.X -1 == w.X && w.Z == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.East);

            if (other.X + 1 == w.X && w.Z == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.West);

            //NorthWest
            if (other.X +1  == w.X && w.Z + 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.NorthWest);

            //NorthEast
            if (other.X  == w.X && w.Z + 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.EastNorth);

            //SouthWest
            if (other.X == w.X - 1 &&  w.Z - 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.SouthWest);

            //SouthEast
            if (other.X == w.X && w.Z - 1 == other.Z)
                AddNeighbour(w, other, 1, NeighbourTypeEnum.EastSouth);
        }
    }


    /// <summary>
    /// Linear scan that returns true at the first waypoint with both coordinates equal.
    /// </summary>
    public bool ExistsWaypoint(int X, int Z)
    {
        foreach(Waypoint w in Waypoints)
        {
            if(w.X == X && w.Z == Z)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first match in list order, or null when no waypoint has these coordinates.
    /// </summary>
    public Waypoint Waypoint(int X, int Z)
    {
        foreach (Waypoint w in Waypoints)
        {
            if (w.X == X && w.Z == Z)
            {
                return w;
            }
        }
        return null;
    }
    /// <summary>
    /// Add new neighbour to waypoint
    /// </summary>
    /// <param name="w"></param>
    /// <param name="neighbour"></param>
    /// <param name="distance"></param>
    void AddNeighbour(Waypoint w, Waypoint neighbour, float distance, NeighbourTypeEnum type)
    {
        WaypointConnection connection = new WaypointConnection();
        connection.Distance = distance;
        connection.Target = neighbour;
        connection.Type = type;
        // Land mode keeps only land targets, Air drops NONE targets, Navy keeps only sea targets,
        // and NONE keeps every target.
        switch (waypointType)
        {
            case WaypointType.Land:
                if (w.LandNeighbours.Contains(connection))
                    return;
                if(connection.Target.TileType == TileTypeEnum.Land)
                    w.LandNeighbours.Add(connection);
                break;
            case WaypointType.Air:
                if (w.AirNeighbours.Contains(connection))
                    return;
                if (connection.Target.TileType != TileTypeEnum.NONE)
                    w.AirNeighbours.Add(connection);
                break;
            case WaypointType.Navy:
                if (w.SeaNeighbours.Contains(connection))
                    return;
                if (connection.Target.TileType == TileTypeEnum.Sea)
                    w.SeaNeighbours.Add(connection);
                break;
            case WaypointType.NONE:
                if (w.Neighbours.Contains(connection))
                    return;
                w.Neighbours.Add(connection);
                break;
        }

    }


    public void RefreshMap()
    {
        int count = 0;
        //remove all empty object
        for (int i = 1; i <= 10000; i++)
        {
            foreach (Waypoint w in Waypoints)
            {
                if (w == null)
                {
                    Waypoints.Remove(w);
                    count++;
                    break;
                }

            }
        }
        //Refresh all other
        for (int i = 1; i <= count; i++)
        {
            foreach (Waypoint w in Waypoints)
            {
                // Creates a missing list so the inner loop has something to scan.
                if (w.LandNeighbours == null)
                    w.LandNeighbours = new List<WaypointConnection>();
                foreach (WaypointConnection connection in w.LandNeighbours)
                {
                    if (connection.Target == null)
                    {
                        w.LandNeighbours.Remove(connection);
                        break;
                    }

                }
            }
        }
        // Rebuilds every neighbour list from the surviving waypoints.
        PrepareNeighbours();
    }
}
