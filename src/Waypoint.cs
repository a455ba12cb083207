/*
 * A tile of the hex map. It stores grid coordinates, neighbour lists per kind of movement that
 * WaypointMap fills, pathfinder bookkeeping, the unit standing on it and base ownership flags.
 * Visibility is tracked in PlayerSeeMe, a list of player IDs: Show adds an ID and can remove the
 * fog object, Hide removes the ID and can add fog, and IsSeenByTeam maps a team to its players
 * through the game manager. The map reference supplies the marker and fog prefabs, player colours
 * and the game manager, so it must be set before those methods run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    /// <summary>
    /// Column of the tile in the map grid
    /// </summary>
    public int X;
    /// <summary>
    /// Row of the tile in the map grid
    /// </summary>
    public int Z;

    /// <summary>
    /// Chooses between OddLine and NormalLine in WaypointMap, which shift diagonal neighbours
    /// toward higher or lower X.
    /// </summary>
    public bool IsOdd;

    public List<WaypointConnection> Neighbours;

    /// <summary>
    /// Only land tiles get entries, and only toward land targets; other tiles keep an empty list.
    /// </summary>
    public List<WaypointConnection> LandNeighbours;

    public List<WaypointConnection> SeaNeighbours;

    public List<WaypointConnection> AirNeighbours;

    /// <summary>
    /// In calcul to know distance to target
    /// </summary>
    public float DistanceToGoal;


    public float DistanceTraveled;


    #region PathFinder
    /// <summary>
    /// Is in open list
    /// </summary>
    public bool IsInOpenList;

    /// <summary>
    /// Is in close list
    /// </summary>
    public bool IsInClosedList;

    /// <summary>
    /// Parent of the unit. It's way where unit goes
    /// </summary>
    public Waypoint Parent;

    public Vector3 Position;

    /// <summary>
    /// Player IDs that currently see this tile; the list must exist before Show, Hide or
    /// IsSeenByTeam use it.
    /// </summary>
    public List<int> PlayerSeeMe;

    public BaseUnit Unit;

    #endregion
    public TileTypeEnum TileType;
    public int OwnerID;

    public bool IsPlayerBase;
    public bool IsEnemyBase;

    public Map map;
    GameObject selector;

    public GameObject fogOfWar;

    public void DisplayMoveSelector()
    {
        selector = (GameObject)Instantiate(map.HexMarker);
        Vector3 v = transform.position;
        v.y = 0;
        selector.transform.position = v;
        if(IsPlayerBase)
        {
            selector.renderer.material.color = map.ColorByPlayer(1);
        }
        else if(IsEnemyBase)
        {
            selector.renderer.material.color = map.ColorByPlayer(2);
        }
    }

    public void HideMoveSelector()
    {
        Destroy(selector);
    }

    /// <summary>
    /// Example: if players 1 and 3 share team 1 and PlayerSeeMe holds only 3, the result for team 1
    /// is true.
    /// </summary>
    public bool IsSeenByTeam(int teamID)
    {
        foreach(BasePlayer player in map.gameManager.Players)
        {
            if(player.TeamID == teamID)
            {
                if (PlayerSeeMe.Contains(player.PlayerID))
                    return true;
            }
        }
       return false;
    }

    public bool IsOccupyByAnotherTeam(int teamID)
    {
        if(Unit != null)
        {
            if(Unit.player.TeamID != teamID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An empty tile counts as true, so callers get true for a free or own tile and false only for
    /// another player's unit.
    /// </summary>
    public bool IsOccupyBySamePlayer(int playerID)
    {
        if (Unit == null)
            return true;

        if(Unit != null)
        {
            if(Unit.PlayerID == playerID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when the land neighbours match types exactly. With types East and West, neighbours
    /// East and West pass, East alone fails the count check, and East plus NorthWest fails on
    /// NorthWest.
    /// </summary>
    public bool HaveNeighbours(List<NeighbourTypeEnum> types)
    {
        int count = 0;
        foreach (WaypointConnection connection in LandNeighbours)
        {   
            if(!types.Contains(connection.Type))
            {
                return false;
            }
            count++;
        }
        if (count != types.Count)
            return false;
        return true;
    }

    /// <summary>
    /// True when no land neighbour lies in a listed direction and the listed directions plus the
    /// land neighbours add up to the six hex sides; for example, two listed directions and four
    /// land neighbours elsewhere.
    /// </summary>
    public bool DoesNotHaveNeighbours(List<NeighbourTypeEnum> types)
    {
        foreach (WaypointConnection connection in LandNeighbours)
        {
            if (types.Contains(connection.Type))
            {
                return false;
            }

        }
        if (types.Count + LandNeighbours.Count != 6)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The owning player is never hidden from its own tile. For others the ID is dropped from
    /// PlayerSeeMe, and with display true a fog object is added if none exists.
    /// </summary>
    public void Hide(bool display, int playerID)
    {
        if(OwnerID == playerID)
        {
            return;
        }
        if(display)
        {
            if(fogOfWar == null)
            {
                AddFogOfWar();
            }

        }
  
        PlayerSeeMe.Remove(playerID);


    }

    void AddFogOfWar()
    {
        if (!map.gameManager.PlayerStats.Campaign.Settings.IsHiddenMap)
            return;
        fogOfWar = (GameObject)Instantiate(map.FogOfWar);
        Vector3 v = transform.position;
        // Fog floats 30 units above the tile and is parented to it, so it moves and is destroyed
        // with the tile.
        v.y = 30;
        fogOfWar.transform.position = v;
        fogOfWar.transform.rotation = Quaternion.Euler(new Vector3(-90, 30,0));
        fogOfWar.transform.parent = this.transform;
    }

    void ChangeUnitVisibility(bool display)
    {
        if(Unit != null)
        {
            Unit.ChangeRenderer(display);
        }
    }

    public void DefaultHide()
    {
        AddFogOfWar();
    }

    public void Show(bool display, int playerID)
    {
        if(fogOfWar != null && display)
        {
            Destroy(fogOfWar);
        }
        if(!PlayerSeeMe.Contains(playerID))
        {
            PlayerSeeMe.Add(playerID);
        }

    }

    void OnDrawGizmos()
    {
        if (IsPlayerBase)
        {
            Gizmos.color = Color.green;
            Vector3 corner = transform.position;
            corner.x -= 2;
            Gizmos.DrawLine(corner, transform.position);
            corner.z -= 2;
            Gizmos.DrawLine(corner, transform.position);
            corner.z += 2;
            Gizmos.DrawLine(corner, transform.position);
            corner.x += 2;
            Gizmos.DrawLine(corner, transform.position);

        }
        if (IsEnemyBase)
        {
            Gizmos.color = Color.red;
            Vector3 corner = transform.position;
            corner.x -= 1;
            Gizmos.DrawLine(corner, transform.position);

            corner.z -= 1;
            Gizmos.DrawLine(corner, transform.position);

            corner.z += 2;
            Gizmos.DrawLine(corner, transform.position);
            corner.x += 2;

            Gizmos.DrawLine(corner, transform.position);
        }
        // Stops while neighbour lists have not been built. Links are then drawn between the stored
        // Position fields, yellow for land and blue for sea.
        if (LandNeighbours == null)
            return;
        Gizmos.color = Color.yellow;
        foreach (WaypointConnection connection in LandNeighbours)
        {
            Gizmos.DrawLine(connection.Target.Position, Position);
        }
        Gizmos.color = Color.blue;
        foreach (WaypointConnection connection in SeaNeighbours)
        {            
            Gizmos.DrawLine(connection.Target.Position, Position);
        }
    }

    /// <summary>
    /// Needs a unit on the tile. Air and submarine units never capture. A player 1 unit turns an
    /// enemy base into a player base, a player 2 unit does the reverse, and other player IDs change
    /// nothing.
    /// </summary>
    public void BaseOwnership()
    {
        if (Unit.Stats.TargetType == TargetTypeEnum.Air)
            return;
        if (Unit.Stats.TargetType == TargetTypeEnum.Submarine)
            return;
        if (IsEnemyBase)
        {
            if (Unit.PlayerID == 1)
            {
                IsEnemyBase = false;
                IsPlayerBase = true;
                Debug.Log(IsEnemyBase);
            }
        }
        else if (IsPlayerBase)
        {
            if (Unit.PlayerID == 2)
            {
                IsEnemyBase = true;
                IsPlayerBase = false;
            }
        }
  
    }
}
