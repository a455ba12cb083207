/*
 * Pause menu drawn through a BasicGUI host, with one screen per MenuStatusEnum value: main list,
 * load, save, options, and two empty hooks for subclasses. GUI() must be called on every OnGUI
 * pass; it resets buttonIndex so the Rect properties stack controls in 80-pixel rows from the top
 * of the box. Buttons change Status to move between screens, and IsMenuClosed, returned from
 * GUI(), tells the host to close the menu. Prepare must run first, since it sets the box position
 * and loads the save list that the load and save screens read.
 */
using UnityEngine;

public class InGameMenuGUI
{
	public float PosX;
    protected BasicGUI gui;

    protected PlayerCampaignStats PlayerStats;

	public MenuStatusEnum Status;
	public bool IsMenuClosed;
	protected int buttonIndex;
	public GameManager gameManager;

	public void Prepare(BasicGUI basicGUI, PlayerCampaignStats player)
	{
		gui = basicGUI;
		// Centres the 500-wide box that DisplayBox draws.
		PosX = gui.ScreenWidth / 2 - 250;
		Status = MenuStatusEnum.None;

		PlayerStats = player;
		// Replaces the player's save list with a new collection and loads it, so saves are reread
		// every time a menu is prepared.
		player.Saves = new SaveCollections();
		player.Saves.Load();
	}

	public bool GUI()
	{
		// Row counter reset for each pass; each ButtonMenu or HalfLabelMenu read then moves down
		// one row.
		buttonIndex = 0;
        switch (Status)
        {
            case MenuStatusEnum.Menu:
                Menu();
                break;
            case MenuStatusEnum.LoadGame:
                LoadGame();
                break;
            case MenuStatusEnum.SaveGame:
                SaveGame();
                break;
            case MenuStatusEnum.Options:
                Options();
                break;
            case MenuStatusEnum.RemovingAds:
                RemovingAds();
                break;
            case MenuStatusEnum.Credits:
                Credits();
                break;
        }
	    return IsMenuClosed;
	}

	protected virtual void DisplayBox(string caption)
	{
		gui.DrawTexture(-10, 0, gui.ScreenWidth+20, gui.ScreenHeight+20, gui.Black);

		gui.Box(PosX, 20, 500,  700, gui.Skin.window);

        gui.Label(PosX + 90, 100, 260, 40, caption);

    }

