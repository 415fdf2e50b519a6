/*
 * Connects named notifications to the game scene's dialogs, its audio and the Game singleton.
 * OnRegister loads LocalDB and finds the dialog components under /GameUI/GameDlg, and
 * HandleNotification then dispatches each listed name. Game itself sends countdown, gameOver,
 * showWatchAd and showAnimalSkillGuide here. showMain ends the run, starts loading another scene,
 * saves LocalDB and unregisters this mediator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;

/// <summary>
/// MediatorClass
/// </summary>
public class GameMediator : Mediator
{
    /// <summary>
    /// Hides the base NAME; used both to register this mediator and to remove it in showMain.
    /// </summary>
    public new const string NAME = "GameMediator";
    AudioManager audioManager;

    CountDownShow countDown;
    PauseDlg pause;
    OverDlg over;
    Loading loading;
    OptionDlg optionDlg;
    WatchAdDlg watchAdDlg;
    GuideDlg guideDlg;

    static Dictionary<string, int> ep;


    public GameMediator()
        : base(NAME)
    {

    }

    /// <summary>
    /// LocalDB.Init runs first so that stored flags are loaded before any handler reads them. The
    /// lookups need the child names shown under that path.
    /// </summary>
    public override void OnRegister()
    {
        //加载数据
        LocalDB.Init();
        Transform panelTransForm = GameObject.Find("/GameUI/GameDlg").transform;
        loading = panelTransForm.Find("Loading").GetComponent<Loading>();
        countDown = panelTransForm.Find("CountDown").GetComponent<CountDownShow>();
        over = panelTransForm.Find("DlgOver").GetComponent<OverDlg>();
        pause = panelTransForm.Find("DlgPause").GetComponent<PauseDlg>();
        optionDlg = panelTransForm.Find("OptionDlg").GetComponent<OptionDlg>();
        watchAdDlg = panelTransForm.Find("WatchAdDlg").GetComponent<WatchAdDlg>();
        guideDlg = panelTransForm.Find("Guide").GetComponent<GuideDlg>();
        loading.RemoveSelf();
        countDown.RemoveSelf();
        over.RemoveSelf();
        pause.RemoveSelf();
        audioManager = AudioManager.Instance;
    }

    // List all your listener's notification interests here
    override public IList<string> ListNotificationInterests()
    {
        List<string> notiList = new List<string>();

        notiList.Add("setSoundPitch");
        notiList.Add("playSound");
        notiList.Add("stopSound");
        notiList.Add("playSoundLoop");
        notiList.Add("playBgMusic");

        notiList.Add("startGame");
        notiList.Add("restartGame");
        notiList.Add("countdown");
        notiList.Add("pauseGame");
        notiList.Add("showWatchAd");
        notiList.Add("watchAdContinue");
        notiList.Add("gameOver");
        notiList.Add("resumeGame");

        notiList.Add("soundOff");

        notiList.Add("showMain");
        notiList.Add("showOption");
        notiList.Add("changeMusicVolume");
        notiList.Add("changeSoundVolume");

        notiList.Add("showAnimalSkillGuide");
        return notiList;
    }

    // Handle all notifications this Mediator is interested in.
    override public void HandleNotification(INotification notification)
    {
        object notiBody = notification.Body;
        string notiName = notification.Name;

        switch (notiName)
        {
            case "setSoundPitch":
                break;

            // Audio requests are skipped while audioManager is null, and the body's string form is
            // used as the sound name.
            case "playSound":
                if (null != audioManager)
                {
                    audioManager.PlaySound(notiBody.ToString());
                }
                break;

            case "stopSound":
                if (null != audioManager)
                {
                    audioManager.StopSound(notiBody.ToString());
                }
                break;

            case "playSoundLoop":
                if (null != audioManager)
                {
                    string name = notiBody.ToString();
                    audioManager.PlaySound(name, true);
                }
                break;

            case "playBgMusic":
                if (null != audioManager)
                {
                    audioManager.PlayMusic("GameBG1");
                }
                break;

            // The drive guide appears only on the first start, since the flag is saved to LocalDB
            // before it is shown.
            case "startGame":
                if (!LocalDB.HasDriveGuide)
                {
                    LocalDB.HasDriveGuide = true;
                    guideDlg.ShowDriveGuide();
                }
                Game.Instance.StartGame();
                break;
            case "restartGame":
                Game.Instance.RestartGame();
                break;
            case "pauseGame":
                // The pause dialog opens only when neither the over dialog nor the pause dialog is
                // already showing.
                if (!over.IsShow() && !pause.IsShow())
                {
                    pause.Show();
                }
                break;
            case "showWatchAd":
                 watchAdDlg.Show(notiBody as GameObject);
                break;
            case "watchAdContinue":
                Game.Instance.WatchAdContinue();
                break;
            case "gameOver":
                // Hides pause first so the over dialog is the only one on screen.
                pause.Hide();
                over.Show();
                break;
            case "resumeGame":
                Game.Instance.ResumeGame();
                break;
            case "countdown":
                countDown.Show();
                break;
            case "changeSoundVolume":
                Game.Instance.ChangeSoundVolume();
                break;
            case "showMain":
                // Tears down the run before the scene load, saves LocalDB, then unregisters so
                // this mediator stops receiving notifications.
                Game.Instance.Dispose();
                over.RemoveSelf();
                pause.RemoveSelf();
                GameObject camera = GameObject.Find("MainCamera");
                if(camera != null){
                    camera.SetActive(false);
                }
                loading.Load("Menu_shu");

                // 存储历史数据
                LocalDB.save();
                

                Facade.Instance.RemoveMediator(GameMediator.NAME);
                break;
            case "showOption":
                optionDlg.Show();
                break;
            case "showAnimalSkillGuide":
                // The body is a MotoType name produced by ToString in Game, parsed back to the
                // enum here.
                guideDlg.ShowAnimalSkillGuide((Global.MotoType)System.Enum.Parse(typeof(Global.MotoType), notiBody.ToString()));
                break;

            default:
                break;
        }
    }
}
