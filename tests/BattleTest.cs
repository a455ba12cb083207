using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTest
{
    static GameManager G
    {
        get { return Play.Game; }
    }

    static void Sees(params string[] texts)
    {
        foreach (string text in texts)
            Assert.True(Play.Shows(text), "not shown: " + text);
    }

    static void Kill(int player)
    {
        UnitManager units = G.Players[player - 1].UnitManager;
        foreach (BaseUnit unit in new List<BaseUnit>(units.Units))
            units.RemoveUnit(unit);
    }

    /// End turn, then frames until the bot has played and the human's turn banner is up.
    static void EndTurn()
    {
        Play.Click("End turn");
        for (int i = 0; i < 3000 && !(G.CurrentPlayer is Player); i++)
            Engine.Frame();
        Play.Do("wait 1");
    }

    static void SaveInSlot()
    {
        Play.Click("Menu");
        Play.Click("Save game");
        Play.Click("- empty slot -");
    }

    static void Load(string slot)
    {
        Play.Click("Load game");
        Play.Click(slot);
        Play.Do("wait 1");
        Play.Click("Start turn");
    }

    /// Turn, credits, difficulty, units and held tiles, then each unit: owner, type, tile (held, stood on), strength, flags, XP, core, ammo.
    static string Board()
    {
        string s = string.Join(" ", G.TurnNumber, Play.Stats.Campaign.Credits, Play.Stats.Difficulty, Object.FindObjectsOfType(typeof(BaseUnit)).Length,
            G.map.waypointMap.Waypoints.FindAll(w => w.Unit != null).Count);
        foreach (BasePlayer p in G.Players)
            foreach (BaseUnit u in p.UnitManager.Units)
                s += string.Join(" ", "\n", u.PlayerID, u.Unit.Name, u.Waypoint.name, u.Waypoint.Unit == u, u.transform.position == u.Waypoint.transform.position,
                    u.Stats.CurrentStats, u.Stats.IsMoved, u.Stats.IsAttacked, u.Stats.IsRepair, u.Stats.XPLevel, u.IsCoreUnit, u.Stats.AmmoStats[0].CurrentAmount);
        return s;
    }

    /// A weakened enemy, a destroyed one, credits, difficulty and a moved tank, saved in slot 1. Returns the board.
    static string MoveAndSave()
    {
        Play.UnitOn("X6-Z5").Stats.CurrentStats = 7;
        G.Players[1].UnitManager.RemoveUnit(Play.UnitOn("X7-Z4"));
        Play.Stats.Campaign.Credits = 40;
        Play.Stats.Difficulty = DifficultyEnum.Normal;
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X3-Z3", "wait 2");
        SaveInSlot();
        return Board();
    }

    /// Launch mission on Hard: the mission screen with its conditions; OK: the turn banner with the turn's message;
    /// the bot gets the Hard artillery (units for Normal come on Normal and Hard, for Hard on Hard only).
    [Fact]
    public void MissionScreenThenTurnBanner()
    {
        Play.Start();
        Play.Click("Start new game");
        Play.Do("wait 60");
        Play.Click("Continue");
        Play.Click("Change");
        Play.Click("Change");
        Play.Click("Launch mission");
        Play.Do("wait 2");
        Sees("Mission: Beachhead", "- capture all enemy bases", "OR kill all units", "- more than 12 turns", "OR all your units lost");
        Play.Click("OK");
        Sees("Turn: 1", "Move out and take the enemy base in the east.");
        Play.Click("Start turn");
        Assert.Equal(GameStatusEnum.Turn, G.Status);
        Assert.True(Play.Button("End turn"));
        Assert.Equal(DifficultyEnum.Hard, ((Bot)G.Players[1]).Difficulty);
        Assert.Equal(4, G.Players[1].UnitManager.Units.Count);
        Play.Stats.Difficulty = DifficultyEnum.Normal;
        Assert.True(Play.Stats.IsForThisDifficulty(DifficultyEnum.Normal) && !Play.Stats.IsForThisDifficulty(DifficultyEnum.Hard));
    }

    /// Clicks: an enemy with nothing selected goes to the bottom bar, an own unit is selected, a far tile is ignored,
    /// a reached tile is moved to, an enemy in reach is attacked through PreBattle, Battle and AfterBattle.
    [Fact]
    public void ClicksSelectMoveAndAttack()
    {
        Play.ToBattle();
        BaseUnit fighter = Play.UnitOn("X3-Z2");
        BaseUnit enemy = Play.UnitOn("X6-Z5");
        Play.Do("map Waypoint-X6-Z5");
        Assert.Same(enemy, G.gameCamera.EnemyUnit);
        Play.Do("map Waypoint-X3-Z2", "map Waypoint-X8-Z6", "wait 2");
        Assert.Same(fighter, G.Players[0].UnitManager.SelectedUnit);
        Assert.Same(fighter, Play.UnitOn("X3-Z2"));
        Play.Do("map Waypoint-X5-Z5", "wait 2");
        Assert.Same(fighter, Play.UnitOn("X5-Z5"));
        enemy.Stats.CurrentStats = 1;
        Play.Do("map Waypoint-X6-Z5");
        List<GameStatusEnum> seen = new List<GameStatusEnum> { G.Status };
        for (int i = 0; i < 200; i++, Engine.Frame())
            if (seen[seen.Count - 1] != G.Status)
                seen.Add(G.Status);
        Assert.Equal(new List<GameStatusEnum> { GameStatusEnum.PreBattle, GameStatusEnum.Battle, GameStatusEnum.AfterBattle, GameStatusEnum.Turn }, seen);
        Assert.True(enemy == null);
        Assert.Null(Play.UnitOn("X6-Z5"));
        Assert.Equal(2, G.Players[1].UnitManager.Units.Count);
        Assert.True(fighter.Stats.IsAttacked);
    }

    /// Detail slides the unit page in; a right click slides it out and keeps the selection, a second drops it.
    [Fact]
    public void DetailShowsTheUnitPage()
    {
        Play.ToBattle();
        Play.Do("map Waypoint-X2-Z3");
        Play.Click("Detail");
        Assert.Equal(UnitPageEnum.HiddenToVisible, G.UnitPageStatus);
        Play.Do("wait 1");
        Assert.Equal(UnitPageEnum.Visible, G.UnitPageStatus);
        Sees("Tank (core unit)", "Type: Main battle tank");
        Assert.Single(Object.FindObjectsOfType(typeof(DetailRotation)));
        Play.Do("right", "wait 1");
        Assert.Equal(UnitPageEnum.Hidden, G.UnitPageStatus);
        Assert.Empty(Object.FindObjectsOfType(typeof(DetailRotation)));
        Assert.NotNull(G.Players[0].UnitManager.SelectedUnit);
        Play.Do("right");
        Assert.Null(G.Players[0].UnitManager.SelectedUnit);
    }

    /// Refill on the own base costs 5 credits; Cancel gives them back and the turn's move stays used.
    [Fact]
    public void RefillAndCancel()
    {
        Play.ToBattle();
        BaseUnit tank = Play.UnitOn("X2-Z3");
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X2-Z2", "wait 2");
        tank.Stats.CurrentStats = 5;
        tank.DetermineUnitRefill();
        Play.Do("map Waypoint-X2-Z2");
        Play.Click("Refill");
        Assert.Equal(-5, Play.Stats.Campaign.Credits);
        Assert.True(tank.Stats.IsRepair && tank.Stats.IsAttacked);
        Play.Click("Cancel");
        Assert.Equal(0, Play.Stats.Campaign.Credits);
        Assert.False(tank.Stats.IsRepair || tank.Stats.IsAttacked);
        Assert.True(tank.Stats.IsMoved);
    }

    /// End turn: the bot moves toward the player's base, a weak tank goes to its base to repair, the bot ends its turn;
    /// next turn the tank, weak again, repairs where it stands and the bot waits on it before its next action.
    [Fact]
    public void EndTurnLetsTheBotPlay()
    {
        Play.ToBattle();
        BaseUnit tank = Play.UnitOn("X6-Z5");
        BaseUnit weak = Play.UnitOn("X7-Z4");
        weak.Stats.CurrentStats = 2;
        EndTurn();
        Sees("Turn: 2", "Enemy tanks are heading for our base.");
        Assert.Equal(GameStatusEnum.StartTurn, G.Status);
        Assert.True(tank.Stats.IsMoved);
        Assert.True(tank.Waypoint.X < 6);
        Assert.Same(weak, Play.UnitOn("X7-Z5"));
        Assert.True(weak.Stats.IsRepair);
        Assert.False(G.Players[1].IsActive);
        Play.Click("Start turn");
        Assert.Equal(GameStatusEnum.Turn, G.Status);
        GUI.Press("End turn");
        Engine.Frame();
        weak.Stats.CurrentStats = 2;
        Engine.Frame();
        Assert.True(weak.Stats.IsRepair);
        Assert.Equal(BotStatusTurn.ActiveUnit, ((Bot)G.Players[1]).Status);
    }

    /// A bot unit with an enemy in its reach attacks it from where it stands.
    [Fact]
    public void BotAttacksAnEnemyInReach()
    {
        Play.ToBattle();
        BaseUnit ship = Play.UnitOn("X7-Z1");
        BaseUnit sub = Play.UnitOn("X8-Z3");
        Play.Do("map Waypoint-X7-Z1", "map Waypoint-X8-Z2", "wait 2");
        EndTurn();
        Assert.Same(sub, Play.UnitOn("X8-Z3"));
        Assert.True(sub.Stats.IsAttacked);
        Assert.Equal(8, ship.Stats.CurrentStats);
    }

    /// Save game from the in-game menu: the slot is named for the mission and turn, and play goes on.
    [Fact]
    public void SaveGameFromTheMenu()
    {
        Play.ToBattle();
        SaveInSlot();
        Assert.Equal(GameStatusEnum.Turn, G.Status);
        Assert.Equal("Beachhead - turn 1", Play.Stats.Saves.SavePositions[1].Name);
        Play.Click("Menu");
        Play.Click("Save game");
        Assert.True(Play.Button("Beachhead - turn 1"));
    }

    /// Victory pays the reward and leads to the next mission; after the last one, Victory! and the main menu.
    [Fact]
    public void VictoryLeadsOnToTheEnd()
    {
        Play.ToBattle();
        Kill(2);
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X3-Z3", "wait 2");
        Sees("Victory", "Reward: 300");
        Play.Click("OK");
        Assert.Equal(300, Play.Stats.Campaign.Credits);
        Assert.Equal(2, Play.Stats.Campaign.Level);
        Assert.Equal(new List<int> { 1, 5 }, Play.Stats.Campaign.CoreUnits.ConvertAll(c => c.ID));
        Sees("Iron Coast");
        Play.Click("Launch mission");
        Play.Do("wait 2");
        Play.Click("OK");
        Play.Click("Start turn");
        Kill(2);
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X3-Z3", "wait 2");
        Sees("Reward: 500");
        Play.Click("OK");
        Sees("Victory!");
        Assert.Equal(800, Play.Stats.Campaign.Credits);
        Play.Click("OK");
        Assert.True(Play.Button("Start new game"));
    }

    /// A victory in the bot's turn (its last unit dies attacking) shows the victory screen.
    [Fact]
    public void VictoryInTheBotsTurn()
    {
        Play.ToBattle();
        BaseUnit sub = Play.UnitOn("X8-Z3");
        sub.Stats.CurrentStats = 1;
        G.Players[1].UnitManager.RemoveUnit(Play.UnitOn("X6-Z5"));
        G.Players[1].UnitManager.RemoveUnit(Play.UnitOn("X7-Z4"));
        Play.Do("map Waypoint-X7-Z1", "map Waypoint-X8-Z2", "wait 2");
        Play.Click("End turn");
        Play.Do("wait 30");
        Assert.True(sub == null);
        Sees("Victory", "Reward: 300");
    }

    /// Playing past the turn limit loses the mission; OK returns to the main menu.
    [Fact]
    public void DefeatPastTheTurnLimit()
    {
        Play.ToBattle();
        for (int turn = 1; turn <= 12; turn++)
        {
            EndTurn();
            Play.Click("Start turn");
        }
        Assert.Equal(13, G.TurnNumber);
        Sees("Defeat");
        Play.Click("OK");
        Assert.True(Play.Button("Start new game"));
    }

    /// When the mission is both won and lost, the victory counts.
    [Fact]
    public void ValidateVictoryOutweighsDefeat()
    {
        Play.ToBattle();
        MissionXML mission = new MissionXML();
        mission.AddDefaultCondition();
        G.Players[0].UnitManager.Units.Clear();
        G.Players[1].UnitManager.Units.Clear();
        Assert.Equal(GameStatusEnum.GameWin, mission.Validate(G));
    }

    /// The autosave (slot 0) follows Start turn; in the editor it follows End turn instead.
    [Fact]
    public void AutosaveAfterStartTurnOrInTheEditorEndTurn()
    {
        Play.ToBattle();
        Assert.Equal("Beachhead - turn 1", Play.Stats.Saves.AutoSave.Name);
        Play.ToBattle(true);
        ((Bot)G.Players[1]).IsDebugLogMode = false;
        Assert.False(Play.Stats.Saves.IsAutoSave);
        Play.Click("End turn");
        Assert.Equal("Beachhead - turn 1", Play.Stats.Saves.AutoSave.Name);
    }

    /// A battle saved, then loaded from the main menu of a new run: the same board, the move still used after Start turn.
    [Fact]
    public void LoadSavedBattleFromTheMainMenu()
    {
        Play.ToBattle();
        string data = Application.persistentDataPath;
        string board = MoveAndSave();
        Play.Start(false, data);
        Load("Beachhead - turn 1");
        Assert.Equal(board, Board());
        Assert.True(Play.UnitOn("X3-Z3").Stats.IsMoved);
    }

    /// A unit offered Refill when the battle was saved is offered it again after the load.
    [Fact]
    public void LoadedBattleKeepsTheRefillOffer()
    {
        Play.ToBattle();
        string data = Application.persistentDataPath;
        Play.Do("map Waypoint-X2-Z3", "map Waypoint-X2-Z2", "wait 2");
        Play.UnitOn("X2-Z2").Stats.CurrentStats = 5;
        SaveInSlot();
        Play.Start(false, data);
        Load("Beachhead - turn 1");
        Play.Do("map Waypoint-X2-Z2");
        Assert.True(Play.Button("Refill"));
    }

    /// The autosave of turn 2, after the bot's moves, loaded from the main menu at its turn banner.
    [Fact]
    public void LoadAutosave()
    {
        Play.ToBattle();
        string data = Application.persistentDataPath;
        EndTurn();
        Play.Click("Start turn");
        string board = Board();
        Play.Start(false, data);
        Play.Click("Load game");
        Play.Click("- AUTOSAVE -");
        Play.Do("wait 1");
        Sees("Turn: 2", "Enemy tanks are heading for our base.");
        Play.Click("Start turn");
        Assert.Equal(board, Board());
    }

    /// A battle save loaded through the in-game menu of another battle.
    [Fact]
    public void LoadFromInsideAnotherBattle()
    {
        Play.ToBattle();
        string data = Application.persistentDataPath;
        string board = MoveAndSave();
        Play.ToBattle(false, data);
        Play.Click("Menu");
        Load("Beachhead - turn 1");
        Assert.Equal(board, Board());
    }
}
