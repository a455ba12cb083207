/*
 * Builds the objects of each level by its index, out of code rather than a scene file. Level 0 is
 * the menu and also makes the campaign stats object, which stays for the whole run. Any index
 * above 2, or below 0, builds the same 8 x 6 mission, and level 4 adds decor. The mission goes in
 * order: it generates the map and marks tiles, then sets the camera, then places units through
 * Place, and last adds the Game components. The Game components look up the map, camera and stats
 * objects by name when they start.
 */
using UnityEngine;

/// <summary>
/// Builds each level as its scene would hold it: 0 main menu, 1 campaign screen, 2 intro, 3 and 4 the
/// missions (their BuildID).
/// </summary>
public static class Levels
{
    public static void Build(int level)
    {
        if (level == 0)
        {
            GameObject menu = new GameObject("Menu");
            menu.AddComponent<MainMenu>();
            menu.AddComponent<GUIScale>();
            // The campaign object is made once for the whole run and kept across levels.
            if (GameObject.Find("PlayerStatsCampaignLoaded") == null)
            {
                GameObject stats = new GameObject("PlayerStatsCampaignLoaded");
                stats.AddComponent<PlayerCampaignStats>();
                // The Find check above keeps a second stats object from being made when the menu
                // is loaded again.
                Object.DontDestroyOnLoad(stats);
            }
        }
        else if (level == 1)
        {
            GameObject campaign = new GameObject("Campaign");
            campaign.AddComponent<MissionSelectGUI>();
            campaign.AddComponent<GUIScale>();
        }
        else if (level == 2)
            Intro();
        else
            Mission(level);
    }

    static void Intro()
    {
        GUITexture fade = new GameObject("Fade").AddComponent<GUITexture>();
        // The intro starts black and fades in.
        fade.color = Color.black;
        GameObject intro = new GameObject("Intro");
        IntroScene scene = intro.AddComponent<IntroScene>();
        intro.AddComponent<AudioSource>();
        intro.AddComponent<GUIScale>();
        // The intro is handed the same texture that was made black above, so it can fade that
        // texture in.
        scene.texture = fade;
        scene.FirstParticle = new GameObject("FirstParticle");
        scene.SecondParticle = new GameObject("SecondParticle");
        scene.Explosion = (GameObject)Resources.Load("Particles/ExplosionTank");
    }

    /// <summary>
    /// An 8 x 6 map with sea in the east, the player's base at X2-Z2 and the enemy's at X7-Z5.
    /// </summary>
    static void Mission(int level)
    {
        GameObject map = new GameObject("Map");
        map.AddComponent<WaypointMap>();
        MapCreator creator = map.AddComponent<MapCreator>();
        map.AddComponent<Map>();
        creator.SizeX = 8;
        creator.SizeZ = 6;
        // Tile looks tiles up by their names, so every Tile call below has to come after
        // GenerateMap.
        creator.GenerateMap();
        foreach (string sea in new string[] { "X8-Z1", "X8-Z2", "X8-Z3", "X8-Z4", "X7-Z1", "X7-Z2" })
            creator.SetWater(Tile(sea));
        Tile("X2-Z2").GetComponent<Waypoint>().IsPlayerBase = true;
        Tile("X7-Z5").GetComponent<Waypoint>().IsEnemyBase = true;

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();
        camera.AddComponent<AudioSource>();
        // The view centres on the midpoint of two opposite corner tiles; for example, corners at
        // (0,0,0) and (14,0,10) give (7,0,5). The camera then sits 60 up and looks straight down
        // through its 90° turn about X.
        Vector3 centre = (Tile("X1-Z1").transform.position + Tile("X8-Z6").transform.position) * 0.5f;
        camera.transform.position = new Vector3(centre.x, 60, centre.z);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);

        // Place finds each new placer among the children of Units, so Units has to exist before
        // the first Place call.
        new GameObject("Units");
        Place(creator, 1, 1, "X2-Z3", true);
        Place(creator, 1, 2, "X1-Z2", false);
        Place(creator, 1, 5, "X3-Z2", true);
        Place(creator, 1, 3, "X7-Z1", false);
        Place(creator, 2, 1, "X6-Z5", false);
        Place(creator, 2, 1, "X7-Z4", false);
        Place(creator, 2, 4, "X8-Z3", false);
        Place(creator, 2, 2, "X6-Z6", false).Difficulty = DifficultyEnum.Hard;

        GameObject game = new GameObject("Game");
        game.AddComponent<GameManager>();
        game.AddComponent<GameGUI>();
        game.AddComponent<GameController>();
        game.AddComponent<CloudManager>();
        game.AddComponent<AudioSource>();
        game.AddComponent<GUIScale>();

        if (level == 4)
        {
            GameObject decor = new GameObject("Decor");
            decor.AddComponent<CombineMesh>();
            // Two rocks are made, at (-8, 0, 8) and (-8, 0, 16), each with an empty mesh under
            // Decor.
            for (int i = 1; i <= 2; i++)
            {
                GameObject rock = new GameObject("Rock" + i);
                rock.transform.parent = decor.transform;
                rock.transform.position = new Vector3(-8, 0, 8 * i);
                rock.AddComponent<MeshFilter>().mesh = new Mesh();
            }
        }
    }

    static GameObject Tile(string name)
    {
        return GameObject.Find("Waypoint-" + name);
    }

    /// <summary>
    /// Puts a unit down as the scene editor does: a placer on the tile, then PlaceUnit. Returns the unit.
    /// </summary>
    static BaseUnit Place(MapCreator creator, int playerID, int unitID, string tile, bool isCore)
    {
        creator.PlaceUnitPlacer(Tile(tile), playerID, 0);
        // This takes the first placer under Units, so it relies on that placer being the one
        // PlaceUnitPlacer just put down.
        UnitPlacer placer = GameObject.Find("Units").GetComponentsInChildren<UnitPlacer>()[0];
        placer.UnitID = unitID;
        placer.IsCoreUnit = isCore;
        placer.PlaceUnit();
        Transform group = GameObject.Find("PlayerMission" + playerID).transform;
        // The last child of the player's group is taken to be the unit PlaceUnit just made.
        return group.GetChild(group.childCount - 1).GetComponent<BaseUnit>();
    }
}
