/*
 * Plays an intro of four captioned messages separated by fades of a full-screen texture, then
 * offers a button that loads scene 1. Update runs a state machine on status: WaitBeforeClear waits
 * waitingTimer, FadeToClear lowers the texture's alpha, DisplayText holds the message for 6
 * seconds, and ClearToFade raises the alpha and moves index to the next message. After the last
 * message, status becomes END. OnGUI draws Messages[index] while a message is showing or fading,
 * and a click above the bottom 100 pixels skips straight to scene 1. The particle objects are
 * switched on as index reaches 1 and 2, and one explosion is spawned when index reaches 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IntroScene : BasicGUI
{

    public GUITexture texture;

    IntroStatus status;
    /// <summary>
    /// Shared by the two timed states; each resets it to 0 when it moves status on.
    /// </summary>
    float currentTimer = 0;
    public float fadeSpeed = 0.003f;
    public GameObject FirstParticle;
    public GameObject SecondParticle;
    public GameObject Explosion;
    private float waitingTimer = 0.1f;
    Vector3 explosionPosition = new Vector3(149, 23, 204);

    List<string> Messages;
    bool IsExplosion;

    int index = 0;

    void Awake()
    {
        // Offsets the inset by half the screen each way, so the texture spans the whole screen
        // around its anchor.
        texture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        status = IntroStatus.WaitBeforeClear;
        GlobalSettings settings = SettingsSaveLoad.GetSettings();
        audio.volume = settings.CalculateVolume(settings.MusicVolume);
    }

    void Start()
    {
        Prepare();
        Messages = new List<string>();
        Messages.Add("Earth had learned to live in peace after centuries of war but this peace didn’t last long. Everything changed when DS-07 planet in Alfa Centauri was discovered.");
        Messages.Add("This planet, rich in resources, divided humankind and former allies became enemies. War started year 2079.");
        Messages.Add("Atmosphere of DS-07 makes this planet inhabitable by humans, so the entire war is fought using war machinery without any infantry.");
        Messages.Add("High number of lost lives shadows any material costs. All of earth’s economy is subjected to war machinery on remote planet.");
        FirstParticle.SetActive(false);
        SecondParticle.SetActive(false);
    }
    void Update()
    {
        switch (status)
        {
            case IntroStatus.DisplayText:
                // IsExplosion keeps the explosion to a single instance, although this branch runs
                // every frame while index is 3.
                if(index == 3  && !IsExplosion)
                {
                    GameObject explosionObject = (GameObject)Instantiate(Explosion);
                    explosionObject.transform.position = explosionPosition;
                    IsExplosion = true;
                }
                currentTimer += Time.deltaTime;
                if(currentTimer > 6)
                {
                    currentTimer = 0;
                    status = IntroStatus.ClearToFade;
                }
                break;
            case IntroStatus.ClearToFade:
                FadeToBlack();
                break;
            case IntroStatus.FadeToClear:
                FadeToClear();
                break;
            case IntroStatus.WaitBeforeClear:
                currentTimer += Time.deltaTime;
                if(currentTimer > waitingTimer)
                {
                    currentTimer = 0;
                    status = IntroStatus.FadeToClear;
                }
                break;
        }
    }

    void OnGUI()
    {
        if (loadingScreen.IsLoading)
            return;
        if (status == IntroStatus.DisplayText || status == IntroStatus.FadeToClear || status == IntroStatus.ClearToFade)
        {
            // index stays below Messages.Count here, because FadeToBlack switches to END the
            // moment index reaches the count.
            Label(40, ScreenHeight - 120, ScreenWidth - 80, 120, Messages[index], Skin.customStyles[2]);
            if(Button(new Rect(0, 0, ScreenWidth, ScreenHeight - 100), string.Empty, Skin.label))
            {
                loadingScreen.IsLoading = true;
                Application.LoadLevel(1);
            }
        }

        if(status == IntroStatus.END)
        {
            Rect r = new Rect(40, ScreenHeight - 80, ScreenWidth - 80, 80);
            if(Button(r, "Continue", Skin.customStyles[3]))
            {
                loadingScreen.IsLoading = true;
                Application.LoadLevel(1);
            }
        }
    }
    /// <summary>
    /// Alpha falls by a fixed 0.005 per frame, so from 1 it takes about 190 frames to reach 0.05.
    /// There it snaps to clear and text display starts.
    /// </summary>
    void FadeToClear()
    {
        Color c = texture.color;
        c.a -= 0.005f;
        texture.color = c;
        if (texture.color.a <= 0.05f)
        {
            texture.color = Color.clear;
            status = IntroStatus.DisplayText;
        }

    }

    void FadeToBlack()
    {
        Color c = texture.color;
        c.a += 0.005f;
        texture.color = c;
        if (texture.color.a >= 0.95f)
        {
            status = IntroStatus.WaitBeforeClear;
            index++;
            if (index == 1)
                FirstParticle.SetActive(true);
            if (index == 2)
                SecondParticle.SetActive(true);
            if (index == Messages.Count)
            {
                status = IntroStatus.END;
            }
                

        }
    }
}
