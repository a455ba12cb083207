/*
 * Turns a placeholder object into a real unit. It loads the unit's stats by UnitID, instantiates
 * the prefab at the placer's position and adds the movement component matching the stats' target
 * type. It then copies player, ID, activation turn and core flag into BaseUnit, files the unit
 * under a per-player group beneath Units, and destroys the placer.
 */
using UnityEngine;

public class UnitPlacer : MonoBehaviour
{
    public int PlayerID = 1;
    public int UnitID;
    public bool IsCoreUnit;
    public bool IsNewCoreUnit;
    public int WaitTurn;
    public Waypoint waypoint;

    public void PlaceUnit()
    {
        UnitXML stats = Storage.LoadById<UnitXML>(UnitID, new UnitXML());
        // A null result or an ID of 0 counts as not found; the placer then stays in the scene.
        if (stats == null || stats.ID == 0)
        {
            Debug.Log(UnitID + " not loaded");
            return;
        }
        stats.Load();
        GameObject unit = (GameObject)Instantiate(stats.Prefab, transform.position, stats.Prefab.transform.rotation);
        switch (stats.TargetType)
        {
            case TargetTypeEnum.Air:
                unit.AddComponent<AirUnit>();
                break;
            case TargetTypeEnum.Land:
                unit.AddComponent<LandUnit>();
                break;
            case TargetTypeEnum.Navy:
                unit.AddComponent<SeaUnit>();
                break;
            case TargetTypeEnum.Submarine:
                unit.AddComponent<SubmarineUnit>();
                break;
        }
        BaseUnit baseUnit = unit.GetComponent<BaseUnit>();
        baseUnit.PlayerID = PlayerID;
        baseUnit.UnitID = UnitID;
        baseUnit.ActivateTurn = WaitTurn;
        baseUnit.IsCoreUnit = IsCoreUnit;

        Transform parent;
        // For PlayerID 2 the group is named PlayerMission2; it is created under the object named
        // Units the first time it is needed.
        if(GameObject.Find("PlayerMission" + PlayerID) == null)
        {
            GameObject group = new GameObject();
            group.name = "PlayerMission" + PlayerID;
            group.transform.parent = GameObject.Find("Units").transform;
            parent = group.transform;
        }
        else
        {
            parent = GameObject.Find("PlayerMission" + PlayerID).transform;
        }
        unit.transform.parent = parent;
        DestroyImmediate(this.gameObject);
    }

    Color ByTeam
    {
        get
        {
            GlobalSettings settings = new GlobalSettings();
            // PlayerID 1 gets the player one colour; any other value, including 0, gets the player
            // two colour.
            if(PlayerID == 1)
            {
                return settings.PlayerOneColor;
            }
            else
            {
                return settings.PlayerTwoColor;
            }
        }
    }
}
