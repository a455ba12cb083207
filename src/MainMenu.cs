using UnityEngine;

/// <summary>
/// The main menu's screen (level 0). Draws its MainMenuGUI unless a load has begun.
/// </summary>
public class MainMenu : BasicGUI
{
    private MainMenuGUI menuGUI;

    private void Start()
    {
        Prepare();
        menuGUI = new MainMenuGUI();
        menuGUI.menu = this;
        menuGUI.Prepare(this, GameObject.Find("PlayerStatsCampaignLoaded").GetComponent<PlayerCampaignStats>());
        menuGUI.Status = MenuStatusEnum.Menu;
    }

    private void OnGUI()
    {
        if (!loadingScreen.IsLoading)
            menuGUI.GUI();
    }
}
