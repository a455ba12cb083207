/// <summary>
/// Campaign upgrade of a unit type's armor or damage
/// </summary>
public class UpgradeXML : BasicItem
{
    /// <summary>
    /// Bonus for each rank
    /// </summary>
    public int Increase;
    public int MaximumRank;
    public int Price;
    /// <summary>
    /// UnitXML.UnitType that gets the bonus
    /// </summary>
    public string UnitType;
    /// <summary>
    /// Armor bonus when true, else damage bonus
    /// </summary>
    public bool IsArmor;

    public UpgradeXML()
    {
        preffix = "UPGRADE";
    }
}
