/*
 * Runs a computer player as a per-frame state machine over Status, moving between Calculating,
 * ActiveUnit and EndTurn. StartTurn wraps each owned unit in a BotUnit and sets the repair budget
 * from Difficulty. In Calculating, DoAction rebuilds the enemy target list and normalises its
 * attack priorities. It then lets each BotUnit score its possible moves, taking a repair action if
 * one is found, and otherwise runs the best-scoring action across all units. ActiveUnit waits for
 * that action to finish before recalculating, and when nothing scores above zero EndTurn hands the
 * turn back to the game manager. BotUnitTarget scores one visible enemy unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bot : BasePlayer {

    /// <summary>
    /// Source of the move commands read by BotUnitMove; it must be assigned before the bot's first
    /// calculation, because each move scoring reads Mission.MoveCommands.
    /// </summary>
    public PlayerMission Mission;

    /// <summary>
    /// Units for BOT actions
    /// </summary>
    #region Units

    /// <summary>
    /// Units included
    /// </summary>
    public List<BotUnit> Units;

    /// <summary>
    /// All targets
    /// </summary>
	public List<BotUnitTarget> Targets;

    #endregion

    /// <summary>
    /// Timer
    /// </summary>
    private float timer;

    /// <summary>
    /// Total timer
    /// </summary>
    private float totalTimer = 0.25f;

    /// <summary>
    /// Turn Status
    /// </summary>
    public BotStatusTurn Status;

    /// <summary>
    /// Current unit
    /// </summary>
	[HideInInspector]
	public BotUnit currentUnit;

    /// <summary>
    /// Current action
    /// </summary>
	private BotUnitAction currentAction;

    /// <summary>
    /// Game difficulty
    /// </summary>
    [HideInInspector]
    public DifficultyEnum Difficulty;

    /// <summary>
    /// Debugging
    /// </summary>
    public bool IsDebugLogMode = true;

    /// <summary>
    /// Debug file
    /// </summary>
    public DebugFile df;

    /// <summary>
    /// Current repair units
    /// </summary>
    public int currentRepair = 0;

    /// <summary>
    /// How many units can be repaired
    /// </summary>
    public int maximumRepair = 2;

    /// <summary>
    /// Mode
    /// </summary>
    public bool IsDebug
    {
        // Logging happens only inside the editor and only while IsDebugLogMode is set, so built
        // games never write the log.
        get
        {
            if (Application.isEditor && IsDebugLogMode)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Prepare Bot
    /// </summary>
    public void Prepare()
    {
        // Must run before the first turn: PrepareStats builds the UnitManager from PlayerID, so
        // PlayerID has to be set first, and df must exist before any IsDebug logging.
        PrepareStats();
        Units = new List<BotUnit>();
        df = new DebugFile();
    }

    /// <summary>
    /// Update
    /// </summary>
	void Update ()
	{
	    // An inactive bot does nothing; Calculating clears IsActive once the game is won or lost.
	    if (!IsActive)
        return;
	  
	    #region ActiveUnit

        if (Status == BotStatusTurn.ActiveUnit)
	    {
            // Waits while the acting unit is busy or the game is neither in its turn phase nor won,
            // so the next action never starts while one is still running.
            if (currentUnit.Unit.Status != UnitStatusEnum.Ready || (gm.Status != GameStatusEnum.Turn && gm.Status != GameStatusEnum.GameWin))
            {
                if (IsDebug) df.Log("Čekám na ukončení jednotky " + currentUnit.Unit.Status + " ---- " + gm.Status);
                return;
            }
            if (IsDebug) df.Log("Po provedení akce jednotky");
            // After the unit is ready, a short pause of totalTimer seconds (0.25 s, about 15
            // frames at 60 fps) passes before the next decision, so actions do not chain
            // instantly.
            timer += Time.deltaTime;
            if (timer > totalTimer)
            {
                Status = BotStatusTurn.Calculating;
                // The camera stops following the finished unit; DoAction or SelectUnit turns
                // following back on for the next acting unit.
                gm.gameCamera.IsFollow = false;
                timer = 0;
            }
	    }

        #endregion

	    #region Calculating

        else if (Status == BotStatusTurn.Calculating)
	    {
	        if (gm.Status == GameStatusEnum.GameWin || gm.Status == GameStatusEnum.GameLose)
	        {
	            // Once the game has ended, control is passed to the first player in the list and
	            // this bot stops updating.
	            gm.CurrentPlayer = gm.Players[0];
	            IsActive = false;
	            return;
	        }
	        DoAction();
	        // DoAction may switch Status to ActiveUnit or EndTurn, and both of those states
	        // accumulate the timer from zero.
	        timer = 0;
	    }

        #endregion

	    #region EndTurn

	    else if (Status == BotStatusTurn.EndTurn)
	    {
	        timer += Time.deltaTime;
	        if (timer > totalTimer)
	        {
	            // Status is set back to Calculating before EndOfTurn, so the bot is ready to
	            // decide as soon as it is activated again.
	            Status = BotStatusTurn.Calculating;
                if (IsDebug)
                    df.Log("Konec kola");
                gm.EndOfTurn();
	        }
	    }

        #endregion
    }
	
    /// <summary>
    /// Start Turn
    /// </summary>
    public override void StartTurn()
    {
        if (IsDebug)
        {
            df.Log("Začátek kola " + gm.TurnNumber);
            df.Log(string.Empty);
            df.Log(string.Empty);
            df.Log(string.Empty);
        }
        // The list is rebuilt each turn from UnitManager, so units that DoAction removed during
        // the previous turn are dropped and current units are rewrapped.
        Units = new List<BotUnit>();
        foreach (BaseUnit u in UnitManager.Units)
        {
            u.StartTurn();
            Units.Add(new BotUnit(u,this));
        }

        // Repairs started this turn are counted in BotUnitMove.EvaluateRefill and compared against
        // maximumRepair with <= in BotUnit.CalculatePriority. Easy sets the cap to 2, Normal to 3,
        // and any other difficulty to 5.
        currentRepair = 0;
        if (Difficulty == DifficultyEnum.Easy)
            maximumRepair = 2;
        else if (Difficulty == DifficultyEnum.Normal)
            maximumRepair = 3;
        else
            maximumRepair = 5;
    }

    /// <summary>
    /// Do action
    /// </summary>
    public void DoAction()
    {
        // Targets must be rebuilt first, because BotUnitAttack looks up each action's target in
        // this list and throws if it is missing.
        FindTargets();

        #region Check if any units remains

        // Clears the unit that acted last. It is dropped from Units when its CurrentStats has
        // reached 0, so it is no longer scored.
        if (currentUnit != null)
        {
            if (currentUnit.Unit.Stats.CurrentStats == 0)
                Units.Remove(currentUnit);
            currentUnit.Unit.DeselectUnit();
            currentUnit = null;
        }
        foreach (BotUnit u in Units)
        {
            // CalculatePriority both fills the unit's PossibleMoves with scores and returns true
            // only when the unit has just begun a repair. That unit becomes the active one at
            // once, and the remaining units are scored on the next pass.
            if (u.CalculatePriority())
            {
                gm.gameCamera.IsFollow = true;
                currentUnit = u;
                gm.gameCamera.Unit = currentUnit.Unit;
                Status = BotStatusTurn.ActiveUnit;
                return;
            }
        }

        #endregion

        SelectUnit();
    }

    /// <summary>
    /// Select right unit
    /// </summary>
	private void SelectUnit()
	{
	    // Only an action with a strictly positive TotalPriority can be chosen. On a tie, the first
	    // unit and move found in list order keep the selection.
	    float priority = 0;

        #region CheckUnits for calculating priority

	    if (IsDebug)
        {
            df.Log("Vybírání jednotky");
            df.Log(string.Empty);
            df.Log(string.Empty);
        }

	    currentAction = new BotUnitAction();
        foreach(BotUnit u in Units)
        {
            foreach (BotUnitAction t in u.PossibleMoves)
            {
                if (t.TotalPriority > priority)
                {
                    priority = t.TotalPriority;
                    currentUnit = u;
                    currentAction = t;
                }
            }
        }

        #endregion

        #region Execute

        // No positive-scoring action anywhere means the bot has nothing useful to do, so the turn
        // ends after the EndTurn delay.
        if (priority == 0)
        {
            gm.gameCamera.IsFollow = false;
            Status = BotStatusTurn.EndTurn;
            timer = 0;
        } else
        {
            gm.gameCamera.IsFollow = true;
            gm.gameCamera.Unit = currentUnit.Unit;
            Status = BotStatusTurn.ActiveUnit;
            if (IsDebug)
            {
                if (currentAction.ActionType == UnitActionCommandEnum.Move)
                    df.Log("Vybiram jednotku  " + currentUnit.Unit.name + " s prioritou " + priority + " a akce " + currentAction.ActionType + " W " + currentAction.Waypoint);
                else
                    df.Log("Vybiram jednotku  " + currentUnit.Unit.name + " s prioritou " + priority + " s cilem " + currentAction.Target.Unit.name + " W " + currentAction.Waypoint);
            }
            // The command starts the unit moving or attacking; Update then stays in ActiveUnit
            // until the unit reports Ready.
            currentUnit.ExecuteCommand(currentAction);
        }

        #endregion
	}

    /// <summary>
    /// List all available targets
    /// </summary>
	private void FindTargets()
	{
        Targets = new List<BotUnitTarget>();
	    foreach (Waypoint w in gm.map.waypointMap.Waypoints)
	    {
            // Only waypoints the bot's team can see count, and only those held by another team
            // with a unit on them become targets.
            if (!w.IsSeenByTeam(TeamID))
		      continue;
            if (w.IsOccupyByAnotherTeam(TeamID))
		    {
                BotUnitTarget target = new BotUnitTarget();
                if (w.Unit != null)
                {
                    target.Unit = w.Unit;
                    Targets.Add(target);
                }
		        continue;
		    }
	    }

        //Evaluate threat for targets
	    EvaluateTarget();
	}

    /// <summary>
    /// Evaluate all targets
    /// </summary>
    void EvaluateTarget()
    {
        float maxValue = 0;

        // Each target first gets its raw score. The maximum found is then used to scale every
        // score, so the top target becomes 1 and the others a fraction: raw scores of 10000 and
        // 5000 become 1 and 0.5.
        foreach (BotUnitTarget t in Targets)
        {
            t.Calculate(Difficulty, this);

            if (t.AttackPriority > maxValue)
            {
                maxValue = t.AttackPriority;
            }
        }

        foreach (BotUnitTarget t in Targets)
        {
            t.AttackPriority = t.AttackPriority/maxValue;
        }
    }
}

public class BotUnitTarget
{
    public BaseUnit Unit;
    public float AttackPriority;
    public float DefenseThreat;

    int damage;
    Bot b;

    /// <summary>
    /// Calculate value
    /// </summary>
    public void Calculate(DifficultyEnum difficulty, Bot bot)
    {
        b = bot;
        CurrentAmmoStats weapon = new CurrentAmmoStats();
        // Hard difficulty passes true to HighestDamage and the other levels pass false, so the
        // weapon the score is based on can differ by difficulty.
        if (difficulty == DifficultyEnum.Hard)
            weapon = Unit.Stats.HighestDamage(true);
        else
            weapon = Unit.Stats.HighestDamage(false);

        int dmg = 0;
        int range = 1;
        // A weapon without a Letter is treated as damage 1 with range 1, so unarmed targets still
        // get a small non-zero score.
        if (!string.IsNullOrEmpty(weapon.Letter))
        {
            dmg = weapon.AmmoStats.Damage;
            range = weapon.AmmoStats.Ammo.MaxRange;
        } else
        {
            dmg = 1;
        }

        // The cube of 600 minus armour makes lightly armoured units far more attractive: armour
        // 500 gives 100³ = 1,000,000, while armour 550 gives only 125,000.
        float armorRating = (600 - Unit.Unit.Armor) * (600 - Unit.Unit.Armor) * (600 - Unit.Unit.Armor);
        float xpPenalty = Unit.Stats.XPLevel / 20;

        // With damage 10, armour 500, full stats (LossFactor 1) and range 1, the score is 10 ×
        // 1,000,000 × 1 / 1000 × 1 = 10000. An XPLevel of 40 then subtracts 40/20 × 500 = 1000.
        AttackPriority = dmg * armorRating * LossFactor / 1000 * range;
        AttackPriority = AttackPriority - xpPenalty*500;
        if (bot.IsDebug)
            bot.df.Log("Priority " + AttackPriority+" --- "+Unit.name +" ---- XP "+Unit.Stats.XPLevel+" --- Current stats "+Unit.Stats.CurrentStats +" Armor rating "+armorRating);
    }

    float LossFactor
    {
        get
        {
            // Casting to float before dividing keeps the fraction. A unit at full stats gives 2 −
            // 1 = 1, at half gives 1.5 and at zero gives 2, so damaged targets rank higher.
            float s = (float)Unit.Stats.CurrentStats / Unit.Unit.FullStats;
            s = 2 - s;
            return s;
        }
    }
}
