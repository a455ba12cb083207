/// <summary>
/// Building of a player. No building exists yet, so BasePlayer.Buildings stays empty.
/// </summary>
public class BaseBuilding
{
}