    protected virtual void Menu()
    {
		DisplayBox("Menu");

    		if(IsButtonPressed("Return to game") )
    		{
    			// Status None makes later GUI() calls draw nothing until OpenMenu sets Menu again.
    			IsMenuClosed = true;
    			Status = MenuStatusEnum.None;
    		}

        if (IsButtonPressed("Options"))
        {
            Status = MenuStatusEnum.Options;
        }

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

    private void LoadGame()
    {
        DisplayBox("Load game");

        if (IsButtonPressed("Return to menu"))
        {
            Status = MenuStatusEnum.Menu;
        }

		// The autosave gets its own button, above the numbered slots.
		if(PlayerStats.Saves.IsAutoSave)
		{
	    		if(IsButtonPressed(" - AUTOSAVE - "))
	    		{
	    			Load(PlayerStats.Saves.AutoSave);
	    		}
		}

        foreach (var save in PlayerStats.Saves.SavePositions)
        {
            // Slots with ID 0 are never listed, on either the load or the save screen.
            if (save.ID == 0)
            {
                continue;
            }

            if (!string.IsNullOrEmpty(save.Name))
            {
                if (IsButtonPressed(save.Name))
                {
                    Load(save);
                }
            }
            else
            {
                // Pressing an empty slot here does nothing.
                if (IsButtonPressed(" - empty slot - "))
                {
                }
            }
        }
    }

    private void Load(SaveInfo saveInfo)
    {
        // The loading screen is raised before the save is read and applied.
        gui.loadingScreen.IsLoading = true;

        saveInfo.Load();
        PlayerStats.LoadGame(saveInfo.SaveContent);
    }

    private void SaveGame()
    {
        DisplayBox("Save game");

        if (IsButtonPressed("Return to menu"))
        {
            Status = MenuStatusEnum.Menu;
        }

        foreach (var save in PlayerStats.Saves.SavePositions)
        {
            if (save.ID == 0)
            {
                continue;
            }
            
            if (!string.IsNullOrEmpty(save.Name))
            {
                // Saving into a filled or an empty slot both close the menu.
                if (IsLabelButtonPressed(save.Name))
                {
                    Save(save);
                    IsMenuClosed = true;
                }
            }
            else
            {
                if (IsLabelButtonPressed(" - empty slot - "))
                {
                    Save(save);
                    IsMenuClosed = true;
                }
            }

            // HalfButtonMenu does not advance the row, so Delete sits on the same row as the slot
            // just drawn.
            if (IsHalfButtonPressed("Delete"))
            {
                Delete(save);
            }
        }
    }

	protected virtual void  RemovingAds()
	{
		
	}

	protected virtual void Credits()
	{
		
	}

	protected virtual void Delete(SaveInfo save)
	{
		PlayerStats.Saves.Delete(save);
	}

    protected virtual void Save(SaveInfo save)
    {
		var game = GameObject.Find("Game").GetComponent<GameManager>();

		PlayerStats.Saves.SavePosition(save, game);
    }

	private void Options()
	{
		var game = GameObject.Find("Game").GetComponent<GameManager>();


		DisplayBox("Options");

			if(IsButtonPressed("Return to menu"))
			{
				Status = MenuStatusEnum.Menu;
			}

		gui.Label(HalfLabelMenu, game.Settings.SoundVolumeLabel);
		if(IsHalfButtonPressed("Change"))
		{
			// Steps to the next enum value and wraps from the Over sentinel back to Off; the new
			// value is applied and then written out.
			game.Settings.SoundVolume++;
			if(game.Settings.SoundVolume == SoundVolumeEnum.Over)
			{
				game.Settings.SoundVolume = SoundVolumeEnum.Off;
			}
			game.ChangeSoundVolume();
			
			SettingsSaveLoad.SaveSettings(game.Settings);
		}

		gui.Label(HalfLabelMenu, game.Settings.MusicVolumeLabel);

		if (IsHalfButtonPressed("Change"))
		{
			game.Settings.MusicVolume++;
			if (game.Settings.MusicVolume == SoundVolumeEnum.Over)
			{
				game.Settings.MusicVolume = SoundVolumeEnum.Off;
			}
			game.ChangeMusicVolume();
			SettingsSaveLoad.SaveSettings(game.Settings);
		}


        string borderText;
        if (game.Settings.IsBorder)
        {
            borderText = "Border :On";
        }
        else
        {
            borderText = "Border :Off";            
        }

        gui.Label(HalfLabelMenu, borderText);
        if (IsHalfButtonPressed("Change"))
        {
            game.ChangeBorder();
            SettingsSaveLoad.SaveSettings(game.Settings);
        }
}


	protected bool IsButtonPressed(string caption)
	{
		if (gui.Button(ButtonMenu, caption, gui.Skin.customStyles[0]))
		{
			return true;
		}
		return false;
	}

	protected bool IsHalfButtonPressed(string caption)
	{
		if (gui.Button(HalfButtonMenu, caption, gui.Skin.customStyles[0]))
		{
			return true;
		}
		return false;
	}

    protected bool IsLabelButtonPressed(string caption)
    {
        if (gui.Button(HalfLabelMenu, caption, gui.Skin.customStyles[0]))
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Moves down one row, then returns the left part of it; e.g. the first read after a reset
	/// gives y = 80 + 80×1 = 160.
	/// </summary>
	protected Rect HalfLabelMenu
	{
		get
		{
            buttonIndex++;
			return new Rect(PosX + 75, 80 + (80*buttonIndex), 230, 40);
		}
	} 

	/// <summary>
	/// Reuses the current row without advancing, placing a 140-wide button right of the last
	/// HalfLabelMenu or ButtonMenu.
	/// </summary>
	protected Rect HalfButtonMenu
	{
		get
		{
			return new Rect(PosX + 330, 80 + (80*buttonIndex), 140, 40);
		}
	}

	protected Rect ButtonMenu
	{
		get
		{
			buttonIndex++;
			return new Rect(PosX + 75, 80 + (80*buttonIndex), 390, 40);
		}
	}
}
