using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The save slots: slot 0 is the autosave, then the numbered slots 1 to 5. Each filled slot is a
/// file in Application.persistentDataPath; an empty slot has no file and no name.
/// </summary>
public class SaveCollections
{
    public List<SaveInfo> SavePositions;

    public void Load()
    {
        SavePositions = new List<SaveInfo>();
        for (int i = 0; i <= 5; i++)
        {
            SaveInfo save = new SaveInfo();
            save.ID = i;
            if (File.Exists(save.FileName))
                save.Name = File.ReadAllLines(save.FileName)[0];
            SavePositions.Add(save);
        }
    }

    public bool IsAutoSave
    {
        get { return !string.IsNullOrEmpty(AutoSave.Name); }
    }

    public SaveInfo AutoSave
    {
        get { return SavePositions[0]; }
    }

    public void SaveAutosave(GameManager gm)
    {
        SavePosition(AutoSave, gm);
    }

    /// <summary>
    /// Saves the battle: the campaign, the difficulty, the mission, the turn and every player's units.
    /// </summary>
    public void SavePosition(SaveInfo save, GameManager gm)
    {
        SavedBattle battle = new SavedBattle();
        battle.MissionID = gm.map.mission.ID;
        battle.TurnNumber = gm.TurnNumber;
        foreach (BasePlayer player in gm.Players)
        {
            foreach (BaseUnit unit in player.UnitManager.Units)
            {
                SavedUnit saved = new SavedUnit();
                saved.UnitID = unit.UnitID;
                saved.PlayerID = unit.PlayerID;
                saved.X = unit.Waypoint.X;
                saved.Z = unit.Waypoint.Z;
                saved.IsCoreUnit = unit.IsCoreUnit;
                saved.Stats = unit.Stats;
                battle.Units.Add(saved);
            }
        }
        Write(save, gm.map.mission.Name + " - turn " + gm.TurnNumber, gm.PlayerStats.Campaign, gm.PlayerStats.Difficulty, battle);
    }

    public void SavePosition(SaveInfo save, Campaign campaign)
    {
        PlayerCampaignStats stats = (PlayerCampaignStats)Object.FindObjectsOfType(typeof(PlayerCampaignStats))[0];
        Write(save, "Campaign - level " + campaign.Level, campaign, stats.Difficulty, null);
    }

    public void Delete(SaveInfo save)
    {
        File.Delete(save.FileName);
        save.Name = null;
        save.SaveContent = null;
    }

    /// <summary>
    /// Writes the name on the file's first line and the SavedGame XML after it.
    /// </summary>
    private void Write(SaveInfo save, string name, Campaign campaign, DifficultyEnum difficulty, SavedBattle battle)
    {
        SavedGame game = new SavedGame();
        game.Campaign = campaign;
        game.Difficulty = difficulty;
        game.Battle = battle;
        StringWriter writer = new StringWriter();
        SavedGame.Serializer.Serialize(writer, game);
        save.Name = name;
        save.SaveContent = writer.ToString();
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(save.FileName, save.Name + "\n" + save.SaveContent);
    }
}

public class SaveInfo
{
    public int ID;
    public string Name;
    public string SaveContent;

    public string FileName
    {
        get { return Path.Combine(Application.persistentDataPath, "save" + ID + ".xml"); }
    }

    /// <summary>
    /// Reads the slot's content, everything after the name's line.
    /// </summary>
    public void Load()
    {
        string text = File.ReadAllText(FileName);
        SaveContent = text.Substring(text.IndexOf('\n') + 1);
    }
}

/// <summary>
/// A save's content. Battle is null for a save made on the campaign screen.
/// </summary>
public class SavedGame
{
    public static XmlSerializer Serializer = new XmlSerializer(typeof(SavedGame));

    public Campaign Campaign;
    public DifficultyEnum Difficulty;
    public SavedBattle Battle;
}

public class SavedBattle
{
    public int MissionID;
    public int TurnNumber;
    public List<SavedUnit> Units = new List<SavedUnit>();
}

/// <summary>
/// A unit of a saved battle: its type, owner, tile and stats (strength, ammo, flags, XP).
/// </summary>
public class SavedUnit
{
    public int UnitID;
    public int PlayerID;
    public int X;
    public int Z;
    public bool IsCoreUnit;
    public CurrentUnitsStats Stats;
}
