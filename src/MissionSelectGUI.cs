/*
 * Drives the between-missions screen: a row of top buttons picks among the mission briefing, the
 * core-unit army list, the upgrade shop and a menu, and Status records which one OnGUI draws.
 * Start finds the campaign stats object, prepares the GUI, loads each core unit's data and builds
 * twenty rank textures and two ScrollingWindows. Army and Upgrades share one scrolling pattern:
 * the height measured while drawing one frame sizes the scroll view on the next, and Update
 * forwards to the window chosen by SelectWindow. Buttons spend credits or change difficulty
 * directly on PlayerStats, and launching a mission raises the loading screen first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionSelectGUI : BasicGUI
{
	private Texture2D Background;

	private MissionSelectMenuGUI menuGUI;
    private MissionSelectStatusEnum Status;
    private int buttonIndex;
    private PlayerCampaignStats PlayerStats;
    private MissionXML mission;

    /// <summary>
    /// Holds textures for ranks 1 to 20.
    /// </summary>
    private List<RankTexture> Ranks;
	
	private List<ScrollingWindow> Windows;
	/// <summary>
	/// Set by SelectWindow; Army and Upgrades read it without a null check, so a window must be
	/// selected before either is shown.
	/// </summary>
	private ScrollingWindow CurrentWindow;

	private void Start()
	{
		var stats = GameObject.Find("PlayerCampaignStats");

	    // Falls back to a second object name when the first is not found.
	    if (stats == null)
	    {
		    stats = GameObject.Find("PlayerStatsCampaignLoaded");
	    }

		Background = (Texture2D) Resources.Load("GUI/BoxBG");
		
		PlayerStats = stats.GetComponent<PlayerCampaignStats>();

	    // Prepare runs PrepareGUI, which needs PlayerStats, so PlayerStats must be assigned first.
	    Prepare();

        Status = MissionSelectStatusEnum.Mission;
        mission = PlayerStats.Campaign.CurrentMission;
		foreach (var coreUnit in PlayerStats.Campaign.CoreUnits)
		{
			// Fills each core unit's Unit from storage by ID, so Army can read Name and TypeName.
			coreUnit.Unit = Storage.LoadById<UnitXML>(coreUnit.ID, new UnitXML());
		}

		Ranks = new List<RankTexture>();
		for (var i = 1; i <= 20; i++)
		{
			var rt = new RankTexture();
			rt.Rank = i;
			rt.Texture = (Texture2D)Resources.Load("GUI/XP/Rank"+i);

			Ranks.Add(rt);
		}

		
		Windows = new List<ScrollingWindow>();

		var sw = new ScrollingWindow();
		sw.WindowCode = "ARMY";
		Windows.Add(sw);

		sw = new ScrollingWindow();
		sw.WindowCode = "UPGRADES";
		Windows.Add(sw);

		PlayerStats.Campaign.PrepareUpgrades();
	    gameObject.AddComponent<AudioSource>();
        // Volume comes from the campaign's sound setting at scene start.
        gameObject.audio.volume = PlayerStats.Campaign.Settings.CalculateVolume(PlayerStats.Campaign.Settings.SoundVolume);
	}

    protected override void PrepareGUI()
    {
        menuGUI = new MissionSelectMenuGUI();
        menuGUI.Prepare(this, PlayerStats);
        menuGUI.Status = MenuStatusEnum.Menu;
        // Pins the menu box to the left edge instead of the centre set by Prepare.
        menuGUI.PosX = 40;
    }
    
	private void Update()
	{
        switch (Status)
        {
			case MissionSelectStatusEnum.Army:
			case MissionSelectStatusEnum.Upgrades:
				CurrentWindow.Update();
				break;
        }

		// Editor-only keys: N raises the campaign level and reloads scene 1, C adds 5000 credits.
		if(Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.N))
			{
				PlayerStats.Campaign.Level++;
				Application.LoadLevel(1);			
			}

			if(Input.GetKeyDown(KeyCode.C))
			{
				PlayerStats.Campaign.Credits += 5000;
			}
		}
	}

	public void SelectWindow(string name)
	{
		foreach (var win in Windows)
		{
			if (win.WindowCode == name)
			{
				CurrentWindow = win;
				return;
			}
		}

		// An unknown name leaves no current window.
		CurrentWindow = null;
	}

    private void OnGUI()
    {
        // Nothing is drawn while loading, so no button can fire then.
        if (loadingScreen.IsLoading)
        {
            return;
        }

        GUI.skin = Skin;
        buttonIndex = 0;
        TopButtons();
        switch (Status)
        {
            case MissionSelectStatusEnum.Mission:
                Mission();
                break;
            case MissionSelectStatusEnum.Army:
                Army();
                break;
            case MissionSelectStatusEnum.Upgrades:
                Upgrades();
                break;
            case MissionSelectStatusEnum.Menu:
               // The returned close flag is ignored; this menu is left through the top buttons.
               menuGUI.GUI();
                break;
        }
    }

	private void TopButtons()
    {
        if (IsButtonPressed("Mission"))
        {
            Status = MissionSelectStatusEnum.Mission;
        }

        if (IsButtonPressed("Army"))
        {
	            SelectWindow("ARMY");
            Status = MissionSelectStatusEnum.Army;
        }

        if (IsButtonPressed("Upgrades"))
        {
            SelectWindow("UPGRADES");
            Status = MissionSelectStatusEnum.Upgrades;
        }

        if (IsButtonPressed("Menu"))
        {
            Status = MissionSelectStatusEnum.Menu;
        }
	}

    protected bool IsButtonPressed(string caption)
    {
        if (Button(TopButton, caption, Skin.customStyles[0]))
        {
            return true;
        }
        return false;
    }

    protected Rect TopButton
    {
        get
        {
            // The rect is built before the increment, so buttons sit at x = 20, 270, 520 and 770
            // for indexes 0 to 3.
            var result = new Rect(buttonIndex * 250 + 20, 5, 200, 45);
            buttonIndex++;
            return result;
        }
    }

    private void Mission()
    {
		 Label(ScreenWidth / 2 - 200, 60, 400, 40, mission.Name, Skin.customStyles[3]);

        Label(20, 150, ScreenWidth - 40, ScreenHeight - 350, mission.Info, Skin.customStyles[2]);
		Label(20, ScreenHeight - 160, 300, 40, "Difficulty: " + PlayerStats.Difficulty);

		var pos = new Rect(350, ScreenHeight-170, 180, 40);
		if(Button(pos, "Change", Skin.customStyles[0]))
		{
			PlayerStats.Difficulty++;
			// Difficulty cycles and wraps from the Over sentinel back to Easy.
			if(PlayerStats.Difficulty == DifficultyEnum.Over)
			{
				PlayerStats.Difficulty = DifficultyEnum.Easy;
			}
		}


		pos = new Rect(40, ScreenHeight - 80, ScreenWidth - 80, 60);
		if (Button(pos, "Launch mission", Skin.customStyles[0]))
		{
			loadingScreen.IsLoading = true;
			PlayerStats.LaunchMission(mission);
		}
    }

    private void Army()
    {
		float yPos = 150;

		Label(ScreenWidth / 2 - 200, 60, 400, 40, 
			"Credits: "+ PlayerStats.Campaign.Credits, Skin.customStyles[3]);

	    Label(20, 130, ScreenWidth - 80, 40, "Here are your core units. You will earn "
			+ "receive more of this units as you progress through missions.");
	
        // With IsScroll false, rows are drawn unscrolled and the loop only measures
        // totalWindowSize; later frames wrap them in a scroll view whose content height is the
        // value measured on the previous frame.
        if (CurrentWindow.IsScroll)
        {
            CurrentWindow.scrollRect = new Rect(0, yPos, (ScreenWidth - 20) * GUIScale.widthScale, (ScreenHeight - 120) * GUIScale.heightScale);
            CurrentWindow.viewRect = new Rect(0, yPos, (ScreenWidth - 20) * GUIScale.widthScale, CurrentWindow.totalWindowSize * GUIScale.heightScale);
            CurrentWindow.scrollPosition = GUI.BeginScrollView(CurrentWindow.scrollRect, CurrentWindow.scrollPosition, CurrentWindow.viewRect);
        }

        // Remeasured on every pass: 130 per core unit plus 50, e.g. three units give 440.
        CurrentWindow.totalWindowSize = 0f;

        yPos += 100;

        foreach (var coreUnit in PlayerStats.Campaign.CoreUnits)
        {
            Label(20, yPos, ScreenWidth - 80, 90, string.Empty, Skin.customStyles[2]);
            Label(40, yPos+5, 200, 40, coreUnit.Unit.Name);
            Label(40, yPos + 60, 200, 40, coreUnit.Unit.TypeName);

            DrawTexture(ScreenWidth / 2, yPos + 5, 40, 40, Black);
			// Drawn over a black square; RankByID gives null for levels outside 1 to 20.
			DrawTexture(ScreenWidth / 2, yPos + 5, 40, 40, RankByID(coreUnit.XPLevel));

			// A rank costs 40 credits and is offered only below 20 and only when 40 credits are
			// available.
			if (coreUnit.XPLevel < 20 && PlayerStats.Campaign.Credits >= 40)
            {
                Label(250, yPos + 60, 400, 40, "Rank increase costs 40 credits");

				if (Button(new Rect(ScreenWidth - 320, yPos + 45, 250, 40), "Increase rank", Skin.customStyles[0]))
				{
					coreUnit.XPLevel++;
					PlayerStats.Campaign.Credits -= 40;
				}
            }
            
            yPos += 130;

            CurrentWindow.totalWindowSize += 130;
        }

        CurrentWindow.totalWindowSize += 50f;

        if (CurrentWindow.IsScroll)
        {
            GUI.EndScrollView();
        }

        CurrentWindow.IsScroll = true;
    }

	private Texture2D RankByID(int rank)
	{
		foreach (var item in Ranks)
		{
			if (item.Rank == rank)
			{
				return item.Texture;
			}
		}

		return null;
	}

    private void Upgrades()
    {
        float yPos = 150;

		Label(ScreenWidth / 2 - 200, 60, 400, 40,
			"Credits: " + PlayerStats.Campaign.Credits, Skin.customStyles[3]);

		Label(20, 130, ScreenWidth - 80, 40, "Here are your core units. You will earn "
			+ "receive more of this units as you progress through missions.");
		
        if (CurrentWindow.IsScroll)
        {
            CurrentWindow.scrollRect = new Rect(0, yPos, (ScreenWidth - 50) * GUIScale.widthScale, (ScreenHeight - 120) * GUIScale.heightScale);
            CurrentWindow.viewRect = new Rect(0, yPos, (ScreenWidth - 50) * GUIScale.widthScale, CurrentWindow.totalWindowSize * GUIScale.heightScale);
            CurrentWindow.scrollPosition = GUI.BeginScrollView(CurrentWindow.scrollRect, CurrentWindow.scrollPosition, CurrentWindow.viewRect);
        }

        CurrentWindow.totalWindowSize = 0f;

        yPos += 100;

        foreach (var upgrade in PlayerStats.Campaign.Upgrades)
        {
            // Entries without an upgrade or with ID 0 are skipped and add no height.
            if (upgrade.Upgrade == null || upgrade.Upgrade.ID == 0)
            {
                continue;
            }

            Label(20, yPos, ScreenWidth - 90, 100, string.Empty, Skin.customStyles[2]);
            Label(50, yPos + 10, 300, 40, upgrade.Upgrade.Name);
            Label(500, yPos + 10, 200, 40, "Price: " + upgrade.CurrentPrice);
            Label(50, yPos + 55, 600, 40, "Bonus per upgrade: " + upgrade.Upgrade.Increase +
                " (current bonus " + upgrade.CurrentBonus + ")");

            Label(500, yPos + 55, 200, 40, "Rank : " + upgrade.Rank);

            // The button shows only below the maximum rank and when credits cover CurrentPrice.
            if (upgrade.Rank < upgrade.Upgrade.MaximumRank)
            {
                if (PlayerStats.Campaign.Credits >= upgrade.CurrentPrice)
                {
                    if (Button(new Rect(700f, yPos + 55, 200, 40), "Upgrade", Skin.customStyles[0]))
                    {
                        PlayerStats.Campaign.UpgradeRank(upgrade);
                    }
                }
            }

            yPos += 110;

            CurrentWindow.totalWindowSize += 110;
        }

        // Height is 110 per listed upgrade plus 210, e.g. two upgrades give 430.
        CurrentWindow.totalWindowSize += 210f;

        if (CurrentWindow.IsScroll)
        {
            GUI.EndScrollView();
        }

        CurrentWindow.IsScroll = true;
    }
}
