using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as a player does, through the host's own commands. Each Start is a new run of
/// the program; a run that keeps the data folder sees the settings and saves of the run before.
/// </summary>
static class Play
{
    public static void Start(bool isEditor = false, string data = null)
    {
        Engine.Reset();
        Application.isEditor = isEditor;
        Application.persistentDataPath = data ?? Directory.CreateTempSubdirectory("hexwar").FullName;
        Program.Start();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    /// <summary>Presses a button that must be on the screen.</summary>
    public static void Click(string caption)
    {
        Assert.True(Button(caption), "no button " + caption + " on the screen");
        Program.Command("click " + caption);
    }

    public static bool Shows(string text)
    {
        return GUI.Drawn.Exists(r => r.Kind != "button" && r.Text == text);
    }

    public static bool Button(string caption)
    {
        return GUI.Drawn.Exists(r => r.Kind == "button" && r.Text.Trim() == caption);
    }

    public static GameManager Game
    {
        get { return GameObject.Find("Game").GetComponent<GameManager>(); }
    }

    public static PlayerCampaignStats Stats
    {
        get { return GameObject.Find("PlayerStatsCampaignLoaded").GetComponent<PlayerCampaignStats>(); }
    }

    /// <summary>A new game from the main menu to the first turn of the first mission.</summary>
    public static void ToBattle(bool isEditor = false, string data = null)
    {
        Start(isEditor, data);
        Click("Start new game");
        Do("wait 60");
        Click("Continue");
        Click("Launch mission");
        Do("wait 2");
        Click("OK");
        Click("Start turn");
    }

    public static BaseUnit UnitOn(string tile)
    {
        return GameObject.Find("Waypoint-" + tile).GetComponent<Waypoint>().Unit;
    }
}
