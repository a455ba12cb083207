/*
 * Drives the menus the way a player does through Play, reading what was drawn from GUI.Drawn,
 * where each entry has a Kind, Text and Rect. The tests cover the main menu layout and the intro,
 * the campaign tabs, difficulty, and editor-only keys. They also cover saving, loading and
 * deleting slots across restarts, the credits, exiting, spending a mission reward, and battle
 * options that persist. Restart reuses the previous data folder, which is how a save or a setting
 * is shown to outlive a run.
 */
using UnityEngine;
using Xunit;

public class MenusTest
{
    /// <summary>A new game through the main menu, the intro skipped with a click on the picture.</summary>
    static void NewGame(bool isEditor = false)
    {
        Play.Start(isEditor);
        Play.Click("Start new game");
        Play.Do("tap 500 300");
    }

    /// <summary>
    /// Returns the top edge of the first drawn item with this exact text. Comparing it before and
    /// after a drag measures how far a list scrolled.
    /// </summary>
    static float Y(string text)
    {
        return GUI.Drawn.Find(r => r.Text == text).Rect.y;
    }

    /// <summary>Taps the n-th button with this caption.</summary>
    static void Tap(string caption, int n)
    {
        Rect r = GUI.Drawn.FindAll(b => b.Kind == "button" && b.Text == caption)[n].Rect;
        Play.Do("tap " + ((int)r.x + 1) + " " + ((int)r.y + 1));
    }

    /// <summary>
    /// Passing the current data folder lets the new run read the saves and settings of the run
    /// before.
    /// </summary>
    static void Restart()
    {
        Play.Start(false, Application.persistentDataPath);
    }

    [Fact]
    public void MainMenuIsShown()
    {
        Play.Start();
        Assert.True(Play.Shows("Conquer wars"));
        foreach (string b in new[] { "Start new game", "Load game", "Credits", "Exit game" })
            Assert.True(Play.Button(b), b);
        // The rect is recorded, the screen is widened to 2048 for a frame and then set back to
        // 1024. The button must come back to exactly the same rect.
        Rect r = GUI.Drawn.Find(b => b.Text == "Exit game").Rect;
        Screen.width = 2048;
        Engine.Frame();
        Screen.width = 1024;
        Engine.Frame();
        Assert.Equal(r, GUI.Drawn.Find(b => b.Text == "Exit game").Rect);
    }

