using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Unit type definition
/// </summary>
public class UnitXML : BasicItem
{
    /// <summary>
    /// Kind of unit, as a target
    /// </summary>
    public TargetTypeEnum TargetType;
    public MovementTypeEnum MovementType;
    /// <summary>
    /// Key of the campaign upgrades
    /// </summary>
    public string UnitType;
    /// <summary>
    /// Type shown to the player
    /// </summary>
    public string TypeName;
    public int FullStats;
    public int Armor;
    public int SightRange;
    public int MovementSpeed;
    public List<AmmoStats> Ammo;
    /// <summary>
    /// Name of the model in Resources/Units and of its icon in Resources/Units/Icons
    /// </summary>
    public string PrefabName;
    [XmlIgnore]
    public GameObject Prefab;
    [XmlIgnore]
    public Texture2D Icon;

    public UnitXML()
    {
        preffix = "UNIT";
        Ammo = new List<AmmoStats>();
    }

    /// <summary>
    /// Loads the model and the icon
    /// </summary>
    public void Load()
    {
        Prefab = (GameObject)Resources.Load("Units/" + PrefabName);
        Icon = (Texture2D)Resources.Load("Units/Icons/" + PrefabName);
    }
}

/// <summary>
/// Weapon of a unit type
/// </summary>
public class AmmoStats
{
    public int AmmoID;
    /// <summary>
    /// Filled from GameManager.Data when a unit is made
    /// </summary>
    [XmlIgnore]
    public AmmoXML Ammo;
    public int MaximumAmount;
    public int Damage;
}

/// <summary>
/// Kind of unit that a weapon hits or fires from
/// </summary>
public class AmmoTarget
{
    public TargetTypeEnum PossibleTarget;
}
