/*
 * Draws the bottom bar for one unit and a detail page that slides in from the right, with the
 * slide driven by the game manager's UnitPageStatus. Prepare must run first: it stores the
 * GameGUI, sets the bar height and slide limits, and loads the twenty rank textures and four
 * target icons. Frame moves the page one step per call. At the end of a slide it tells the camera
 * to show the detail camera or to destroy the detail unit. UnitGUI then draws the bar for the
 * given unit, and draws the page whenever the status is not Hidden. The page's fields and stats
 * appear only once the status is Visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailUnitGUI
{
    public GameGUI gui;

    /// <summary>
    /// Pixels the page moves per Frame call, not scaled by frame time; with a screen width of 1000,
    /// rightX is 1200 and the page needs 30 calls to reach 0 (29 steps of 40.8 leave 16.8).
    /// </summary>
    float speed = 40.8f;
    float basicHeight;
    /// <summary>
    /// Current left edge of the sliding page, kept between leftX and rightX; it starts at rightX,
    /// which is off screen.
    /// </summary>
    float currentXPos;
    float leftX;
    float rightX;
    float startX;
    List<RankTexture> Ranks;

    Texture2D Ship;
    Texture2D Tank;
    Texture2D Submarine;
    Texture2D Airplane;

    /// <summary>
    /// Only the two transition states move the page; each clamps at its limit and fires its camera
    /// call on every later Frame while the status stays unchanged.
    /// </summary>
    public void Frame() {
        switch (gui.gameManager.UnitPageStatus)
        {
            case UnitPageEnum.HiddenToVisible:
                currentXPos -= speed;
                if (currentXPos <= leftX)
                {
                    currentXPos = leftX;
                    gui.gameCamera.EnableDetailCamera();
                }
                break;
            case UnitPageEnum.VisibleToHidden:
                currentXPos += speed;
                if (currentXPos >= rightX)
                {
                    currentXPos = rightX;
                    gui.gameCamera.DestroyDetailUnit();
                }
                break;
        }
    }

    public void Prepare(GameGUI g)
    {
        Ranks = new List<RankTexture>();
        gui = g;
        // Top of the bottom bar, 110 pixels above the screen bottom; all bar elements are laid out
        // from it and from startX.
        basicHeight = gui.ScreenHeight - 110;
        leftX = 0;
        rightX = gui.ScreenWidth * 1.2f;
        currentXPos = rightX;

        // Ranks 1 to 20 are loaded from GUI/XP/Rank1 to Rank20; RankByID finds a texture only for
        // levels in that range.
        for (int i = 1; i <= 20; i++)
        {
            RankTexture item = new RankTexture();
            item.Rank = i;
            item.Texture = (Texture2D)Resources.Load("GUI/XP/Rank" + i.ToString());
            Ranks.Add(item);
        }

        Ship = (Texture2D)Resources.Load("GUI/Icon/Ship");
        Tank = (Texture2D)Resources.Load("GUI/Icon/Tank");
        Submarine = (Texture2D)Resources.Load("GUI/Icon/Submarine");
        Airplane = (Texture2D)Resources.Load("GUI/Icon/Air");

        startX = g.ScreenWidth / 2;
    }

    /// <summary>
    /// Returns false and draws nothing when unit is null, so the caller can tell whether a unit bar
    /// was shown.
    /// </summary>
    public bool UnitGUI(BaseUnit unit)
    {
        if (unit != null)
        {
            UnitDetail(unit);
            if (gui.gameManager.UnitPageStatus != UnitPageEnum.Hidden)
            {
                PageDetail(unit);
            }
            return true;
        }
        return false;
    }

    public void UnitDetail(BaseUnit unit)
    {
        // An invisible button styled as a label sits under the unit icon, so clicking the icon
        // acts as a right click.
        if (gui.Button(new Rect(startX - 30, basicHeight, 100, 100), string.Empty, gui.Skin.label))
            gui.gameController.RightButtonClick();
        gui.DrawTexture(new Rect(startX - 35, basicHeight, 100, 100), unit.Unit.Icon);
        gui.Label(startX + 80, basicHeight, 110, 40, unit.Unit.Name, gui.Skin.customStyles[3]);
        // A black square is drawn first as the background for the rank badge; if the XP level has
        // no texture, only the square shows.
        gui.DrawTexture(startX + 200, basicHeight, 40, 40, gui.Black);
        gui.DrawTexture(startX + 200, basicHeight, 40, 40, RankByID(unit.Stats.XPLevel));

        Rect r;
        if (unit.Stats.IsRepair)
        {
            r = new Rect(startX + 90, basicHeight + 60, 120, 40);
            gui.Label(r, "Refill", gui.Skin.customStyles[0]);    
        }

        // Each ammo type gets one line, 30 pixels apart, starting 100 pixels above the screen
        // bottom.
        float currentPos = gui.ScreenHeight - 100;
        foreach (CurrentAmmoStats ammo in unit.Stats.AmmoStats)
        {
            gui.Label(startX + 260, currentPos, 80, 30, ammo.Letter + " - " + ammo.CurrentAmount);
            currentPos += 30;
        }

        r = new Rect(gui.ScreenWidth - 125, gui.ScreenHeight - 50, 110, 45);
        // The Detail button toggles the page: when the page is not fully Visible it asks the
        // camera to show the detail unit, and otherwise to hide it.
        if (gui.Button(r, "Detail", gui.Skin.customStyles[0]))
        {
            if (gui.gameManager.UnitPageStatus != UnitPageEnum.Visible)
                gui.gameCamera.DisplayDetailUnitCamera(unit);
            else
                gui.gameCamera.HideDetailUnitCamera(unit);
        }

        // Everything below this, including the move and attack markers and the refill controls, is
        // drawn only for units owned by the current player.
        if (unit.PlayerID != gui.gameManager.CurrentPlayer.PlayerID)
            return;

        if (!unit.Stats.IsMoved)
            gui.DrawTexture(gui.ScreenWidth - 170, gui.ScreenHeight - 110, 40, 40, gui.gameManager.Move);
        if (!unit.Stats.IsAttacked)
            gui.DrawTexture(gui.ScreenWidth - 170, gui.ScreenHeight - 50, 40, 40, gui.gameManager.Attack);

        r = new Rect(gui.ScreenWidth - 125, gui.ScreenHeight - 110, 110, 40);
        // Refill and Cancel share one rect. Refill costs 5 credits, and Cancel on a repairing unit
        // returns those 5.
        if (unit.CanRefill)
        {
            if (gui.Button(r, "Refill", gui.Skin.customStyles[0]))
            {
                // The repair start and the refill update are wrapped between DeselectUnit and
                // SelectUnit, so the selection is applied again after the unit's state has
                // changed.
                unit.DeselectUnit();
                unit.Stats.StartRepair();
                unit.DetermineUnitRefill();
                unit.SelectUnit();

                gui.gameManager.PlayerStats.Campaign.Credits -= 5;
            }
        }
        else if (unit.Stats.IsRepair)
        {
            if (gui.Button(r, "Cancel", gui.Skin.customStyles[0]))
            {
                gui.gameManager.PlayerStats.Campaign.Credits += 5;
                unit.Stats.StopRepair();
            }
        }
    }

    public void PageDetail(BaseUnit unit)
    {
        // The stats column starts at 60% of the screen width; at a width of 1000, panels start at
        // 620, text at 650 and text width is 350.
        int basic = (int)(gui.ScreenWidth * 0.6f);

        // The Bottom backdrop is drawn only while the page is sliding; once Visible, only the
        // Detail texture is drawn.
        if (gui.gameManager.UnitPageStatus != UnitPageEnum.Visible)
        {
            gui.DrawTexture(currentXPos, -2, gui.ScreenWidth * 1.8f, gui.ScreenHeight - 118, gui.Bottom);
        }
        gui.DrawTexture(currentXPos, -6, gui.ScreenWidth, gui.ScreenHeight - 114, gui.Detail);

        if (gui.gameManager.UnitPageStatus != UnitPageEnum.Visible)
            return;

        gui.Label(basic + 20, 30, gui.ScreenWidth - (basic + 50), 40, string.Empty, gui.Skin.customStyles[3]);

        if (unit.IsCoreUnit)
            gui.Label(basic + 50, 35, 300, 30, unit.Unit.Name + " (core unit)");
        else
            gui.Label(basic + 50, 35, 300, 30, unit.Unit.Name);

        gui.Label(basic + 20, 80, gui.ScreenWidth - (basic + 50), 130, string.Empty, gui.Skin.customStyles[3]);

        gui.Label(basic + 50, 90, 300, 30, "Type: " + unit.Unit.TypeName);

        int armorBonus = gui.gameManager.PlayerStats.Campaign.ArmorBonus(unit.Unit.UnitType);
        // Armor and damage bonuses from the campaign are shown only for player 1's units; other
        // units show the base value.
        if (armorBonus != 0 && unit.PlayerID == 1)
        {
            int armors = unit.Unit.Armor + armorBonus;

            gui.Label(basic + 50, 120, 300, 30, "Armor: " + unit.Unit.Armor + " + bonus " + armorBonus + " (" + armors + ")");
        }
        else
            gui.Label(basic + 50, 120, 300, 30, "Armor: " + unit.Unit.Armor);

        gui.Label(basic + 50, 150, 300, 30, "Sight range: " + unit.Unit.SightRange);
        gui.Label(basic + 50, 180, 300, 30, "Movement speed: " + unit.Unit.MovementSpeed);

        float pos = 250;
        float w = gui.ScreenWidth - (basic + 50);
        // Each ammo type gets a 190-pixel block starting at y 250, so a second block starts at
        // 440; target icons run rightward from basic+150 in 40-pixel steps.
        foreach (CurrentAmmoStats ammo in unit.Stats.AmmoStats)
        {
            gui.Label(basic + 20, pos, gui.ScreenWidth - (basic + 50), 185, string.Empty, gui.Skin.customStyles[3]);
            gui.Label(basic + 50, pos + 10, w, 30, ammo.AmmoStats.Ammo.Name + " (" + ammo.Letter + ")");

            int damageBonus = gui.gameManager.PlayerStats.Campaign.DamageBonus(unit.Unit.UnitType);
            if (damageBonus != 0 && unit.PlayerID == 1)
            {
                int damages = damageBonus + ammo.AmmoStats.Damage;
                gui.Label(basic + 50, pos + 45, w, 30, "Damage: " + ammo.AmmoStats.Damage + " + bonus " + damageBonus + " (" + damages + ")");
            }
            else
                gui.Label(basic + 50, pos + 45, w, 30, "Damage: " + ammo.AmmoStats.Damage);

            gui.Label(basic + 50, pos + 80, w, 30, "Range: " + ammo.AmmoStats.Ammo.MinRange + " - " + ammo.AmmoStats.Ammo.MaxRange);
            gui.Label(basic + 50, pos + 115, w, 30, "Amount: " + ammo.CurrentAmount + " / " + ammo.AmmoStats.MaximumAmount);
            gui.Label(basic + 50, pos + 150, 100, 30, "Targets:");
            float iconX = basic + 150;
            foreach (AmmoTarget t in ammo.AmmoStats.Ammo.PossibleTargets)
            {
                switch (t.PossibleTarget)
                {
                    case TargetTypeEnum.Air: gui.DrawTexture(iconX, pos + 150, 30, 30, Airplane); break;
                    case TargetTypeEnum.Land: gui.DrawTexture(iconX, pos + 150, 30, 30, Tank); break;
                    case TargetTypeEnum.Navy: gui.DrawTexture(iconX, pos + 150, 30, 30, Ship); break;
                    case TargetTypeEnum.Submarine: gui.DrawTexture(iconX, pos + 150, 30, 30, Submarine); break;
                }
                iconX += 40;
            }
            pos += 190;
        }

        // An invisible button over the left 55% of the screen, above the bottom bar, acts as a
        // right click while the page is open.
        if (gui.Button(new Rect(0, 0, gui.ScreenWidth * 0.55f, Screen.height - 160), string.Empty, gui.Skin.label))
            gui.gameController.RightButtonClick();
    }

    /// <summary>
    /// Linear search of the loaded ranks; returns null for any level outside 1 to 20.
    /// </summary>
    UnityEngine.Texture2D RankByID(int rank)
    {
        foreach (RankTexture item in Ranks)
        {
            if (item.Rank == rank)
                return item.Texture;
        }
        return null;
    }
}
