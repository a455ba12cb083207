using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit on the map. It holds the waypoint it stands on (Waypoint.Unit), walks paths frame by
/// frame, and finds its moves and targets. Each kind moves over the links of its TargetType
/// (PathFinder.Links).
/// </summary>
public abstract class BaseUnit : MonoBehaviour
{
    public int PlayerID;
    public int UnitID;
    public int ActivateTurn;
    public bool IsCoreUnit;
    public bool IsIgnoreMoveCommand;
    public DifficultyEnum Difficulty;
    public BasePlayer player;
    public Map map;
    public UnitXML Unit;
    public CurrentUnitsStats Stats;
    public Waypoint Waypoint;
    public UnitStatusEnum Status;
    public List<UnitTarget> PossibleTargets = new List<UnitTarget>();
    public bool CanRefill;

    /// <summary>
    /// Walking speed in world units per second.
    /// </summary>
    const float Speed = 10f;

    List<Waypoint> path;
    UnitTarget attackAfterMove;
    GameObject selection;
    GameObject targeting;
    List<Waypoint> moveTiles = new List<Waypoint>();

    /// <summary>
    /// player and map must be set. Stands on the closest free waypoint and holds it. A core unit of
    /// player 1 takes its XP from the campaign. isLoaded marks a unit restored from a save; Init
    /// needs no difference, as the loader puts the saved stats on afterwards.
    /// </summary>
    public void Init(bool isLoaded)
    {
        Unit = GameManager.Data.UnitByID(UnitID);
        Unit.Load();
        Stats = new CurrentUnitsStats();
        Stats.Init(Unit, this);
        Stats.CurrentStats = Unit.FullStats;
        Stats.IsCoreUnit = IsCoreUnit;
        Waypoint = map.FindClosestWaypoint(transform.position);
        Waypoint.Unit = this;
        transform.position = Waypoint.transform.position;
        if (!IsCoreUnit || PlayerID != 1)
            return;
        foreach (CoreUnit cu in map.gameManager.PlayerStats.Campaign.CoreUnits)
        {
            if (cu.ID == UnitID)
            {
                Stats.XPLevel = cu.XPLevel;
                break;
            }
        }
    }

    /// <summary>
    /// A repair started last turn completes in Stats.StartTurn.
    /// </summary>
    public void StartTurn()
    {
        Stats.StartTurn(Unit);
        DetermineUnitRefill();
    }

    /// <summary>
    /// Shows the selection, the tiles it can move to and its targets. Old markers go first, so
    /// selecting it again shows each marker once.
    /// </summary>
    public void SelectUnit()
    {
        DeselectUnit();
        selection = (GameObject)Instantiate(map.Selection, transform.position, Quaternion.identity);
        if (!Stats.IsMoved)
            moveTiles = Reach();
        foreach (Waypoint w in moveTiles)
        {
            w.DisplayMoveSelector();
        }
        FindPossibleTargets(Waypoint, true);
    }

    public void DeselectUnit()
    {
        Destroy(selection);
        map.DeselectMovement(moveTiles);
        moveTiles = new List<Waypoint>();
        foreach (UnitTarget t in PossibleTargets)
        {
            t.Unit.DetargetMe();
        }
    }

    /// <summary>
    /// A Move to each free tile it reaches (if not moved), an Attack on each target from here (if
    /// not attacked) and a MoveAttack on each target from each of those tiles (if neither).
    /// PossibleTargets are left as they are from its own tile.
    /// </summary>
    public List<BotUnitAction> AllPossibleMoves()
    {
        List<BotUnitAction> actions = new List<BotUnitAction>();
        List<Waypoint> reach = Stats.IsMoved ? new List<Waypoint>() : Reach();
        foreach (Waypoint w in reach)
        {
            actions.Add(BotUnitAction.OnlyMove(w));
        }
        if (Stats.IsAttacked)
            return actions;
        FindPossibleTargets(Waypoint, false);
        List<UnitTarget> fromHere = PossibleTargets;
        foreach (UnitTarget t in fromHere)
        {
            actions.Add(BotUnitAction.OnlyAttackTarget(t));
        }
        foreach (Waypoint w in reach)
        {
            FindPossibleTargets(w, false);
            foreach (UnitTarget t in PossibleTargets)
            {
                actions.Add(BotUnitAction.AttackMove(w, t));
            }
        }
        PossibleTargets = fromHere;
        return actions;
    }

