using System.IO;
using UnityEngine;

/// <summary>
/// The player's campaign and choices, kept across levels on the object "PlayerStatsCampaignLoaded".
/// </summary>
public class PlayerCampaignStats : MonoBehaviour
{
    public Campaign Campaign;
    public DifficultyEnum Difficulty;
    /// <summary>
    /// Set when a battle's save is loaded: the battle's start then calls RestoreBattle, and
    /// GameManager.StartTurn clears it.
    /// </summary>
    public bool IsLoad;
    public int Reward;
    public SaveCollections Saves;
    /// <summary>
    /// The battle of the loaded save.
    /// </summary>
    public SavedBattle Battle;

    /// <summary>
    /// A fresh campaign: level 1, no credits, no core units, the player's settings.
    /// </summary>
    private void Awake()
    {
        Campaign = new Campaign();
        Campaign.Settings = SettingsSaveLoad.GetSettings();
    }

    /// <summary>
    /// Units for Easy are always there, for Normal on Normal and Hard, for Hard on Hard only.
    /// </summary>
    public bool IsForThisDifficulty(DifficultyEnum difficulty)
    {
        return difficulty <= Difficulty;
    }

    public void CalculateReward(GameManager gm)
    {
        Reward = gm.map.mission.Reward;
    }

    /// <summary>
    /// Pays the reward, records player 1's surviving core units with their XP and moves to the next
    /// mission: the campaign screen, or the total victory when no mission follows.
    /// </summary>
    public void FinishMisison(GameManager gm)
    {
        Campaign.Credits += Reward;
        foreach (BaseUnit unit in gm.Players[0].UnitManager.Units)
        {
            if (!unit.IsCoreUnit)
                continue;
            CoreUnit core = null;
            foreach (CoreUnit item in Campaign.CoreUnits)
            {
                if (item.ID == unit.UnitID)
                    core = item;
            }
            if (core == null)
            {
                core = new CoreUnit();
                core.ID = unit.UnitID;
                Campaign.CoreUnits.Add(core);
            }
            core.XPLevel = unit.Stats.XPLevel;
        }
        Campaign.Level++;
        if (Campaign.CurrentMission.ID == 0)
            gm.Status = GameStatusEnum.TotalVictory;
        else
            Application.LoadLevel(1);
    }

    public void StartNewGame()
    {
        Awake();
        Application.LoadLevel(2);
    }

    public void LaunchMission(MissionXML mission)
    {
        Application.LoadLevel(mission.BuildID);
    }

    /// <summary>
    /// Restores a save: a campaign's returns to the campaign screen, a battle's loads its mission's
    /// level, where RestoreBattle puts its units back.
    /// </summary>
    public void LoadGame(string content)
    {
        SavedGame game = (SavedGame)SavedGame.Serializer.Deserialize(new StringReader(content));
        Campaign = game.Campaign;
        Campaign.Settings = SettingsSaveLoad.GetSettings();
        Campaign.PrepareUpgrades();
        Difficulty = game.Difficulty;
        Battle = game.Battle;
        IsLoad = Battle != null;
        if (IsLoad)
            Application.LoadLevel(Storage.LoadById<MissionXML>(Battle.MissionID, new MissionXML()).BuildID);
        else
            Application.LoadLevel(1);
    }

    /// <summary>
    /// The saved units take the place of the level's own, and play resumes at the saved turn's
    /// banner. The players must exist.
    /// </summary>
    public void RestoreBattle(GameManager gm)
    {
        foreach (BaseUnit unit in FindObjectsOfType(typeof(BaseUnit)))
        {
            unit.gameObject.SetActive(false);
        }
        foreach (SavedUnit saved in Battle.Units)
        {
            foreach (BasePlayer player in gm.Players)
            {
                if (player.PlayerID != saved.PlayerID)
                    continue;
                player.UnitManager.SpawnUnit(saved.UnitID, gm.map.waypointMap.Waypoint(saved.X, saved.Z).transform.position);
                // SpawnUnit adds the unit to Units; AddUnitToPlayer adds it again once wired.
                BaseUnit unit = player.UnitManager.Units[player.UnitManager.Units.Count - 1];
                player.UnitManager.Units.Remove(unit);
                unit.IsCoreUnit = saved.IsCoreUnit;
                gm.AddUnitToPlayer(unit);
                for (int i = 0; i < saved.Stats.AmmoStats.Count; i++)
                {
                    saved.Stats.AmmoStats[i].AmmoStats = unit.Stats.AmmoStats[i].AmmoStats;
                }
                saved.Stats.player = player;
                unit.Stats = saved.Stats;
                unit.DetermineUnitRefill();
            }
        }
        gm.TurnNumber = Battle.TurnNumber;
        gm.Status = GameStatusEnum.StartTurn;
    }
}
