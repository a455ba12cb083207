using UnityEngine;

/// <summary>
/// Starts the battle and turns the human player's mouse clicks into unit commands.
/// </summary>
public class GameController : MonoBehaviour
{
    GameManager gameManager;
    GameCamera gameCamera;

    /// <summary>
    /// The battle's start, in the order GameManager.Prepare asks for: players are added between
    /// Prepare and LoadDefaultUnits.
    /// </summary>
    void Start()
    {
        Map map = GameObject.Find("Map").GetComponent<Map>();
        GameObject game = GameObject.Find("Game");
        gameManager = game.GetComponent<GameManager>();
        GameGUI gui = game.GetComponent<GameGUI>();
        CloudManager cloud = game.GetComponent<CloudManager>();
        gameCamera = Camera.main.GetComponent<GameCamera>();
        PlayerCampaignStats stats = GameObject.Find("PlayerStatsCampaignLoaded").GetComponent<PlayerCampaignStats>();

        map.Prepare();
        gameManager.map = map;
        gameManager.PlayerStats = stats;
        gameManager.gui = gui;
        gameManager.gameCamera = gameCamera;
        gameManager.Prepare();
        // The options apply from the start, as they stood when the program last saved them.
        gameManager.ChangeSoundVolume();
        gameManager.ChangeMusicVolume();
        gameManager.Border.SetActive(gameManager.Settings.IsBorder);

        Player human = new GameObject("Player1").AddComponent<Player>();
        human.PlayerID = 1;
        human.TeamID = 1;
        human.Prepare();
        AddPlayer(human);
        foreach (PlayerMission entry in map.mission.Players)
        {
            Bot bot = new GameObject("Player" + entry.PlayerID).AddComponent<Bot>();
            bot.PlayerID = entry.PlayerID;
            bot.TeamID = entry.TeamID;
            bot.Difficulty = stats.Difficulty;
            bot.Mission = entry;
            bot.Prepare();
            AddPlayer(bot);
        }

        if (stats.IsLoad)
            stats.RestoreBattle(gameManager);
        else
            gameManager.LoadDefaultUnits();
        map.FirstHide();
        gameManager.CurrentPlayer = gameManager.Players[0];
        gameManager.CurrentPlayer.IsActive = true;
        gameManager.DoEvents();

        gui.gameManager = gameManager;
        gui.gameController = this;
        gui.gameCamera = gameCamera;
        gui.Prepare();

        cloud.gameManager = gameManager;
        cloud.map = map;
        // The last tile lies in the last row, so its Z is the map's depth.
        cloud.maxZ = map.waypointMap.Waypoints[map.waypointMap.Waypoints.Count - 1].Position.z;
        cloud.EnableClouds();
    }

    void AddPlayer(BasePlayer player)
    {
        player.gm = gameManager;
        gameManager.Players.Add(player);
    }

    /// <summary>
    /// Mouse input, on the human player's turn only. A click on a tile stands for the unit on it.
    /// </summary>
    void Update()
    {
        if (!(gameManager.CurrentPlayer is Player) || gameManager.Status != GameStatusEnum.Turn)
            return;
        // The right button also works while the unit page is shown: it hides the page.
        if (Input.GetMouseButtonDown(1))
            RightButtonClick();
        RaycastHit hit;
        if (gameManager.UnitPageStatus != UnitPageEnum.Hidden || !Input.GetMouseButtonDown(0)
            || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            return;

        UnitManager units = gameManager.CurrentPlayer.UnitManager;
        BaseUnit selected = units.SelectedUnit;
        Waypoint tile = hit.transform.GetComponent<Waypoint>();
        BaseUnit unit = hit.transform.GetComponent<BaseUnit>();
        if (unit == null && tile != null)
            unit = tile.Unit;

        if (unit != null && unit.PlayerID == gameManager.CurrentPlayer.PlayerID)
            units.SelectUnit(unit);
        else if (unit != null && IsTarget(selected, unit))
            units.HumanPlayerAttack(unit);
        else if (unit != null)
            gameCamera.EnemyUnit = unit;
        else if (tile != null && IsReachable(selected, tile))
            selected.Move(tile);
    }

    bool IsTarget(BaseUnit selected, BaseUnit enemy)
    {
        if (selected == null)
            return false;
        foreach (UnitTarget target in selected.PossibleTargets)
        {
            if (target.Unit == enemy)
                return true;
        }
        return false;
    }

    bool IsReachable(BaseUnit selected, Waypoint tile)
    {
        return selected != null && !selected.Stats.IsMoved && selected.Reach().Contains(tile);
    }

    /// <summary>
    /// Hides a shown unit page, else drops the selection and the enemy shown in the bottom bar
    /// </summary>
    public void RightButtonClick()
    {
        UnitManager units = gameManager.CurrentPlayer.UnitManager;
        if (gameManager.UnitPageStatus != UnitPageEnum.Hidden)
        {
            gameCamera.HideDetailUnitCamera(units.SelectedUnit != null ? units.SelectedUnit : gameCamera.EnemyUnit);
        }
        else
        {
            units.DeselectUnit();
            gameCamera.EnemyUnit = null;
        }
    }
}
