/*
 * One directed link to a neighbour waypoint, with its distance, direction type and a difficulty
 * that defaults to 1.
 */
using System;
using UnityEngine;

public class WaypointConnection
{

    public Waypoint Target;
    public float Distance;
    public int Difficulty;
    public NeighbourTypeEnum Type;

    public WaypointConnection()
    {
        Difficulty = 1;
    }

    

}
