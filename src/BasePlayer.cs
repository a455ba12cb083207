using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Control player
/// </summary>
public class BasePlayer : MonoBehaviour
{
    /// <summary>
    /// Player ID
    /// </summary>
    public int PlayerID;

    /// <summary>
    /// Team
    /// </summary>
    public int TeamID;

    /// <summary>
    /// Player buildings
    /// </summary>
    public List<BaseBuilding> Buildings;

    public UnitManager UnitManager;

    /// <summary>
    /// Game manager
    /// </summary>
    [XmlIgnore]
    public GameManager gm;

    public bool IsActive;

    public int Points;

    /// <summary>
    /// Prepare player
    /// </summary>
    public void PrepareStats()
    {
        // Replaces the unit manager and buildings list. A subclass must call this before reading
        // UnitManager.
        UnitManager = new UnitManager(PlayerID);
        Buildings = new List<BaseBuilding>();
    }

    /// <summary>
    /// Does nothing here; Bot rebuilds its unit list in its override.
    /// </summary>
    public virtual void StartTurn()
    {
    }
}