    [Fact]
    /// <summary>A fresh campaign with the saved settings; the intro plays at the saved music volume to Continue.</summary>
    public void NewGamePlaysTheIntroToItsEndThenTheCampaignScreen()
    {
        Play.Start();
        // Credits are set to 99 here so that the 0 checked at the end shows a new game starts its
        // campaign afresh.
        Play.Stats.Campaign.Credits = 99;
        GlobalSettings g = new GlobalSettings();
        g.MusicVolume = SoundVolumeEnum.Off;
        SettingsSaveLoad.SaveSettings(g);
        Play.Click("Start new game");
        // Level 2 is where the intro plays. With music saved as Off, the intro's audio volume is
        // 0.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(SoundVolumeEnum.Off, Play.Stats.Campaign.Settings.MusicVolume);
        Assert.Equal(0f, GameObject.Find("Intro").audio.volume);
        // Continue is only offered once the intro has finished, which "wait 60" lets it do.
        Assert.False(Play.Button("Continue"));
        Play.Do("wait 60");
        Assert.NotNull(GameObject.Find("SecondParticle"));
        Play.Click("Continue");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Play.Shows("Beachhead"));
        Assert.Equal(0, Play.Stats.Campaign.Credits);
    }

    [Fact]
    public void ClickOnTheIntroGoesToTheCampaignScreen()
    {
        NewGame();
        Assert.True(Play.Shows("Beachhead"));
    }

    /// <summary>The tabs; the Upgrades list scrolls by 4 times the drag; N and C do nothing without --editor.</summary>
    [Fact]
    public void CampaignScreenTabsShowTheirContent()
    {
        NewGame();
        // Without editor mode, the N and C keys leave the screen on the first mission.
        Play.Do("key N", "key C");
        Assert.True(Play.Shows("Beachhead"));
        Assert.True(Play.Button("Launch mission"));
        Play.Click("Army");
        Assert.True(Play.Shows("Credits: 0"));
        Assert.False(Play.Button("Launch mission"));
        Play.Click("Upgrades");
        Assert.True(Play.Shows("Price: 100"));
        float y = Y("Tank armor");
        Play.Do("drag 40");
        // Dragging 40 scrolls the list by 160, four times the drag.
        Assert.Equal(y - 160, Y("Tank armor"));
        Play.Click("Menu");
        Assert.True(Play.Button("Save game") && Play.Button("Load game"));
        Assert.False(Play.Shows("Tank armor"));
        Play.Click("Mission");
        Assert.True(Play.Shows("Beachhead"));
    }

    [Fact]
    public void ChangeDifficultyCyclesBackToEasy()
    {
        NewGame();
        // Starting from Easy, three presses go Normal, Hard, and back to Easy.
        foreach (string d in new[] { "Normal", "Hard", "Easy" })
        {
            Play.Click("Change");
            Assert.True(Play.Shows("Difficulty: " + d), d);
        }
        Assert.Equal(DifficultyEnum.Easy, Play.Stats.Difficulty);
    }

    [Fact]
    public void EditorKeysSkipMissionAndAddCredits()
    {
        NewGame(true);
        // In editor mode, N skips to the next mission, and C raises credits from 0 to 5000.
        Play.Do("key N", "key C");
        Assert.True(Play.Shows("Iron Coast"));
        Play.Click("Army");
        Assert.True(Play.Shows("Credits: 5000"));
    }

    [Fact]
    public void SavedCampaignLoadsAfterRestart()
    {
        NewGame();
        // One press of Change sets Normal, which the loaded game must show again.
        Play.Click("Change");
        Campaign c = Play.Stats.Campaign;
        c.Level = 2;
        c.Credits = 700;
        c.Upgrades[0].Rank = 1;
        Play.Click("Menu");
        Play.Click("Save game");
        // A new game's stats object goes by this name.
        GameObject.Find("PlayerStatsCampaignLoaded").name = "PlayerCampaignStats";
        Play.Click("- empty slot -");
        Assert.True(Play.Button("Save game"));
        Restart();
        Play.Click("Load game");
        // A slot's caption carries the campaign level that was saved in it.
        Play.Click("Campaign - level 2");
        Assert.True(Play.Shows("Iron Coast"));
        Assert.True(Play.Shows("Difficulty: Normal"));
        Assert.Equal(700, Play.Stats.Campaign.Credits);
        Assert.Equal(1, Play.Stats.Campaign.Upgrades[0].Rank);
    }

    [Fact]
    public void DeleteEmptiesTheSlot()
    {
        NewGame();
        Play.Click("Menu");
        Play.Click("Save game");
        Play.Click("- empty slot -");
        Play.Click("Save game");
        Play.Click("Delete");
        Assert.False(Play.Button("Campaign - level 1"));
        // Empty-slot captions are drawn padded with spaces. Button trims before comparing, but
        // this count matches the padded text exactly, so all five slots are empty.
        Assert.Equal(5, GUI.Drawn.FindAll(r => r.Text == " - empty slot - ").Count);
        // After a restart the slot is still gone, so the deletion reached the data folder.
        Restart();
        Play.Click("Load game");
        Assert.False(Play.Button("Campaign - level 1"));
    }

    [Fact]
    public void CreditsAndBackToMenu()
    {
        Play.Start();
        Play.Click("Credits");
        Assert.True(Play.Shows("Made by: Alex Morgan"));
        Play.Click("Back to menu");
        Assert.True(Play.Button("Start new game"));
    }

    [Fact]
    public void ExitGameEndsTheProgram()
    {
        Play.Start();
        Play.Click("Exit game");
        Assert.True(Engine.IsQuit);
    }

    /// <summary>A won mission pays its reward; Increase rank and Upgrade spend it; the Army list scrolls.</summary>
    [Fact]
    public void WonMissionCreditsBuyRankAndUpgrade()
    {
        Play.ToBattle();
        // Clearing the only enemy base and then checking the game ends the mission as a win.
        GameObject.Find("Waypoint-X7-Z5").GetComponent<Waypoint>().IsEnemyBase = false;
        Play.Game.CheckGame();
        Play.Do("wait 1");
        Assert.True(Play.Shows("Reward: 300"));
        Play.Click("OK");
        Play.Click("Army");
        Assert.True(Play.Shows("Credits: 300"));
        CoreUnit tank = Play.Stats.Campaign.CoreUnits[0];
        int rank = tank.XPLevel;
        Play.Click("Increase rank");
        Assert.Equal(rank + 1, tank.XPLevel);
        // Raising the rank costs 40 (300 down to 260), and buying an upgrade then costs 100 (down
        // to 160), after which its price shows 200.
        Assert.True(Play.Shows("Credits: 260"));
        float y = Y("Jet fighter");
        Play.Do("drag 40");
        Assert.Equal(y - 160, Y("Jet fighter"));
        Play.Click("Upgrades");
        Play.Click("Upgrade");
        Assert.True(Play.Shows("Credits: 160"));
        Assert.True(Play.Shows("Bonus per upgrade: 20 (current bonus 20)"));
        Assert.True(Play.Shows("Price: 200"));
    }

    /// <summary>Menu button and Return to game; Escape and Options: each change saved at once, acting on the level, kept after a restart.</summary>
    [Fact]
    public void BattleOptionsAreSavedAndKept()
    {
        Play.ToBattle();
        Play.Click("Menu");
        Play.Click("Return to game");
        Assert.True(Play.Button("End turn"));
        Play.Do("key Escape");
        Play.Click("Options");
        // Index 0 is the sound Change button, 1 the music button and 2 the border button. The
        // first press of each gives High, and the second gives Off, with volume 0.
        Tap("Change", 0);
        Assert.Equal(SoundVolumeEnum.High, SettingsSaveLoad.GetSettings().SoundVolume);
        Tap("Change", 0);
        Assert.Equal(0f, Play.Game.audio.volume);
        Tap("Change", 1);
        Assert.Equal(SoundVolumeEnum.High, SettingsSaveLoad.GetSettings().MusicVolume);
        Tap("Change", 1);
        Assert.Equal(0f, Play.Game.map.audio.volume);
        Tap("Change", 2);
        Assert.False(SettingsSaveLoad.GetSettings().IsBorder);
        Assert.Null(GameObject.Find("Borders"));
        // The battle restarts with the same data folder, and the border and music settings are
        // still Off.
        Play.ToBattle(false, Application.persistentDataPath);
        Assert.False(Play.Game.Border.activeSelf);
        Assert.Equal(0f, Play.Game.map.audio.volume);
        Play.Do("key Escape");
        Play.Click("Options");
        Assert.True(Play.Shows("Sound: Off") && Play.Shows("Music: Off") && Play.Shows("Border :Off"));
    }
}