    /// <summary>
    /// Walks the path to w in Update (Status Moving), then holds w.
    /// </summary>
    public void Move(Waypoint w)
    {
        DeselectUnit();
        path = map.pathFinder.FindPath(Waypoint, w, Stats.TargetType, player.TeamID, false, false);
        Status = UnitStatusEnum.Moving;
    }

    /// <summary>
    /// Attacks at once when w is its own tile, else after moving to w.
    /// </summary>
    public void AttackMove(Waypoint w, UnitTarget target)
    {
        if (w != Waypoint)
        {
            attackAfterMove = target;
            Move(w);
            return;
        }
        Status = UnitStatusEnum.Attacking;
        player.UnitManager.Attack(this, target);
    }

    void Update()
    {
        if (Status != UnitStatusEnum.Moving)
            return;
        Waypoint next = path[0];
        Vector3 way = next.transform.position - transform.position;
        LookAtPosition(next.transform.position);
        if (way.magnitude > Speed * Time.deltaTime)
        {
            transform.position += way.normalized * (Speed * Time.deltaTime);
            return;
        }
        transform.position = next.transform.position;
        path.RemoveAt(0);
        if (path.Count == 0)
            Arrive(next);
    }

    /// <summary>
    /// Leaves its old tile for w, takes a base there and looks around; then an attack that was
    /// waiting for the move follows.
    /// </summary>
    void Arrive(Waypoint w)
    {
        Waypoint.Unit = null;
        Waypoint = w;
        Waypoint.Unit = this;
        Stats.IsMoved = true;
        Waypoint.BaseOwnership();
        ViewRange();
        map.gameManager.CheckGame();
        Status = UnitStatusEnum.Ready;
        if (attackAfterMove != null)
        {
            UnitTarget target = attackAfterMove;
            attackAfterMove = null;
            AttackMove(Waypoint, target);
        }
        else if (player is Player && player.UnitManager.SelectedUnit == this)
            SelectUnit();
    }

    /// <summary>
    /// CanRefill on its own side's base (IsPlayerBase for player 1, IsEnemyBase for the others)
    /// when not repairing already and short of strength or ammo.
    /// </summary>
    public void DetermineUnitRefill()
    {
        bool isShort = Stats.CurrentStats < Unit.FullStats;
        foreach (CurrentAmmoStats a in Stats.AmmoStats)
        {
            if (a.CurrentAmount < a.AmmoStats.MaximumAmount)
                isShort = true;
        }
        bool isBase = PlayerID == 1 ? Waypoint.IsPlayerBase : Waypoint.IsEnemyBase;
        CanRefill = isBase && !Stats.IsRepair && isShort;
    }

    public bool IsSimilarTargetType(TargetTypeEnum type)
    {
        return Stats.TargetType == type;
    }

    /// <summary>
    /// The units of other teams that its team sees, in reach of one of its weapons from the given
    /// tile; none once it has attacked. With display each gets a targeting marker.
    /// </summary>
    public void FindPossibleTargets(Waypoint from, bool display)
    {
        PossibleTargets = new List<UnitTarget>();
        if (Stats.IsAttacked)
            return;
        foreach (Waypoint w in map.waypointMap.Waypoints)
        {
            if (!w.IsOccupyByAnotherTeam(player.TeamID) || !w.IsSeenByTeam(player.TeamID))
                continue;
            UnitTarget target = new UnitTarget();
            target.Unit = w.Unit;
            target.Distance = map.pathFinder.FindPath(from, w, Stats.TargetType, player.TeamID, true, true).Count;
            target.AmmoStats = Weapons(w.Unit.Stats.TargetType, target.Distance);
            if (target.AmmoStats.Count == 0)
                continue;
            PossibleTargets.Add(target);
            if (display)
            {
                w.Unit.DetargetMe();
                w.Unit.targeting = (GameObject)Instantiate(map.Targeting, w.Unit.transform.position + Vector3.up * 3, Quaternion.identity);
            }
        }
    }

