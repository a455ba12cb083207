using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The player's campaign: credits, the mission reached, core units and bought upgrades. Saved with
/// XmlSerializer; the settings are the player's own and come from SettingsSaveLoad instead.
/// </summary>
public class Campaign
{
    [XmlIgnore]
    public GlobalSettings Settings;
    public int Credits;
    /// <summary>
    /// The ID of the mission to play next.
    /// </summary>
    public int Level = 1;
    public List<CoreUnit> CoreUnits = new List<CoreUnit>();
    public List<CampaignUpgrade> Upgrades = new List<CampaignUpgrade>();

    /// <summary>
    /// The mission of the data whose ID is Level; ID 0 when no mission follows.
    /// </summary>
    public MissionXML CurrentMission
    {
        get { return Storage.LoadById<MissionXML>(Level, new MissionXML()); }
    }

    /// <summary>
    /// One entry for each upgrade of the data, linked to it. Ranks already bought are kept.
    /// </summary>
    public void PrepareUpgrades()
    {
        List<CampaignUpgrade> upgrades = new List<CampaignUpgrade>();
        foreach (UpgradeXML data in Storage.Load(new UpgradeXML()))
        {
            CampaignUpgrade upgrade = new CampaignUpgrade();
            upgrade.ID = data.ID;
            upgrade.Upgrade = data;
            foreach (CampaignUpgrade old in Upgrades)
            {
                if (old.ID == data.ID)
                    upgrade.Rank = old.Rank;
            }
            upgrades.Add(upgrade);
        }
        Upgrades = upgrades;
    }

    public void UpgradeRank(CampaignUpgrade upgrade)
    {
        Credits -= upgrade.CurrentPrice;
        upgrade.Rank++;
    }

    public int ArmorBonus(string unitType)
    {
        return Bonus(unitType, true);
    }

    public int DamageBonus(string unitType)
    {
        return Bonus(unitType, false);
    }

    /// <summary>
    /// Adds up the current bonuses of the upgrades of one kind for the unit type. Entries not yet
    /// linked by PrepareUpgrades count nothing.
    /// </summary>
    private int Bonus(string unitType, bool isArmor)
    {
        int result = 0;
        foreach (CampaignUpgrade upgrade in Upgrades)
        {
            if (upgrade.Upgrade != null && upgrade.Upgrade.IsArmor == isArmor && upgrade.Upgrade.UnitType == unitType)
                result += upgrade.CurrentBonus;
        }
        return result;
    }
}

/// <summary>
/// A unit kept from mission to mission. ID is a UnitXML id.
/// </summary>
public class CoreUnit
{
    public int ID;
    public int XPLevel;
    [XmlIgnore]
    public UnitXML Unit;
}

/// <summary>
/// The rank bought of one upgrade of the data (matched by ID).
/// </summary>
public class CampaignUpgrade
{
    public int ID;
    public int Rank;
    [XmlIgnore]
    public UpgradeXML Upgrade;

    /// <summary>
    /// The price of the next rank: the data's price times that rank.
    /// </summary>
    public int CurrentPrice
    {
        get { return Upgrade.Price * (Rank + 1); }
    }

    public int CurrentBonus
    {
        get { return Upgrade.Increase * Rank; }
    }
}
