/*
 * Draws the in-game interface with Unity's immediate-mode GUI, choosing each frame between a
 * full-screen dialog and the bottom bar by reading gameManager.Status and whether the current
 * player is a Bot. Buttons change the game by writing a new Status or by calling GameManager
 * methods, so the next OnGUI pass draws the matching screen. The pause menu is an InGameMenuGUI
 * that this class creates and draws while Status is MainMenu; its IsMenuClosed flag is how it asks
 * to resume. DetailUnitGUI is stepped in Update and drawn from the bottom-bar screen.
 */
using UnityEngine;

public class GameGUI : BasicGUI 
{
	public Texture2D Bottom;
	public Texture2D Detail;
	public GameManager gameManager;
	public GameController gameController;
	public GameCamera gameCamera;
	private Texture2D Background;
	/// <summary>
	/// Starts false, so the first OK on the mission briefing leads to the turn-start screen and
	/// later OKs return straight to play.
	/// </summary>
	private bool isMissionInfoSeen;
	private DetailUnitGUI unitGUI;
	public InGameMenuGUI menuGUI;

	/// <summary>
	/// gameManager must already be assigned, because the pause menu is prepared with its
	/// PlayerStats.
	/// </summary>
	protected override void PrepareGUI()
	{
		Bottom = (Texture2D)Resources.Load("GUI/Bottom");
		Detail = (Texture2D)Resources.Load("GUI/UI_Background");
		Background = (Texture2D) Resources.Load("GUI/UnitDetailBackground");

		unitGUI = new DetailUnitGUI();
		unitGUI.Prepare(this);

		menuGUI = new InGameMenuGUI();
		menuGUI.Prepare(this, gameManager.PlayerStats);
		menuGUI.gameManager = gameManager;
	}

	private void Update()
	{
		unitGUI.Frame();	
	}

	private void OnGUI()
	{
		// A Bot's turn gets only the bottom strip or the defeat screen; the player screens and
		// their buttons are not drawn.
		if (gameManager.CurrentPlayer is Bot)
		{
			BotPlayer();
		}
		else
		{
			PlayerGUI();		
		}
	}

