/*
 * Holds the match state for one mission: the player list, the current player, the turn number and
 * a game status. Update moves that status through a timed battle sequence. Prepare must run first;
 * it resets that state and loads icon textures and sound clips. A battle starts when PrepareBattle
 * sets PreBattle and spawns gun effects. After a wait, Battle calls the current player's
 * UnitManager.AttackProcess once, and AfterBattle waits again before CheckGame asks the mission
 * for the next status. EndOfTurn and NextPlayer rotate through Players, and StartTurn resets
 * per-turn state. Settings always comes from the campaign stats, so PlayerStats must be set before
 * anything reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public enum GUITurnStatusEnum
{
    None,
    DisplayTurn
}

public enum GameStatusEnum
{
    MissionInfo,
    StartTurn,
    CreateUnit,
    Turn,
    PreBattle,
    Battle,
    AfterBattle,
    GameWin,
    GameLose,
    MainMenu,
    TotalVictory
}

public enum UnitPageEnum
{
    Hidden,
    VisibleToHidden,
    Visible,
    HiddenToVisible,
    /// <summary>
    /// Group0 has the same underlying value as Hidden, so the two compare equal.
    /// </summary>
    Group0 = Hidden
}

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public List<BasePlayer> Players;    
    [HideInInspector]
    public Map map;
    public BasePlayer CurrentPlayer;
    public int TurnNumber;
    public GameStatusEnum Status;
    public Vector3 CameraPosition = Vector3.zero;

    public static GeneralData Data;
    [HideInInspector]
    public GameCamera gameCamera;
    [HideInInspector]
    public string EventsMessage;
    public UnitPageEnum UnitPageStatus;
    public bool OnMapGUIInfo;

    /// <summary>
    /// Status starts at MissionInfo and TurnNumber at 1; Data is static, so a new GeneralData
    /// replaces the one shared by all instances.
    /// </summary>
    public void Prepare()
    {
        Border = GameObject.Find("Borders");
        Players = new List<BasePlayer>();
        Data = new GeneralData();
        TurnNumber = 1;
        CameraPosition = Vector3.zero;
        TurnStatusGUI = GUITurnStatusEnum.None;
        Status = GameStatusEnum.MissionInfo;
        map.gameManager = this;
        Move = (Texture2D)Resources.Load("GUI/Icon/Move");
        Attack = (Texture2D)Resources.Load("GUI/Icon/Attack");
        MoveAndAttack = (Texture2D)Resources.Load("GUI/Icon/Both");
        Repair = (Texture2D)Resources.Load("GUI/Icon/Repair");
        Explosion = (AudioClip)Resources.Load("Sounds/Explosion");
        ExplosionSubmarine = (AudioClip)Resources.Load("Sounds/ExplosionSubmarine");
        LoadSounds();
    }

    [HideInInspector]
    public GUITurnStatusEnum TurnStatusGUI;
    [HideInInspector]
    public GameGUI gui;

    private void LoadSounds()
    {
        // The list is rebuilt in this order, so Missile1 is at index 0, which SoundByType uses as
        // its fallback.
        Sounds = new List<SoundInfo>();
        LoadSound(SoundTypeEnum.Missile1);
        LoadSound(SoundTypeEnum.Missile2);
        LoadSound(SoundTypeEnum.Missile3);
        LoadSound(SoundTypeEnum.SoftGun);
        LoadSound(SoundTypeEnum.TankGun);
    }

    private void LoadSound(SoundTypeEnum type)
    {
        SoundInfo item = new SoundInfo();
        item.Type = type;
        // Each clip is loaded from Sounds/ plus the enum member's name.
        item.Clip = (AudioClip)Resources.Load("Sounds/" + type.ToString());
        Sounds.Add(item);
    }

    /// <summary>
    /// Scans every GameObject in the scene. Player 1's units are always kept; other units are kept
    /// only if their difficulty matches, and the rest are deactivated.
    /// </summary>
    public void LoadDefaultUnits()
    {
        foreach (GameObject gameObject in GameObjects)
        {
            BaseUnit unit = gameObject.GetComponent<BaseUnit>();
            if (unit == null)
                continue;
            if (PlayerStats.IsForThisDifficulty(unit.Difficulty) || unit.PlayerID == 1)
            {
                AddUnitToPlayer(unit);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // Recomputed every frame, so the tooltip flag follows the page and status without any
        // other code setting it.
        OnMapGUIInfo = IsUnitTooltip;
        switch (Status)
        {
            case GameStatusEnum.PreBattle:
                {
                    // PreBattle waits preBattleTimer seconds (1 by default) before the battle
                    // resolves; in test mode it moves on at once.
                    currentTimer += Time.deltaTime;
                    if (currentTimer > preBattleTimer || Settings.IsTestMode)
                    {
                        Status = GameStatusEnum.Battle;
                    }
                }
                break;
            case GameStatusEnum.Battle:
                {
                    // Battle lasts a single frame: losses are applied once, then the timer is
                    // reset for the after-battle wait.
                    CurrentPlayer.UnitManager.AttackProcess(this);
                    currentTimer = 0;
                    Status = GameStatusEnum.AfterBattle;
                }
                break;
            case GameStatusEnum.AfterBattle:
                {
                    // A short battle starts the wait at 0.8, leaving about 0.2 of the 1-second
                    // afterBattleTimer; the flag is cleared so only this battle is shortened.
                    if (IsShortBattle)
                    {
                        currentTimer = 0.8f;
                        IsShortBattle = false;
                    }

                    currentTimer += Time.deltaTime;
                    if (currentTimer > afterBattleTimer || Settings.IsTestMode)
                    {
                        CheckGame();
                    }
                }
                break;
        }
    }
    
    public void CheckGame()
    {
        // The mission decides the next status; the campaign reward is computed only when that
        // status is GameWin.
        Status = map.mission.Validate(this);
        if (Status == GameStatusEnum.GameWin)
        {
            PlayerStats.CalculateReward(this);
        }
    }

    public GameObject[] GameObjects
    {
        // Each read searches the whole scene again.
        get { return FindObjectsOfType(typeof(GameObject)) as GameObject[]; }
    }

    public void PrepareBattle()
    {
        Status = GameStatusEnum.PreBattle;
        currentTimer = 0;
        // Damage is computed here, before PreBattle's wait, so unitDamage already says whether the
        // defender fires back when the second gun effect is placed.
        CurrentPlayer.UnitManager.CalculateBattle(this);
        Vector3 pos;
        GameObject gunEffect;

        gunEffect = (GameObject)Instantiate(map.GunEffect);
        pos = CurrentPlayer.UnitManager.attacker.transform.position;
        // Effects are raised 2 units above the unit's position and take its rotation.
        pos.y += 2;
        gunEffect.transform.position = pos;
        gunEffect.transform.rotation = CurrentPlayer.UnitManager.attacker.transform.rotation;
        
        if (CurrentPlayer.UnitManager.unitDamage.IsDefenderShooting)
        {
            gunEffect = (GameObject)Instantiate(map.GunEffect);
            pos = CurrentPlayer.UnitManager.unitTarget.Unit.transform.position;
            pos.y += 2;
            gunEffect.transform.position = pos;
            gunEffect.transform.rotation = CurrentPlayer.UnitManager.unitTarget.Unit.transform.rotation;
        }
    }

    public AudioClip SoundByType(SoundTypeEnum type)
    {
        foreach (SoundInfo item in Sounds)
        {
            if (item.Type == type)
                return item.Clip;
        }
        // An unknown type falls back to the first loaded clip.
        return Sounds[0].Clip;
    }

    public GlobalSettings Settings
    {
        get
        {
            return PlayerStats.Campaign.Settings;
        }
    }

    /// <summary>
    /// The unit is attached to the first player whose PlayerID matches; with no match it is left
    /// untouched and in no UnitManager.
    /// </summary>
    public void AddUnitToPlayer(BaseUnit unit)
    {
        foreach (BasePlayer p in Players)
        {
            if (unit.PlayerID == p.PlayerID)
            {
                unit.player = p;
                p.gm = this;
                unit.map = map;
                unit.Init(false);
                unit.gameObject.layer = 0;
                unit.Stats.player = p;
                p.UnitManager.Units.Add(unit);
                break;
            }
        }
    }

    public void EndOfTurn()
    {
        if (CurrentPlayer is Player)
        {
            // Only a human player's camera position is saved, so it can be restored when that
            // player's next turn starts.
            CameraPosition = Camera.main.transform.position;
        }
        NextPlayer();
        
        Status = GameStatusEnum.StartTurn;
    }

    private void NextPlayer()
    {
        CurrentPlayer.IsActive = false;
        // Finds the current player's index. From the last index it wraps to Players[0] and adds
        // one to TurnNumber; for example, with two players index 1 becomes 0 and turn 3 becomes 4.
        int i = 0;
        foreach (BasePlayer player in Players)
        {
            if (player == CurrentPlayer)
            {
                break;
            }
            i++;
        }
        if (i == Players.Count - 1)
        {
            CurrentPlayer = Players[0];
            TurnNumber++;
        }
        else
        {
            CurrentPlayer = Players[i + 1];
        }
        CurrentPlayer.IsActive = true;
        // Bots start their turn here at once; for player 1, the turn's mission events are loaded
        // into EventsMessage.
        if (CurrentPlayer is Bot)
        {
            StartTurn();
        }

        if (CurrentPlayer.PlayerID == 1)
        {
            DoEvents();
        }
    }

    public void DoEvents()
    {
        // The message is cleared before each lookup, so an old message never carries into a turn
        // without events.
        EventsMessage = string.Empty;
        List<ActionEvent> events = map.mission.EventsByTurn(TurnNumber);
        if (events.Count > 0)
            DoEvents(events);
    }

    public void StartTurn()
    {
        // The unit detail page is hidden at every turn start.
        UnitPageStatus = UnitPageEnum.Hidden;
        if (CurrentPlayer.PlayerID == 1)
        {
            // For player 1, Status comes from the mission check instead of being set to Turn, and
            // the saved camera position is restored after the first turn.
            CheckGame();
            if (TurnNumber > 1 && CameraPosition != Vector3.zero)
                Camera.main.transform.position = CameraPosition;
        }
        else
            Status = GameStatusEnum.Turn;
        // When the game has just been loaded, the player's own StartTurn is skipped once, and the
        // flag is then cleared.
        if (!PlayerStats.IsLoad)
            CurrentPlayer.StartTurn();
        PlayerStats.IsLoad = false;
        map.CalculateViewRange(CurrentPlayer.TeamID);
    }

    private void DoEvents(List<ActionEvent> events)
    {
        foreach (ActionEvent item in events)
        {
            // Only the first InfoMessage of the turn is kept; any later events in the list are
            // ignored.
            if (item.EventType == EventTypeEnum.InfoMessage)
            {
                EventsMessage = item.Message;
                return;
            }
        }
    }

    private bool IsUnitTooltip
    {
        get
        {
            if (UnitPageStatus != UnitPageEnum.Hidden)
                return false;
            // The tooltip shows only while the detail page is Hidden and the game is in a turn or
            // in one of the three battle phases.
            if (Status == GameStatusEnum.AfterBattle || Status == GameStatusEnum.Battle || Status == GameStatusEnum.PreBattle || Status == GameStatusEnum.Turn)
            {
                return true;
            }
            return false;
        }
    }

    public void ChangeBorder()
    {
        // Toggles the saved setting and shows or hides the Borders object to match; Border comes
        // from Prepare.
        Settings.IsBorder = !Settings.IsBorder;
        Border.SetActive(Settings.IsBorder);
    }
    
    public void ChangeSoundVolume()
    {
        // The manager's audio source and the camera's both take the sound-effect volume; music is
        // on the map's source.
        audio.volume = Settings.CalculateVolume(Settings.SoundVolume);
        gameCamera.audio.volume = Settings.CalculateVolume(Settings.SoundVolume);
    }
    
    public void ChangeMusicVolume()
    {
        map.audio.volume = Settings.CalculateVolume(Settings.MusicVolume);
    }

    /// <summary>
    /// Returns false for an ID not in Players, as well as for players outside team 1.
    /// </summary>
    public bool IsFirstTeam(int playerID)
    {
        foreach (BasePlayer item in Players)
        {
            if (item.PlayerID == playerID)
            {
                if (item.TeamID == 1)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns player IDs, not players, in Players order; an unknown team gives an empty list.
    /// </summary>
    public List<int> TeamMembers(int teamID)
    {
        List<int> members = new List<int>();
        foreach (BasePlayer item in Players)
        {
            if (item.TeamID == teamID)
                members.Add(item.PlayerID);
        }
        return members;
    }

    #region texture

    [HideInInspector]
    public Texture2D Move;
    [HideInInspector]
    public Texture2D Attack;
    [HideInInspector]
    public Texture2D Repair;
    [HideInInspector]
    public Texture2D MoveAndAttack;
    #endregion

    [HideInInspector]
    public PlayerCampaignStats PlayerStats;

    /// <summary>
    /// Shared by the PreBattle and AfterBattle waits; PrepareBattle and the Battle step reset it to
    /// zero.
    /// </summary>
    float currentTimer;
    float preBattleTimer = 1f;
    float afterBattleTimer = 1f;

    [HideInInspector]
    public AudioClip Explosion;
    [HideInInspector]
    public AudioClip ExplosionSubmarine;
    [HideInInspector]
    public List<SoundInfo> Sounds;

    [HideInInspector]
    public GameObject Border;

    public bool IsShortBattle;
}
