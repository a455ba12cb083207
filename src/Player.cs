using UnityEngine;

/// <summary>
/// The human player
/// </summary>
public class Player : BasePlayer
{
    /// <summary>
    /// Prepare player
    /// </summary>
    public void Prepare()
    {
        PrepareStats();
    }

    /// <summary>
    /// Starts the turn of each of the player's units
    /// </summary>
    public override void StartTurn()
    {
        UnitManager.StartTurn();
    }
}
