/*
 * Start-screen variant of the pause menu: the box has no black backdrop, the main list offers new
 * game, load, credits and exit, and a credits screen replaces the empty hook.
 */
using UnityEngine;

public class MainMenuGUI : InGameMenuGUI
{
	public MainMenu menu;

	protected override void DisplayBox(string caption)
	{
		gui.Box(PosX, 20, 500, 700, gui.Skin.window);

		gui.Label(PosX + 90, 75, 260, 55, caption);
	}

	protected override void Menu()
	{
		DisplayBox("Conquer wars");

		if (IsButtonPressed("Start new game"))
		{
			// The loading screen flag is set after StartNewGame.
			PlayerStats.StartNewGame();
			gui.loadingScreen.IsLoading = true;
		}

		if (IsButtonPressed("Load game"))
		{
			Status = MenuStatusEnum.LoadGame;
		}

		if (IsButtonPressed("Credits"))
		{
			Status = MenuStatusEnum.Credits;
		}

		// Skips a row, leaving a gap above Exit game.
		buttonIndex++;

		if (IsButtonPressed("Exit game"))
		{
			Application.Quit();
		}
	}

	protected override void Credits()
	{
		DisplayBox("Credits");
		if (IsButtonPressed("Back to menu"))
		{
			Status = MenuStatusEnum.Menu;
		}

		// Leaves a blank row between the back button and the two text lines.
		buttonIndex++;

		gui.Label(ButtonMenu, "Made by: Alex Morgan");
		gui.Label(ButtonMenu, "Please support game on Google Play");
	}

	protected override void RemovingAds()
	{
	}

}
