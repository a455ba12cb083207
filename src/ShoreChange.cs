/*
 * Plain data grouping a waypoint with a tile object, its rotation and its tile type.
 */
using UnityEngine;

public class ShoreChange
{

    public Waypoint Waypoint;

    public GameObject Tile;
    public Quaternion Rotation;
    public TileTypeEnum TileType;


}
