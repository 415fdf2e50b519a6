/*
 * In-game HUD that copies race values (distance, gold, time left, distance to goal, energy,
 * special mode timer) into its labels and sliders through setter properties. It slides its panels
 * in or out with ShowBtnsTween. Awake stores it in the static Instance and registers the game
 * mediator. Controls are wired by giving the MotoControl the ControlInput components found by name
 * under controlGravitySensor. ResetGameUI sets the starting values from the first goal in Global,
 * and PauseOnClick pauses only in the running or special-mode states.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvaDex.Patterns;
using NorvaDex.Utils;

public class GameUI : BaseUI
{
    private static GameUI _instance;
    private int selectCar;

    public Transform titleTransform;
    public Text distanceNumLabel;
    public Text goldNumLabel;
    public Transform rewardTimeTransform;
    public Text rewardTimeNumLabel;
    public Transform timeOutTransform;
    public Transform timeLeftTransform;
    public Transform distanceToGoTransform;
    public Text distanceToGoNumLabel;
    public Text timeLeftLabel;
    public Transform energyTransform;

    public Transform controlGravitySensor;

    public Transform pause;

    /// <summary>
    /// Seconds left until the reward timer text next switches color while waiting for special mode;
    /// set back to 0.2 after each switch.
    /// </summary>
    private float flashUI = 0.2f;
    /// <summary>
    /// Original label color, read in Start so flashing and hiding can restore it.
    /// </summary>
    private Color rewardColor;

    private float distanceNum = 0f;
    private float goldNum = 0f;
    private int rewardTimeNum = 0;
    private int distanceToGoNum = 0;
    private float timeLeftNum = 0f;
    private float energyNum = 0f;

    void Awake()
    {
        // Once this has run, Instance returns the stored object without searching the scene.
        _instance = this;
        Facade.Instance.RegisterMediator(new GameMediator());
    }

    void Start()
    {
        selectCar = LocalDB.selectCar;
        AudioManager.Instance.SetMusicVolume(LocalDB.musicVolume);
        AudioManager.Instance.SetSoundVolume(LocalDB.soundVolume);
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
        rewardColor = rewardTimeTransform.GetComponent<Text>().color;
    }

    /// <summary>
    /// With isHide true the four panels slide out and are deactivated; with isShowTween false they
    /// are switched on or off at once with no animation. Each slide lasts 0.1 seconds.
    /// </summary>
    private void ShowGameUI(bool isHide = false, bool isShowTween = true)
    {
        if (isShowTween)
        {
            ShowBtnsTween(TweenDirection.VerticalUp, titleTransform, 0.1f, isHide);
            ShowBtnsTween(TweenDirection.HorizontalLeft, timeLeftTransform, 0.1f, isHide);
            ShowBtnsTween(TweenDirection.HorizontalRight, distanceToGoTransform, 0.1f, isHide);
            ShowBtnsTween(TweenDirection.HorizontalRight, energyTransform, 0.1f, isHide);
        }
        else
        {
            titleTransform.gameObject.SetActive(!isHide);
            timeLeftTransform.gameObject.SetActive(!isHide);
            distanceToGoTransform.gameObject.SetActive(!isHide);
            energyTransform.gameObject.SetActive(!isHide);
        }
    }

    public void UpdateGameControlUI(MotoControl myMotoControl)
    {
        controlGravitySensor.gameObject.SetActive(true);
        // Each Find needs the exact child name, because Find returns null for a name it does not
        // find.
        myMotoControl.inputControlLeft = controlGravitySensor.Find("Left").GetComponent<ControlInput>();
        myMotoControl.inputControlRight = controlGravitySensor.Find("Right").GetComponent<ControlInput>();
        myMotoControl.inputControlSpeedUp = controlGravitySensor.Find("GestureTouchSpeedUp").GetComponent<ControlInput>();
        myMotoControl.inputControlSpeedDown = controlGravitySensor.Find("SpeedDown").GetComponent<ControlInput>();
        myMotoControl.inputControlJump = controlGravitySensor.Find("GestureTouchJump").GetComponent<ControlInput>();
    }

    public void ResetGameUI(bool isResume = false)
    {
        ShowGameUI(false, true);
        // A resume keeps the current values and only brings back the panels and the pause button.
        // A new run resets the counters and takes the distance and time targets from goal 0.
        if (!isResume)
        {
            GameUIDistance = 0;
            GameUIGold = 0;
            GameUITimeLeftSlider = 1;
            GameUIDistanceToGoSlider = 0;
            GameUIDistanceToGoNum = Global.Instance.goal[0].distance;
            GameUITimeLeftNum = Global.Instance.goal[0].time;
            GameUIEnergySlider = 0;
            selectCar = LocalDB.selectCar;
        }

        pause.gameObject.SetActive(true);
    }

    public void ResetEffect()
    {
        rewardTimeTransform.gameObject.SetActive(false);
        timeOutTransform.gameObject.SetActive(false);
    }

    public void HideGameUI(bool isShowTween = true)
    {
        ShowGameUI(true, isShowTween);
        rewardTimeTransform.gameObject.SetActive(false);
        timeOutTransform.gameObject.SetActive(false);
    }

    public int HighScore
    {
        get
        {
            var rankList = LocalDB.rankList;
            // Uses the score of the first rank entry as the high score; an empty list gives 0.
            if (rankList.Count == 0)
                return 0;
            else
                return rankList[0].score;
        }
    }

    public float GameUIDistance
    {
        get
        {
            return distanceNum;
        }
        set
        {
            distanceNum = value;
            // N2 gives two decimals with group separators, e.g. 1234.5 shows as "1,234.50KM" under
            // an English culture.
            distanceNumLabel.text = string.Format("{0:N2}", distanceNum) + "KM";
        }
    }

    public float GameUIGold
    {
        get
        {
            return goldNum;
        }
        set
        {
            goldNum = value;
            goldNumLabel.text = goldNum.ToString();
        }
    }

    // 显示特殊模式
    public void ShowSpecialModel(bool isWaitSpecialModel = false, bool isHide = false)
    {
        // Slides the timer in only when it is hidden and the call is neither waiting nor hiding.
        // Hiding restores the color before deactivating, so the next show does not start in the
        // flash color.
        if (!rewardTimeTransform.gameObject.activeSelf && !isHide && !isWaitSpecialModel)
        {
            ShowBtnsTween(TweenDirection.VerticalUp, rewardTimeTransform, 0.1f, false);
        }
        else if (rewardTimeTransform.gameObject.activeSelf && isHide)
        {
            rewardTimeTransform.GetComponent<Text>().color = rewardColor;
            rewardTimeTransform.gameObject.SetActive(false);
        }

        // Each call subtracts fixedDeltaTime, so with a 0.02 step the color switches between green
        // and the original every 10 calls.
        if (isWaitSpecialModel && !isHide)
        {
            flashUI -= Time.fixedDeltaTime;
            if (flashUI <= 0)
            {
                flashUI = 0.2f;
                if (rewardTimeTransform.GetComponent<Text>().color == Color.green)
                {
                    rewardTimeTransform.GetComponent<Text>().color = rewardColor;
                }
                else
                {
                    rewardTimeTransform.GetComponent<Text>().color = Color.green;
                }
            }
        }
        else if(!isHide)
        {
            rewardTimeTransform.GetComponent<Text>().color = rewardColor;
        }
    }

    // 特殊模式时间
    public int GameUISpecialModelTime
    {
        get
        {
            return rewardTimeNum;
        }

        set
        {
            rewardTimeNum = value;
            rewardTimeNumLabel.text = TimeUtil.FormatMilliSecondsToString(rewardTimeNum, 2);
        }
    }

    // 时间轴slider
    public float GameUITimeLeftSlider
    {
        get
        {
            return timeLeftTransform.GetComponent<Slider>().value;
        }

        set
        {
            // Clamps to the slider's 0 to 1 range, e.g. 1.3 becomes 1 and -0.2 becomes 0.
            if (value > 1.0f) value = 1;
            if (value < 0) value = 0;
            timeLeftTransform.GetComponent<Slider>().value = value;
        }
    }

    // 目的地slider
    public float GameUIDistanceToGoSlider
    {
        get
        {
            return distanceToGoTransform.GetComponent<Slider>().value;
        }

        set
        {
            if (value > 1.0f) value = 1;
            if (value < 0) value = 0;
            distanceToGoTransform.GetComponent<Slider>().value = value;
        }
    }

    // 特殊模式时间到了
    public void ShowTimeOut(bool isHide = false)
    {
        // Shows only when inactive and hides only when active, so repeated calls do not restart
        // the tween.
        if (!timeOutTransform.gameObject.activeSelf && !isHide)
        {
            ShowBtnsTween(TweenDirection.VerticalUp, timeOutTransform, 0.1f, false);
        }
        else if (timeOutTransform.gameObject.activeSelf && isHide)
        {
            timeOutTransform.gameObject.SetActive(false);
        }
    }

    public void ShowGoalUI(bool isHide = false)
    {
        // The goal-distance and time-left panels move together, based on whether the distance
        // panel is active.
        if (!distanceToGoTransform.gameObject.activeSelf && !isHide)
        {
            ShowBtnsTween(TweenDirection.HorizontalRight, distanceToGoTransform, 0.1f, false);
            ShowBtnsTween(TweenDirection.HorizontalRight, timeLeftTransform, 0.1f, false);
        }
        else if (distanceToGoTransform.gameObject.activeSelf && isHide)
        {
            distanceToGoTransform.gameObject.SetActive(false);
            timeLeftTransform.gameObject.SetActive(false);
        }
    }

    public float GameUITimeLeftNum
    {
        get
        {
            return timeLeftNum;
        }

        set
        {
            timeLeftNum = value;
            // One decimal, e.g. 12.34 shows as 12.3.
            timeLeftLabel.text = string.Format("{0:N1}", timeLeftNum);
        }
    }

    public int GameUIDistanceToGoNum
    {
        get
        {
            return distanceToGoNum;
        }

        set
        {
            distanceToGoNum = value;
            distanceToGoNumLabel.text = distanceToGoNum.ToString();
        }
    }

    public float GameUIEnergySlider
    {
        get
        {
            return energyNum;
        }
        set
        {
            // energyNum keeps the value as given; the Slider clamps only its own displayed value
            // to its range.
            energyNum = value;
            energyTransform.GetComponent<Slider>().value = energyNum;
        }
    }

    public static GameUI Instance
    {
        get
        {
            // Searches the scene when accessed before Awake has run, or after the stored object
            // was destroyed, since Unity's equality treats a destroyed object as null.
            if(_instance == null)
            {
                _instance = (GameUI)FindObjectOfType(typeof(GameUI));
            }
            return _instance;
        }
    }

    public void PauseOnClick()
    {
        // Pause is ignored in any state other than Run, WaitSpecialModel and SpecialModel.
        if (Game.Instance.NowGameState != Game.GameState.Run && Game.Instance.NowGameState != Game.GameState.WaitSpecialModel && Game.Instance.NowGameState != Game.GameState.SpecialModel)
            return;

        // Sets the global pause flag before sending the notification, and hides the pause button
        // until ResetGameUI shows it again.
        Global.m_gamePause = true;
        pause.gameObject.SetActive(false);

        RiseSdk.Instance.ShowAd("pause");

        Facade.Instance.SendNotification(Notifications.PAUSE_GAME);    
    }
}
