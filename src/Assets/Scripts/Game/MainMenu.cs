/*
 * Main menu screen. Awake loads LocalDB and registers the UI mediator. Start applies the stored
 * volumes, starts background music and slides the buttons in. Clicks are handled by button name:
 * most send a notification and hide the menu, while "More" and "Rate" leave it visible. Escape or
 * Home sends SHOW_EXIT.
 */
using UnityEngine;
using System.Collections.Generic;
using NorvaDex.Patterns;

public class MainMenu : BaseUI
{
    private Global global;
    public List<Transform> mainMenuBtns;
    private bool hasReachEnd = false;
    private Transform playBtn = null;

    void Awake() 
    {
        // LocalDB is loaded here in Awake, so its volumes are ready when Start reads them.
        LocalDB.Init();
        Facade.Instance.RegisterMediator(new UIMediator());
    }

    void Start()
    {
        if (global == null)
        {
            global = Global.Instance;
        }

        AudioManager.Instance.SetMusicVolume(LocalDB.musicVolume);
        AudioManager.Instance.SetSoundVolume(LocalDB.soundVolume);
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);

        if (mainMenuBtns == null)
        {
            Debug.LogError("mainMenuBtn is null");
        }

        Show();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) ||
            Input.GetKeyDown(KeyCode.Home))
        {
            Facade.Instance.SendNotification(Notifications.SHOW_EXIT);
        }
    }

    public void ShowBanner()
    {
        // An empty 5 second tween serves as a delay before the banner is shown with argument 4.
        Go.to(transform, 5f, new GoTweenConfig().onComplete((c) =>
        {
            RiseSdk.Instance.ShowBanner(4);
        }));
    }

    public override void Show()
    {
        base.Show();

        ShowBtns();
    }

    public void BtnOnClick(GameObject obj)
    {
        IFacade facade = Facade.Instance;
        switch (obj.name)
        {
            case "Play":
                facade.SendNotification(Notifications.SHOW_SELECT_CAR);
                // Shows banner 4 at once, without the 5 second delay used by ShowBanner.
                RiseSdk.Instance.ShowBanner(4);
                Hide();
                break;
            case "Help":
                facade.SendNotification(Notifications.SHOW_HELP);
                Hide();
                break;
            case "More":
                RiseSdk.Instance.ShowMore();
                break;
            case "Rank":
                facade.SendNotification(Notifications.SHOW_RANK);
                Hide();
                break;
            case "Rate":
                // Rate and Option pass this menu's GameObject as the notification body, so the
                // receiver gets the menu; Option also hides it.
                facade.SendNotification(Notifications.SHOW_RATE, gameObject);
                break;
            case "Option":
                facade.SendNotification(Notifications.SHOW_OPTION, gameObject);
                Hide();
                break;
            default:
                break;
        }
    }

    private void ShowBtns()
    {
        // Matches lowercase transform names; transforms with other names are left untouched. Each
        // slide takes 1 second: "play" comes in from the right, "title" from the left, and "more",
        // "rank" and "option" rise from below.
        foreach (Transform btn in mainMenuBtns)
        {
            if (btn.name == "play")
            {
                ShowBtnsTween(TweenDirection.HorizontalRight, btn, 1, false);
            }
            else if (btn.name == "more")
            {
                ShowBtnsTween(TweenDirection.VerticalDown, btn, 1, false);
            }
            else if (btn.name == "rank")
            {
                ShowBtnsTween(TweenDirection.VerticalDown, btn, 1, false);
            }
            else if (btn.name == "option")
            {
                ShowBtnsTween(TweenDirection.VerticalDown, btn, 1, false);
            }
            else if (btn.name == "title")
            {
                ShowBtnsTween(TweenDirection.HorizontalLeft, btn, 1, false);
            }
        }
    }
}
