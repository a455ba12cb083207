/*
 * Menu used on the mission-select screen: it draws no box or backdrop, offers only load, save and
 * exit, and saves the campaign itself instead of a running game.
 */
using UnityEngine;

public class MissionSelectMenuGUI : InGameMenuGUI
{
    protected override void DisplayBox(string caption)
    {
        gui.Label(PosX + 90, 100, 260, 40, caption);
    }

    protected override void Menu()
    {
        DisplayBox(string.Empty);

        if (IsButtonPressed("Load game"))
        {
            Status = MenuStatusEnum.LoadGame;
        }

        if (IsButtonPressed("Save game"))
        {
            Status = MenuStatusEnum.SaveGame;
        }

		if (IsButtonPressed("Exit game"))
		{
			Application.Quit();            
		}


    }

    protected override void Save(SaveInfo save)
    {
        PlayerStats.Saves.SavePosition(save, PlayerStats.Campaign);
        // Returns to the menu list after saving instead of depending on the close flag, which the
        // host ignores.
        Status = MenuStatusEnum.Menu;
    }
}