    List<CurrentAmmoStats> Weapons(TargetTypeEnum type, int distance)
    {
        switch (type)
        {
            case TargetTypeEnum.Land: return Stats.CanAttackLand(distance, Stats.TargetType);
            case TargetTypeEnum.Navy: return Stats.CanAttackNavy(distance, Stats.TargetType);
            case TargetTypeEnum.Air: return Stats.CanAttackAir(distance, Stats.TargetType);
            default: return Stats.CanAttackSubmarine(distance, Stats.TargetType);
        }
    }

    /// <summary>
    /// Turns about Y only to face the position.
    /// </summary>
    public void LookAtPosition(Vector3 position)
    {
        Vector3 way = position - transform.position;
        transform.rotation = Quaternion.Euler(0, Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg, 0);
    }

    public void DetargetMe()
    {
        Destroy(targeting);
    }

    /// <summary>
    /// Ready again; a selected human unit shows its markers afresh.
    /// </summary>
    public void FinishAttack()
    {
        Status = UnitStatusEnum.Ready;
        if (player is Player && player.UnitManager.SelectedUnit == this)
            SelectUnit();
    }

    public void DieEffect()
    {
        Instantiate(map.Explosion, transform.position, Quaternion.identity);
        Waypoint.Unit = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Its player sees every tile within SightRange of its tile; the fog lifts for the first team.
    /// </summary>
    public void ViewRange()
    {
        bool isFirstTeam = map.gameManager.IsFirstTeam(PlayerID);
        foreach (Waypoint w in TilesInRange(Unit.SightRange, false))
        {
            w.Show(isFirstTeam, PlayerID);
        }
    }

    public void ChangeRenderer(bool display)
    {
        foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
        {
            r.enabled = display;
        }
    }

    /// <summary>
    /// The free tiles it can move to: within MovementSpeed steps over its links.
    /// </summary>
    public List<Waypoint> Reach()
    {
        List<Waypoint> reach = new List<Waypoint>();
        foreach (Waypoint w in TilesInRange(Unit.MovementSpeed, true))
        {
            if (w.Unit == null)
                reach.Add(w);
        }
        return reach;
    }

    /// <summary>
    /// Its tile and the tiles within steps of it, breadth first: moving goes over its links and
    /// never through another team's unit, sight goes over every link.
    /// </summary>
    List<Waypoint> TilesInRange(int steps, bool isMoving)
    {
        List<Waypoint> tiles = new List<Waypoint>();
        tiles.Add(Waypoint);
        int first = 0;
        for (int step = 0; step < steps; step++)
        {
            int last = tiles.Count;
            for (int i = first; i < last; i++)
            {
                foreach (WaypointConnection c in isMoving ? PathFinder.Links(tiles[i], Stats.TargetType) : tiles[i].Neighbours)
                {
                    if (!tiles.Contains(c.Target) && !(isMoving && c.Target.IsOccupyByAnotherTeam(player.TeamID)))
                        tiles.Add(c.Target);
                }
            }
            first = last;
        }
        return tiles;
    }
}

public class LandUnit : BaseUnit
{
}

public class SeaUnit : BaseUnit
{
}

/// <summary>
/// Moves over the sea like a ship.
/// </summary>
public class SubmarineUnit : SeaUnit
{
}

public class AirUnit : BaseUnit
{
}
