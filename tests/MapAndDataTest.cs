/*
 * Tests map generation and the shipped game data inside the engine's in-memory scene. Each map
 * test resets the engine and points the data folder at a new temporary directory. It then builds
 * an object holding a WaypointMap and a MapCreator, generates a grid, and finds tiles by names
 * like "Waypoint-X2-Z2". The assertions compare each tile's link lists (all, land, sea, air) with
 * its geometric neighbours, and check what happens when tiles are retyped, replaced or cleared.
 * They also cover sea detection from tagged collider boxes and placement of units through placers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MapAndDataTest
{
    /// <summary>
    /// Reset comes before any object is created, so the scene holds only this map. The new
    /// temporary folder, created by Directory.CreateTempSubdirectory, keeps each test's saved files
    /// apart from every other test's.
    /// </summary>
    static MapCreator NewMap(int sizeX, int sizeZ)
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("hexwar").FullName;
        GameObject go = new GameObject("Map");
        // The map component sits on the same object as the creator; the tests reach it later
        // through creator.map.
        go.AddComponent<WaypointMap>();
        MapCreator creator = go.AddComponent<MapCreator>();
        creator.SizeX = sizeX;
        creator.SizeZ = sizeZ;
        // GenerateMap reads SizeX and SizeZ, so both are set first. For example, a size of 4 by 4
        // yields the 16 tiles checked in the hex-rule test.
        creator.GenerateMap();
        return creator;
    }

    /// <summary>
    /// Prepends the tile prefix, so "X2-Z2" finds "Waypoint-X2-Z2". If no such object exists, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    static Waypoint Tile(string name)
    {
        return GameObject.Find("Waypoint-" + name).GetComponent<Waypoint>();
    }

    /// <summary>
    /// The names are sorted so that comparing two lists does not depend on the order in which links
    /// were added.
    /// </summary>
    static List<string> Targets(List<WaypointConnection> links)
    {
        List<string> names = new List<string>();
        foreach (WaypointConnection c in links)
            names.Add(c.Target.name);
        names.Sort();
        return names;
    }

    /// <summary>
    /// Makes an object with the given tag and a collider of the given size at the given position.
    /// The sea-detection test uses it to put ground, or a unit, above tiles.
    /// </summary>
    static void Box(string tag, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<Collider>().size = size;
    }

    /// Units of all four kinds with known ammo and models, missions of levels 3 and 4, upgrades of known unit types.
    [Fact]
    public void ShippedDataLoads()
    {
        Engine.Reset();
        GeneralData data = new GeneralData();
        List<TargetTypeEnum> kinds = new List<TargetTypeEnum>();
        List<string> unitTypes = new List<string>();
        // Each unit needs at least one ammo entry, and every ammo ID it names must resolve in the
        // data. Load must produce a prefab that carries a collider.
        foreach (UnitXML unit in data.Units)
        {
            kinds.Add(unit.TargetType);
            unitTypes.Add(unit.UnitType);
            Assert.NotEmpty(unit.Ammo);
            foreach (AmmoStats ammo in unit.Ammo)
                Assert.NotNull(data.AmmoByID(ammo.AmmoID));
            unit.Load();
            Assert.NotNull(unit.Prefab.GetComponent<Collider>());
        }
        // Every value of TargetTypeEnum must occur among the units' target types.
        foreach (TargetTypeEnum kind in Enum.GetValues(typeof(TargetTypeEnum)))
            Assert.Contains(kind, kinds);
        foreach (UpgradeXML upgrade in Storage.Load(new UpgradeXML()))
            Assert.Contains(upgrade.UnitType, unitTypes);
        List<int> builds = new List<int>();
        foreach (MissionXML mission in Storage.Load(new MissionXML()))
            builds.Add(mission.BuildID);
        // List equality checks order as well as content, so the missions must load as exactly 3
        // and then 4.
        Assert.Equal(new List<int> { 3, 4 }, builds);
        // An unknown ID gives an object with ID 0 from Storage.LoadById, whereas
        // GeneralData.UnitByID gives null for the same ID.
        Assert.Equal(0, Storage.LoadById(99, new UnitXML()).ID);
        Assert.Null(data.UnitByID(99));
    }

    /// Each tile links (all, land, air) exactly to the tiles one hex away, on the side named; land has no sea links.
    [Fact]
    public void GeneratedMapFollowsHexRules()
    {
        MapCreator creator = NewMap(4, 4);
        Assert.Equal(16, creator.map.Waypoints.Count);
        // Rows are indexed by the connection type cast to int. The two columns hold the expected
        // signs of the x and z offsets: row 2, for instance, means a neighbour at lower x and
        // higher z.
        int[,] sides = { { -1, 0 }, { 1, 0 }, { -1, 1 }, { 1, 1 }, { -1, -1 }, { 1, -1 } };
        foreach (Waypoint w in creator.map.Waypoints)
        {
            List<string> near = new List<string>();
            // Any other tile closer than 5.3 counts as one hex away. All three link lists must
            // match exactly this set.
            foreach (Waypoint o in creator.map.Waypoints)
                if (o != w && Vector3.Distance(o.Position, w.Position) < 5.3f)
                    near.Add(o.name);
            near.Sort();
            Assert.Equal(near, Targets(w.AirNeighbours));
            Assert.Equal(near, Targets(w.LandNeighbours));
            Assert.Equal(near, Targets(w.Neighbours));
            // A freshly generated map has no sea tiles, so no tile has any sea link.
            Assert.Empty(w.SeaNeighbours);
            foreach (WaypointConnection c in w.AirNeighbours)
            {
                Vector3 d = c.Target.Position - w.Position;
                // Math.Sign turns the offset into -1, 0 or 1, which is compared with the row
                // chosen by the link's type.
                Assert.Equal(sides[(int)c.Type, 0], Math.Sign(d.x));
                Assert.Equal(sides[(int)c.Type, 1], Math.Sign(d.z));
            }
        }
    }

    /// Sea links only join sea tiles, land links only land tiles, air links any; each setter retypes one tile.
    [Fact]
    public void SetWaterShoreNormalRelink()
    {
        MapCreator creator = NewMap(4, 4);
        // Two side-by-side tiles become water, so each one's only sea link points to the other.
        creator.SetWater(GameObject.Find("Waypoint-X2-Z2"));
        creator.SetWater(GameObject.Find("Waypoint-X3-Z2"));
        Waypoint sea = Tile("X2-Z2");
        Assert.Equal(new List<string> { "Waypoint-X3-Z2" }, Targets(sea.SeaNeighbours));
        Assert.Empty(sea.LandNeighbours);
        // Air links ignore tile type: X2-Z2 keeps all six. X1-Z2 sits on the grid edge with five
        // air links, and loses only its land link to the water tile (5 down to 4).
        Assert.Equal(6, sea.AirNeighbours.Count);
        Assert.Equal(5, Tile("X1-Z2").AirNeighbours.Count);
        Assert.Equal(4, Tile("X1-Z2").LandNeighbours.Count);
        Assert.DoesNotContain("Waypoint-X2-Z2", Targets(Tile("X1-Z2").LandNeighbours));
        Assert.Empty(Tile("X1-Z2").SeaNeighbours);
        // Turning X3-Z2 into shore removes its sea link to X2-Z2 and gives it no land links
        // either.
        creator.SetShore(GameObject.Find("Waypoint-X3-Z2"));
        Assert.Empty(sea.SeaNeighbours);
        Assert.Empty(Tile("X3-Z2").LandNeighbours);
        Assert.Equal(6, Tile("X3-Z2").AirNeighbours.Count);
        creator.SetNormal(GameObject.Find("Waypoint-X2-Z2"));
        // Back to normal, X2-Z2 gets land links to its five non-shore neighbours; the shore tile
        // X3-Z2 is the one left out.
        Assert.Equal(5, sea.LandNeighbours.Count);
        Assert.Contains("Waypoint-X2-Z2", Targets(Tile("X1-Z2").LandNeighbours));
    }

    /// PlaceNormalTile swaps a tile for a new one on the same spot, also from a creator that has not built the map;
    /// ClearMap then removes every tile.
    [Fact]
    public void PlaceNormalTileAndClearMap()
    {
        // A grid of 4 by 3 makes 12 tiles.
        MapCreator creator = NewMap(4, 3);
        GameObject old = GameObject.Find("Waypoint-X3-Z2");
        Vector3 position = old.transform.position;
        creator.SetWater(old);
        creator.PlaceNormalTile(old);
        // A destroyed Unity object compares equal to null through Unity's overloaded operator
        // while the reference itself is still set, which is why this is Assert.True(old == null)
        // and not Assert.Null.
        Assert.True(old == null);
        // The replacement is appended at the end of Waypoints. It keeps the old tile's coordinates
        // and position, and its type is reset to Normal.
        Waypoint fresh = creator.map.Waypoints[creator.map.Waypoints.Count - 1];
        Assert.Equal(3, fresh.X);
        Assert.Equal(2, fresh.Z);
        Assert.Equal(TileTypeEnum.Normal, fresh.TileType);
        Assert.Equal(position, fresh.transform.position);
        Assert.Equal(12, creator.map.Waypoints.Count);
        // This second creator never ran GenerateMap; it only shares the first creator's map.
        MapCreator later = creator.gameObject.AddComponent<MapCreator>();
        later.map = creator.map;
        later.PlaceNormalTile(GameObject.Find("Waypoint-X1-Z1"));
        // Only the non-null entries are counted, and there are still 12 of them after the second
        // replacement.
        Assert.Equal(12, creator.map.Waypoints.FindAll(w => w != null).Count);
        creator.ClearMap();
        // ClearMap leaves the creator's object with no children, so a tile name no longer finds
        // anything.
        Assert.Equal(0, creator.transform.childCount);
        Assert.Null(GameObject.Find("Waypoint-X1-Z1"));
    }

    /// Ground under 5-6 corners makes sea, under some shore, none normal; a unit above makes NONE.
    [Fact]
    public void DetectSeaTypesTilesFromCorners()
    {
        MapCreator creator = NewMap(4, 3);
        // A ground box 6.4 wide, lifted 5 above the origin, covers the corners of the tiles near
        // X1-Z1.
        Box("ground", new Vector3(0, 5, 0), new Vector3(6.4f, 1, 6.4f));
        // The same kind of box tagged "unit" sits above X4-Z3. That tile becomes NONE and loses
        // every air link.
        Box("unit", Tile("X4-Z3").Position + new Vector3(0, 5, 0), new Vector3(6.4f, 1, 6.4f));
        creator.DetectSea();
        Assert.Equal(TileTypeEnum.Sea, Tile("X1-Z1").TileType);
        Assert.Equal(TileTypeEnum.Shore, Tile("X2-Z1").TileType);
        Assert.Equal(TileTypeEnum.Shore, Tile("X1-Z2").TileType);
        Assert.Equal(TileTypeEnum.Normal, Tile("X4-Z1").TileType);
        Assert.Equal(TileTypeEnum.NONE, Tile("X4-Z3").TileType);
        Assert.Empty(Tile("X4-Z3").AirNeighbours);
        // After detection the tile is on layer 0.
        Assert.Equal(0, Tile("X1-Z1").gameObject.layer);
    }

    /// A placer puts a unit of its data's kind under Units/PlayerMission<id> and goes; an unknown unit puts none.
    [Fact]
    public void UnitPlacerPlacesEachKind()
    {
        MapCreator creator = NewMap(4, 3);
        // The placed units are grouped under an object named "Units", so it has to exist before
        // any placer runs.
        new GameObject("Units");
        Type[] kinds = { typeof(LandUnit), typeof(SeaUnit), typeof(SubmarineUnit), typeof(AirUnit) };
        // Each ID is paired by index with the unit class it should produce, for example ID 3 with
        // SeaUnit.
        int[] ids = { 1, 3, 4, 5 };
        for (int i = 0; i < 4; i++)
        {
            GameObject tile = GameObject.Find("Waypoint-X" + (i + 1) + "-Z2");
            creator.PlaceUnitPlacer(tile, 2, 3);
            // PlaceUnit destroys its placer, so the first placer found is always the one just
            // added.
            UnitPlacer placer = GameObject.Find("Units").GetComponentsInChildren<UnitPlacer>()[0];
            Assert.Same(tile.GetComponent<Waypoint>(), placer.waypoint);
            placer.UnitID = ids[i];
            placer.PlaceUnit();
            Assert.True(placer == null);
            // The group name comes from the player ID, so player 2 gives "PlayerMission2". Each
            // loop pass adds one more unit to it.
            Transform group = GameObject.Find("Units").transform.Find("PlayerMission2");
            Assert.Equal(i + 1, group.childCount);
            BaseUnit unit = group.GetChild(i).GetComponent<BaseUnit>();
            Assert.IsType(kinds[i], unit);
            Assert.Equal(tile.transform.position, unit.transform.position);
            Assert.Equal(2, unit.PlayerID);
            Assert.Equal(3, unit.ActivateTurn);
        }
        // Of these two calls, one targets the map object and the other a tile, and only one placer
        // results.
        creator.PlaceUnitPlacer(GameObject.Find("Map"), 1, 0);
        creator.PlaceUnitPlacer(GameObject.Find("Waypoint-X1-Z1"), 1, 0);
        UnitPlacer[] placers = GameObject.Find("Units").GetComponentsInChildren<UnitPlacer>();
        Assert.Single(placers);
        placers[0].UnitID = 99;
        // ID 99 matches no unit, so nothing is placed and no "PlayerMission1" group is created.
        placers[0].PlaceUnit();
        Assert.Null(GameObject.Find("PlayerMission1"));
    }
}
