using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is General data preparation selecting from XMLs
/// </summary>
public class GeneralData
{
    public List<UnitXML> Units;
    public List<AmmoXML> Ammo;

    public GeneralData()
    {
        Units = Storage.Load(new UnitXML());
		Ammo = Storage.Load(new AmmoXML());
    }

    /// <summary>
    /// Find Unit by ID
    /// </summary>
    public UnitXML UnitByID(int ID)
    {
        // Linear search. On duplicate IDs the first match wins, and null means no match.
        foreach (UnitXML unit in Units)
        {
            if (unit.ID == ID)
                return  unit;
        }
        return null;
    }

    /// <summary>
    /// Find Ammo by ID
    /// </summary>
    public AmmoXML AmmoByID(int ID)
    {
        foreach (AmmoXML ammo in Ammo)
        {
            if (ammo.ID == ID)
                return ammo;
        }
        return null;
    }
}