	private void PlayerGUI()
	{
		switch (gameManager.Status)
		{
			case GameStatusEnum.StartTurn:
				StartTurn();		
				break;
			case GameStatusEnum.GameLose:
				GameLose();
				break;
			case GameStatusEnum.GameWin:
				GameVictory();
				break;
			case GameStatusEnum.Turn:
			case GameStatusEnum.PreBattle:
			case GameStatusEnum.Battle:
			case GameStatusEnum.AfterBattle:
				Normal();
				// Escape opens the pause menu only from the four play states; other screens ignore
				// it.
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					OpenMenu();
				}
				break;
			case GameStatusEnum.MissionInfo:
				MissionInfo();
				break;
			case GameStatusEnum.MainMenu:
				// GUI() returns IsMenuClosed, which turns true when "Return to game" or a save
				// slot is pressed; play then resumes with Status Turn.
				if (menuGUI.GUI())
				{
					gameManager.Status = GameStatusEnum.Turn;
				}
				break;
			case GameStatusEnum.TotalVictory:
				GameTotalVictory();
				break;
				
		}
	}

	private void OpenMenu()
	{
		gameManager.Status = GameStatusEnum.MainMenu;
		// IsMenuClosed stays true after the previous close, so without this reset the MainMenu
		// case would switch straight back to Turn on the next pass.
		menuGUI.IsMenuClosed = false;
		menuGUI.Status = MenuStatusEnum.Menu;
	}

	private void GameTotalVictory()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);

		Box((ScreenWidth/2)-200, 50, 400, 600, Skin.window);
		
		Label((ScreenWidth/2)-140, 120, 335, 40, "Victory!");
		Label((ScreenWidth / 2) - 140, 160, 270, 150, "All missions completed. Check updates for new missions.", Skin.customStyles[4]);


		if (Button(new Rect((ScreenWidth/2)-140, 580, 325, 40), "OK", Skin.customStyles[0]))
		{
			Application.LoadLevel(0);
		}
	}

	private void GameVictory()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);

		Box((ScreenWidth/2)-200, 50, 400, 600, Skin.window);
		Label((ScreenWidth/2)-140, 120, 335, 40, "Victory");
		Label((ScreenWidth/2)-140, 200, 335, 40, "Reward: " + gameManager.PlayerStats.Reward);

		if (Button(new Rect((ScreenWidth/2)-140, 580, 325, 40), "OK", Skin.customStyles[0]))
		{
			gameManager.PlayerStats.FinishMisison(gameManager);
		}
	}

	private void GameLose()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);

		Box((ScreenWidth/2)-200, 50, 400, 600, Skin.window);
		Label((ScreenWidth/2)-140, 120, 335, 40, "Defeat");

		if (Button(new Rect((ScreenWidth/2)-140, 580, 325, 40), "OK", Skin.customStyles[0]))
		{
			Application.LoadLevel(0);
		}
	}

	private void MissionInfo()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);
        
		Box((ScreenWidth/2)-200, 50, 400, 600, Skin.window);

		Label((ScreenWidth/2)-140, 100, 335, 40, "Mission: " + gameManager.map.mission.Name);
		Label((ScreenWidth/2)-140, 150, 335, 40, "Victory conditions");

		float yPos = 190;
		// With more than one condition, the non-default ones are listed and the default is shown
		// as "OR kill all units"; a single condition is always shown as "- kill all units",
		// whatever it says.
		if (gameManager.map.mission.VictoryConditions.Count > 1)
		{
			foreach (VictoryCondition vc in gameManager.map.mission.VictoryConditions)
			{
				if (vc.Default)
				{ 
					continue;
				}
				Label((ScreenWidth/2)-140, yPos, 350, 40, vc.Description(gameManager));
				yPos += 40;
			}

			Label((ScreenWidth/2)-140, yPos, 350, 40, "OR kill all units");
			yPos += 40;
		}
		else
		{
			Label((ScreenWidth/2)-140, yPos, 350, 40, "- kill all units");
			yPos += 40;
		}

		yPos += 40;
		Label((ScreenWidth/2)-140, yPos, 335, 40, "Defeat conditions");
		yPos += 40;

		// The first defeat condition gets a "- " prefix and each later one "OR ".
		bool isFirstListed = false;
		foreach (DefeatCondition dc in gameManager.map.mission.DefeatConditions)
		{
			if (!isFirstListed)
			{
				isFirstListed = true;
				Label((ScreenWidth/2)-140, yPos, 350, 40, "- " + dc.Description(gameManager));
			}
			else
			{ 
				Label((ScreenWidth/2)-140, yPos, 350, 40, "OR " + dc.Description(gameManager));
			}
			yPos += 40;
		}
		

		// Outside the editor the OK button stays hidden for the first 1.5 seconds after the level
		// loads.
		if (Time.timeSinceLevelLoad < 1.5f && !Application.isEditor)
		{
			return;
		}

		if (Button(new Rect((ScreenWidth/2)-140, 580, 325, 40), "OK", Skin.customStyles[0]))
		{
			if (isMissionInfoSeen)
			{
				gameManager.Status = GameStatusEnum.Turn;
			}
			else
			{
				gameManager.Status = GameStatusEnum.StartTurn;
				isMissionInfoSeen = true;
			}
		}
	}

	private void Normal()
	{
		DrawTexture(-100, ScreenHeight - 120, ScreenWidth+240, 120, Bottom);

		ClassicNormal();
		
		// The enemy unit under gameCamera is passed to UnitGUI only when the call for the selected
		// unit returns false.
		if (unitGUI.UnitGUI(gameManager.CurrentPlayer.UnitManager.SelectedUnit))
		{
		}
		else if (unitGUI.UnitGUI(gameCamera.EnemyUnit))
		{
			
		}
	}

	private void ClassicNormal()
	{
		Rect position = new Rect(25  ,ScreenHeight - 100, 120, 40);
		Label(position, "Turn: " + gameManager.TurnNumber, Skin.customStyles[3]);

		position = new Rect(250 ,ScreenHeight - 100, 180, 40);
		Label(position, "Credits: " + gameManager.PlayerStats.Campaign.Credits, Skin.customStyles[3]);

		// End turn is offered only while the first unit page is shown.
		if(gameManager.UnitPageStatus == UnitPageEnum.Group0)
		{
			position = new Rect((5), ScreenHeight - 50, 140, 45);
			if (Button(position, "End turn",Skin.customStyles[1]))
			{
				{
					if (Application.isEditor)
					{
						gameManager.PlayerStats.Saves.SaveAutosave(gameManager);
					}
					// The selection is cleared before EndOfTurn so no unit stays selected into the
					// next player's turn.
					gameManager.CurrentPlayer.UnitManager.DeselectUnit(); 
					gameManager.EndOfTurn();
				}
			}
		}


		position = new Rect((200), ScreenHeight - 50, 120, 45);
		if (Button(position, "Mission", Skin.customStyles[0]))
		{
			// Toggles: from the briefing it goes back to Turn, otherwise it opens the briefing.
			if(gameManager.Status == GameStatusEnum.MissionInfo)
			{
				gameManager.Status = GameStatusEnum.Turn;
			}
			else
			{
				gameManager.Status = GameStatusEnum.MissionInfo;
			}
		}

		position = new Rect((350), ScreenHeight - 50, 120, 45);
		if (Button(position, "Menu", Skin.customStyles[0]))
		{
			OpenMenu();
		}


		float middle = ScreenWidth/2;

		// Empty labels draw only the style's background as frames on the bottom bar.
		Label(middle + 250, ScreenHeight - 110, 90, 100, string.Empty, Skin.customStyles[3]);
		Label(middle - 30, ScreenHeight - 110, 100, 100, string.Empty, Skin.customStyles[3]);
		Label(middle + 80, ScreenHeight - 110, 110, 40, string.Empty, Skin.customStyles[3]);
	}


	private void BotPlayer()
	{
		if(gameManager.Status == GameStatusEnum.GameLose)
		{
			GameLose();
			return;
		}

		VisibleBotPlayer();
	}

	private void VisibleBotPlayer()
	{
		DrawTexture(-100, ScreenHeight - 120, ScreenWidth + 240, 170, Bottom);
	}

	private void HiddenBotPlayer()
	{
		DrawTexture(0,0, ScreenWidth, ScreenHeight, Black);

		Box((ScreenWidth/2)-200, 50, 400, 600, Skin.window);

		Label((ScreenWidth/2)-140, 150, 335, 40, "Enemy´s turn" );
	}

	private void StartTurn()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);

		Box((ScreenWidth/2) - 200, 50, 400, 600, Skin.window);

		Label((ScreenWidth/2) - 100, 100, 200, 40, "Turn: " + gameManager.TurnNumber, Skin.customStyles[3]);

		// Events text is shown only when there is some.
		if(!string.IsNullOrEmpty(gameManager.EventsMessage))
		{
			Label((ScreenWidth/2) - 120, 190, 280, 300, gameManager.EventsMessage, Skin.customStyles[2]);
		}

		if (Button(new Rect((ScreenWidth / 2) - 140, 580, 325, 40), "Start turn", Skin.customStyles[0]))
		{
			gameManager.StartTurn();

			// The autosave runs after StartTurn, so it holds the state that call leaves.
			if (!Application.isEditor)
			{ 
				gameManager.PlayerStats.Saves.SaveAutosave(gameManager);
			}
		}
	}
}
