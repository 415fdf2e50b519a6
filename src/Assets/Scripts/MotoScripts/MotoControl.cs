/*
 * Drives the player's motorcycle on each physics step. It reads the left, right, speed and jump
 * inputs, moves and tilts the model inside a clamped road width, steps a speed state machine and
 * runs a ballistic jump. Hits from NPC cars, obstacles and bombs all go through one crash routine;
 * a shield or the blinking state can absorb the hit, and otherwise the game moves to its
 * AfterCollide state. Pickups start timed magnet and shield effects with particle FX, and a full
 * energy bar triggers the skill chosen by mySkillType. InitMoto must run before the first physics
 * step, because it fetches the Animation and creates the sound sources that FixedUpdate uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class MotoControl : MonoBehaviour
{
    #region 对外属性或方法

    /// <summary>
    /// Set by other code before use. InitMoto, AfterCollider and TimeOutState write to all five
    /// controllers, while steering reads left and right only when they are not null.
    /// </summary>
    [HideInInspector]
    public ControlInput inputControlLeft;                   //向左输入控制器
    [HideInInspector]
    public ControlInput inputControlRight;                  //向右输入控制器
    [HideInInspector]
    public ControlInput inputControlSpeedUp;                //加速输入控制器
    [HideInInspector]
    public ControlInput inputControlSpeedDown;              //减速输入控制器
    [HideInInspector]
    public ControlInput inputControlJump;                   //跳跃输入控制器

    #region -基础信息-

    public enum MotoState                                   //摩托车状态
    {
        Start,                                              //开始游戏前
        Run,                                                //正常行驶
        AfterCollide,                                       //撞到后
        Over                                                //结束
    }

    public enum MotoSpeedState                              //摩托车速度状态
    {
        StartRun,                                           //启动时的运行状态
        Normal,                                             //正常速度
        SpeedUp,                                            //加速状态
        SpeedDown,                                          //减速状态
        SlowDown,                                           //达到次低速时的减速状态
        TimeOutSpeedDown,                                   //超时后的减速状态
    }

    public enum MotoAxis                                    //摩托车倾角对应的坐标轴
    {
        X,
        Y,
        Z,
    }

    [HideInInspector]
    public float MotoMoveSpeed                              //摩托车速度
    {
        get
        {
            return _motoMoveSpeed;
        }

        set
        {

            // Clamps to the range 0 to maxMotoSpeed, but only when the new value differs from the
            // stored one. For example, with maxMotoSpeed 50, assigning 55 stores 50 and assigning
            // -3 stores 0. Because the clamp uses maxMotoSpeed, every positive value clamps to 0
            // until InitMoto has set the limit.
            if (_motoMoveSpeed != value)
            {
                value = value > maxMotoSpeed ? maxMotoSpeed : (value < 0f ? 0f : value);
                _motoMoveSpeed = value;
            }
            else
            {
                return;
            }

        }
    }  


    #endregion

    #region -摩托车部分物体-

    public MotoAxis motoAxis;                               //摩托车旋转轴
    public bool hasHeadstock;                               //摩托车是否有车把
    public Transform motoHeadstock;                         //摩托车部件/车把

    public bool hasDashboard;                               //摩托车是否有仪表盘
    public float minNeedleAngle;                            //指针旋转角初始角度
    public float maxNeedleAngle;                            //指针旋转角最大角度

    public Transform shadowTransform;                       //阴影物体

    #endregion

    #region -摩托车收集品-

    [HideInInspector]
    public float minMotoSpeed;                              //摩托车最小速度
    [HideInInspector]
    public float maxMotoSpeed;                              //摩托车最大速度

    [System.Serializable]
    public class ItemFX
    {
        public Transform stayFX;
        public Transform pickupFX;
        public Transform breakFX;
    }

    /// <summary>
    /// Used twice: the shield starts blinking this many seconds before it runs out, and
    /// DeathContinueReset blinks for twice this value.
    /// </summary>
    private float flashWarningTime = 2f;                    //触发无敌效果的提前量
    private float godTime = 2f;                             //无敌时间

    public float shieldStayTime;                            //护盾持续时间
    public float magnetStayTime;                            //磁铁持续时间
    /// <summary>
    /// Radius passed to ItemManager.SetGoldsMove on every step while the magnet lasts.
    /// </summary>
    public float magnetGoldMoveDis;                         //磁铁范围
    public ItemFX fxShield;
    public ItemFX fxMagnet;
    public ItemFX fxCoin;

    #endregion

    #region -摩托车音效-

    public AudioClip runClip;
    public AudioClip collisionClip;
    public AudioClip getGoldClip;

    private AudioSource runSound;
    private AudioSource collisionSound;
    private AudioSource getGoldSound;

    #endregion

    #region -摩托车超越判定-
    public float highSpeed;
    public float overtakeShowTime;
    public float comboIntervalDistance;
    public float comboIntervalTime;
    #endregion

    #region -摩托车技能-

    /// <summary>
    /// Base airtime in seconds. The jump arc is built so that the motorcycle returns to height 0
    /// exactly when jumpTime plus nowJumpAddTime has passed.
    /// </summary>
    public float jumpTime = 1;                              //跳跃时间
    /// <summary>
    /// Energy drained per second while a skill runs; with 0.1, a full bar of 1 lasts 10 seconds.
    /// </summary>
    public float energyReduce = 0.1f;                       //技能增益递减

    public enum SkillType                                   //摩托车增益类型
    {
        JumpHigh,
        Fly,
        Eat,
        Rush,
        None,
    }

    [System.Serializable]
    public struct JumpHighSkill                             //跳跃高度
    {
        /// <summary>
        /// Extra airtime added to jumpTime while the JumpHigh skill is active.
        /// </summary>
        public float jumpAddTime;
    }
    public JumpHighSkill jumpHighSkill = new JumpHighSkill();

    [System.Serializable]
    public struct FlySkill                                  //悬空时间、高度
    {
        public float flyTime;
        public float flyHigh;
    }
    public FlySkill flySkill = new FlySkill();

    [System.Serializable]
    public struct EatSkill                                  //吃金币持续时间
    {
        /// <summary>
        /// Passed to Game.AddGoalTime for each NPC car eaten while the Eat skill runs.
        /// </summary>
        public float getTime;
    }
    public EatSkill eatSkill = new EatSkill();

    [System.Serializable]
    public struct RushSkill                                 //前进速度倍数
    {
        public float speedUpNum;
    }
    public RushSkill rushSkill = new RushSkill();

    public SkillType mySkillType = SkillType.None;          //摩托车技能类型

    #endregion

    #region -增益广告打点-

    public int watchAdContinueMaxNum = 1;                   //允许的续命广告播放次数

    #endregion

    #region -动画配置-
    /// <summary>
    /// These names go straight to the Animation component, so they must match clip names on it.
    /// </summary>
    public string runAnimation = "horse_galloping";         //动画名称-奔跑
    public string jumpAnimation = "horse_jump";             //动画名称-跳跃
    public string deathAnimation = "horse_running_death";   //动画名称-撞死
    public string skillAniamtion = "Skill";                 //动画名称-技能
    #endregion

    #region -特殊模式-
    public float specialModelIntervalDistance = 600f;       //特殊模式间隔距离
    public float specialModelTime = 15f;                    //特殊模式时间
    #endregion

    #region -增益粒子-
    public Transform fxSkill;                               //钻石增益光效
    #endregion

    #region -基本方法-


    #endregion
    #endregion

    #region 私有属性或方法

    private Global global;                                      //全局对象

    private Transform trans;                                    //MotoControl物体的Transform组件

    /// <summary>
    /// Static, so every MotoControl instance shares these values; each InitMoto call overwrites
    /// them with the current transform.
    /// </summary>
    private static Vector3 motoInitPos;                         //MotoControl物体的初始位置
    private static Vector3 motoinitEulerAngle;                  //MotoControl物体的初始角度
    private Vector3 motoHeadstockInitEulerAngle;                //MotoControl物体的头手柄初始角度

    private Transform motoDashboardNeedle;                      //仪表盘的指针
    private Transform motoDashboardDisplay;                     //仪表盘的显示

    private Rigidbody motoRigidbody;                            //MotoControl物体的刚体
    private BoxCollider motoBoxCollider;                        //MotoControl物体的碰撞体

    private Vector3 motoShadowInitPos;                          //MotoControl物体的阴影初始位置
    /// <summary>
    /// Recorded at a crash or time-out. DeathContinueReset reuses only its z, so the run resumes at
    /// the point where it ended.
    /// </summary>
    private Vector3 motoDeathPos;                               //MotoControl物体的死亡碰撞点


    /// <summary>
    /// Layer index looked up once in InitMoto and compared against in OnTriggerEnter.
    /// </summary>
    private int npcCarLayer;                                    //npcCar的碰撞器Layer

    private Animation myAnimation;                              //MotoControl物体挂载的动画脚本

    private bool hasShield;                                     //是否有护盾
    private float nowShieldStayTime;                            //当前护盾时间
    private bool hasMagnet;                                     //是否有磁铁
    private float nowMagnetStayTime;                            //当前磁铁时间

    /// <summary>
    /// Skill bar in the range 0 to 1. Reaching 1 starts the skill, and draining back to 0 ends it.
    /// </summary>
    private float nowEnergy;                                    //当前增益计量条
    private bool isSkillTime;                                   //是否进入增益期间

    private float nowJumpAddTime = 0f;                          //当前跳跃状态
    /// <summary>
    /// While true, the model blinks and AfterCollider ignores crashes, so this flag also acts as
    /// invulnerability.
    /// </summary>
    private bool isFlashMoto;                                   //是否闪烁
    private float flashInterval;                                //闪烁时间间隔                               

    private float _motoMoveSpeed;                               //摩托车的运行速度
    /// <summary>
    /// InitMoto replaces these defaults with the values from the selected entry of global.motos.
    /// </summary>
    private float motoMoveAcc = 0.8f;                           //摩托车的运行加速度
    private float motoDrag = 0.8f;                              //摩托车的阻力

    /// <summary>
    /// Right input minus left input, scaled by the sensor setting; it drives both the sideways
    /// offset and the tilt.
    /// </summary>
    private float inputControlX;                                //横向偏移量
    private float nowJumpTime;                                  //当前跳跃时间
    private bool isJump;                                        //是否跳跃

    private MotoSpeedState nowMotoSpeedState;                   //摩托车速度状态

    #endregion

    void Awake()
    {
        trans = transform;
        global = Global.Instance;
    }



    void FixedUpdate()
    {
        // While paused, only the run sound and the run animation are stopped, and the method
        // returns early, so the dashboard and blink updates freeze as well.
        if (Global.m_gamePause)
        {
            SoundManager(runSound, false);
            if (myAnimation.IsPlaying(runAnimation) == true)
            {
                myAnimation.Stop(runAnimation);
            }
            return;
        }
        else
        {
            switch (Game.Instance.NowGameState)
            {
                case Game.GameState.Run:
                case Game.GameState.WaitSpecialModel:
                case Game.GameState.SpecialModel:
                    // Jump runs first, so a jump animation started in this step stops
                    // UpdateMotoDriving from switching back to the run clip. Driving runs before
                    // the speed step, so this step's input chooses the state that gets applied.
                    UpdateMotoJump();
                    UpdateMotoDriving();
                    UpdateMotoSpeedState();
                    UpdateItemEffect();
                    UpdateSkillTime();
                    // The run loop stays silent while airborne; UpdateMotoJump stops it at
                    // take-off and restarts it on landing.
                    if (isJump == false)
                    {
                        SoundManager(runSound, true);
                    }
                    break;
                case Game.GameState.PlayDeathAnimation:
                    SoundManager(runSound, false);
                    // Once the death animation ends, the game moves to Over. Until then the model
                    // sinks 3 units per second while y is above 0 and drifts forward 1 unit per
                    // second in world space.
                    if (myAnimation.isPlaying == false)
                    {
                        Game.Instance.NowGameState = Game.GameState.Over;
                    }
                    else
                    {
                        trans.position += new Vector3(0, trans.position.y > 0 ? -3 * Time.deltaTime : 0, Time.deltaTime);
                    }
                    break;
                // After a time-out, steering and item effects stop. Only the jump, straight
                // coasting and the TimeOutSpeedDown deceleration run until UpdateTimeOutRun sees a
                // speed of 0.
                case Game.GameState.TimeOut:
                    UpdateMotoJump();
                    UpdateTimeOutRun();
                    UpdateMotoSpeedState();
                    break;
                default:
                    SoundManager(runSound, false);
                    break;
            }
        }

        // These run after the state switch on every unpaused step, whatever the game state is.
        if (hasDashboard == true)
        {
            UpdateDashboardSpeed();
        }

        if (isFlashMoto == true)
        {
            FlashMoto();
        }
    }

    /// <summary>
    /// Loads the speed limits, acceleration and drag from global.motos[myIndex] and resets the
    /// item, energy, skill and jump state. With isChangeInit false it also clears every input, puts
    /// the motorcycle in StartRun at speed 0 and places it at motoInitPos. With isChangeInit true,
    /// position, speed and speed state are left for ChangeInitMoto to copy.
    /// </summary>
    public void InitMoto(int myIndex, bool isChangeInit)
    {
        global = Global.Instance;
        minMotoSpeed = global.motos[myIndex].minSpeed;
        maxMotoSpeed = global.motos[myIndex].maxSpeed;
        motoMoveAcc = global.motos[myIndex].acc;
        motoDrag = global.motos[myIndex].drag;

        npcCarLayer = LayerMask.NameToLayer("NpcCar");
        InitSound();

        if (hasHeadstock == true)
        {
            motoHeadstockInitEulerAngle = motoHeadstock.localEulerAngles;
        }

        // The needle and display are looked up under the headstock, so both flags must be set for
        // them to be found.
        if (hasHeadstock == true && hasDashboard == true)
        {
            motoDashboardNeedle = motoHeadstock.Find("Dashboard/Needle");
            motoDashboardDisplay = motoHeadstock.Find("Dashboard/Display");
        }
        motoInitPos = trans.position;
        motoinitEulerAngle = trans.eulerAngles;

        // The shadow's starting height is kept so that UpdateMotoDriving can pin the shadow to the
        // ground each step.
        motoShadowInitPos = shadowTransform.position;

        if (isChangeInit == false)
        {
            inputControlLeft.isPressed = false;
            inputControlSpeedUp.isPressed = false;
            inputControlSpeedDown.isPressed = false;
            inputControlRight.isPressed = false;
            inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
        }


        hasShield = false;
        nowShieldStayTime = 0f;
        hasMagnet = false;
        nowMagnetStayTime = 0f;

        nowEnergy = 0f;
        isSkillTime = false;
        nowJumpAddTime = 0f;
        isFlashMoto = false;
        nowJumpTime = 0f;
        isJump = false;
        // true hides the skill FX.
        SetSkillFX(true);
        

        if (isChangeInit == false)
        {
            nowMotoSpeedState = MotoSpeedState.StartRun;
            MotoMoveSpeed = 0f;
            trans.position = motoInitPos;
            nowJumpTime = 0f;
            isJump = false;
        }

        // FixedUpdate, the crash code and the jump code all use myAnimation, which is only
        // assigned here.
        motoBoxCollider = trans.GetComponent<BoxCollider>();
        motoRigidbody = trans.GetComponent<Rigidbody>();
        myAnimation = trans.GetComponent<Animation>();
    }

    /// <summary>
    /// Copies position, speed and speed state from lastMotoControl and fills the energy to 1, so
    /// the next UpdateSkillTime starts this motorcycle's skill at once. InitMoto sets energy to 0,
    /// so this must run after InitMoto for the full bar to remain.
    /// </summary>
    public void ChangeInitMoto(MotoControl lastMotoControl)
    {
        transform.position = lastMotoControl.transform.position;
        MotoMoveSpeed = lastMotoControl.MotoMoveSpeed;
        nowMotoSpeedState = lastMotoControl.nowMotoSpeedState;
        nowEnergy = 1;
        GameUI.Instance.GameUIEnergySlider = nowEnergy;
    }

    #region -基础信息-
    private void InitSound()
    {
        // Creates one AudioSource per clip through AudioManager on this transform. The run source
        // is the only one given true as the fifth argument, and SoundManager starts and stops it
        // each step.
        runSound = AudioManager.Instance.CreateSoundSource(trans, runClip, 1f, 1f, true, false);
        collisionSound = AudioManager.Instance.CreateSoundSource(trans, collisionClip, 1f, 1f, false, false);
        getGoldSound = AudioManager.Instance.CreateSoundSource(trans, getGoldClip, 1f, 1f, false, false);
    }

    private void SoundManager(AudioSource soundSource, bool isPlay)
    {
        // Play and Stop are issued only when the state changes, so calling this every step neither
        // restarts a playing loop nor stops a source that is already silent.
        if (isPlay == true)
        {
            if (soundSource.isPlaying == false)
            {
                soundSource.Play();
            }
        }
        else
        {
            if (soundSource.isPlaying == true)
            {
                soundSource.Stop();
            }
        }
    }
    #endregion

    #region -运动控制-

    /// <summary>
    /// Each step it chooses the speed state from input, moves forward along the local z axis by
    /// MotoMoveSpeed, shifts sideways within the road, and eases the tilt toward the steering
    /// value.
    /// </summary>
    private void UpdateMotoDriving()//运动控制
    {
        if (myAnimation.IsPlaying(jumpAnimation) == false && myAnimation.IsPlaying(skillAniamtion)==false)
        {
            myAnimation.Play(runAnimation);
        }

        bool isHaveSpeedInput = false;

        // When both buttons are held, the speed-down check runs second and wins. Buttons never
        // override StartRun.
        if (inputControlSpeedUp.isPressed == true && nowMotoSpeedState != MotoSpeedState.StartRun)
        {
            nowMotoSpeedState = MotoSpeedState.SpeedUp;
            isHaveSpeedInput = true;
        }

        if (inputControlSpeedDown.isPressed == true && nowMotoSpeedState != MotoSpeedState.StartRun)
        {
            nowMotoSpeedState = MotoSpeedState.SpeedDown;
            isHaveSpeedInput = true;
        }

        // With no speed button held and speed above minimum, the state becomes SlowDown. This also
        // applies in StartRun, so once start-up acceleration passes minMotoSpeed, coasting brings
        // the speed back down to it.
        if (isHaveSpeedInput == false && MotoMoveSpeed > minMotoSpeed)
        {
            nowMotoSpeedState = MotoSpeedState.SlowDown;
        }


        inputControlX = 0f;

        if (inputControlRight != null)
        {
            inputControlX = inputControlRight.inputValue;
        }

        if (inputControlLeft != null)
        {
            inputControlX -= inputControlLeft.inputValue;
        }
        // Example: right 1, left 0 and gravitySensor 0.5 give inputControlX 1. At a 0.02 s step,
        // the offset below is 1 × 0.02 × 6 = 0.12 units.
        inputControlX *= (LocalDB.gravitySensor + LocalDB.gravitySensor);
        float inputControlOffsetX = inputControlX * Time.deltaTime * 6;

        // A sideways shift that would end outside roadHalfSize is skipped, but forward motion
        // still happens. The clamp below also covers drift from Translate, which moves along the
        // model's own z axis and so follows any yaw.
        if (Mathf.Abs(trans.position.x + inputControlOffsetX) < GameScene.Instance.roadHalfSize)
        {
            trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.deltaTime);
            trans.position += new Vector3(inputControlOffsetX, 0, 0);
        }
        else
        {
            trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.deltaTime);
        }
        trans.position = new Vector3(Mathf.Clamp(trans.position.x, -GameScene.Instance.roadHalfSize, GameScene.Instance.roadHalfSize), trans.position.y, trans.position.z);

        if (hasHeadstock == false)
        {
            // Without a headstock the body yaws. LerpAngle moves 10% of the way each step toward
            // inputControlX × maxMotoTurnAngle; from 0 toward 20 this gives 2, then 3.8, then 5.42
            // degrees.
            float moveRotallAngle = Mathf.LerpAngle(trans.eulerAngles.y, inputControlX * global.maxMotoTurnAngle, 0.1f);
            trans.eulerAngles = new Vector3(motoinitEulerAngle.x, moveRotallAngle, motoinitEulerAngle.z);
        }
        else
        {
            float moveRotallAngle;
            // With a headstock the body rolls on z instead. For any axis other than Y the angle is
            // negated on both read and write, so the roll runs the other way.
            if (motoAxis == MotoAxis.Y)
            {
                moveRotallAngle = Mathf.LerpAngle(trans.eulerAngles.z, inputControlX * global.maxMotoTurnAngle, 0.1f);
                trans.eulerAngles = new Vector3(motoinitEulerAngle.x, motoinitEulerAngle.y, moveRotallAngle);
            }
            else
            {
                moveRotallAngle = Mathf.LerpAngle(-trans.eulerAngles.z, inputControlX * global.maxMotoTurnAngle, 0.1f);
                trans.eulerAngles = new Vector3(motoinitEulerAngle.x, motoinitEulerAngle.y, -moveRotallAngle);
            }
            // The headstock eases about its local y axis toward inputControlX × 10 degrees,
            // keeping its initial x and z.
            float moveRotallHeadstockAngle = Mathf.LerpAngle(motoHeadstock.localEulerAngles.y, inputControlX * 10, 0.1f);
            motoHeadstock.localEulerAngles = new Vector3(motoHeadstockInitEulerAngle.x, moveRotallHeadstockAngle, motoHeadstockInitEulerAngle.z);
        }

        // Resets the shadow's world height each step so it stays on the ground while the
        // motorcycle is in the air.
        shadowTransform.position = new Vector3(shadowTransform.position.x, motoShadowInitPos.y, shadowTransform.position.z);

    }

    private void UpdateMotoJump()//跳跃控制
    {
        // A jump starts only from an Up gesture while grounded. Stop followed by Play rewinds the
        // jump clip, and SetSkillState reapplies JumpHigh's extra airtime if the skill is active.
        if (inputControlJump.nowDirection == ControlInput.GestureTouchDirection.Up && isJump == false)
        {
            SoundManager(runSound, false);
            myAnimation.Stop(jumpAnimation);
            myAnimation.Play(jumpAnimation);
            isJump = true;
            SetSkillState();
        }
        if (isJump == true)
        {
            nowJumpTime += Time.deltaTime;
            // Ballistic arc that reaches height 0 after T = jumpTime + nowJumpAddTime, using V0 =
            // -g·T/2 and h = (V0 + g·t/2)·t. With g = -9.81 and T = 1, V0 is 4.905, h is 1.226 at
            // 0.5 s and 0 at 1 s. The result is a world y, not an offset from motoInitPos.y.
            float V0 = -Physics.gravity.y * (jumpTime + nowJumpAddTime) / 2;
            float height = (V0 + Physics.gravity.y * nowJumpTime / 2) * nowJumpTime;
            trans.position = new Vector3(trans.position.x, height, trans.position.z);
        }
        // Landing resets y to motoInitPos.y and clears the gesture, so the next jump needs a new
        // swipe.
        if (nowJumpTime >= jumpTime + nowJumpAddTime && isJump == true)
        {
            SoundManager(runSound, true);
            nowJumpTime = 0f;
            isJump = false;
            trans.position = new Vector3(trans.position.x, motoInitPos.y, trans.position.z);
            inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
        }
    }

    /// <summary>
    /// Applies the state set by UpdateMotoDriving or TimeOutState and picks the matching camera
    /// follow mode.
    /// </summary>
    private void UpdateMotoSpeedState()//速度状态控制
    {
        switch (nowMotoSpeedState)
        {
            case MotoSpeedState.StartRun:
                // Accelerates from 0 by motoMoveAcc per second until the speed passes
                // minMotoSpeed.
                if (MotoMoveSpeed <= minMotoSpeed)
                {
                    MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
                }
                else
                {
                    nowMotoSpeedState = MotoSpeedState.Normal;
                }
                Game.Instance.CameraNormalFollow();
                break;
            case MotoSpeedState.Normal:
                // Holds the speed at exactly minMotoSpeed.
                MotoMoveSpeed = minMotoSpeed;
                Game.Instance.CameraSpeedDownFollow();
                break;
            case MotoSpeedState.SpeedUp:
                // Adds motoMoveAcc per second up to maxMotoSpeed; the MotoMoveSpeed setter clamps
                // any overshoot as well.
                if (MotoMoveSpeed >= maxMotoSpeed)
                {
                    MotoMoveSpeed = maxMotoSpeed;
                }
                else
                {
                    MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
                }
                Game.Instance.CameraSpeedUpFollow();
                break;
            // Coasting loses motoMoveAcc per second, while SpeedDown below loses motoMoveAcc ×
            // motoDrag; with acc 0.8 and drag 0.8 that is 0.8 against 0.64 per second. Both states
            // settle in Normal at minMotoSpeed.
            case MotoSpeedState.SlowDown:
                if (MotoMoveSpeed <= minMotoSpeed)
                {
                    MotoMoveSpeed = minMotoSpeed;
                    nowMotoSpeedState = MotoSpeedState.Normal;
                }
                else
                {
                    MotoMoveSpeed -= motoMoveAcc * Time.deltaTime;
                    Game.Instance.CameraSpeedDownFollow();
                }
                break;
            case MotoSpeedState.SpeedDown:
                if (MotoMoveSpeed <= minMotoSpeed)
                {
                    MotoMoveSpeed = minMotoSpeed;
                    nowMotoSpeedState = MotoSpeedState.Normal;
                }
                else
                {
                    MotoMoveSpeed -= motoMoveAcc * Time.deltaTime * motoDrag;
                }
                Game.Instance.CameraSpeedDownFollow();
                break;
            case MotoSpeedState.TimeOutSpeedDown:
                // Decelerates to 0 rather than to minMotoSpeed; UpdateTimeOutRun ends the game
                // when the speed gets there.
                if (MotoMoveSpeed <= 0)
                {
                    MotoMoveSpeed = 0;
                }
                else
                {
                    MotoMoveSpeed -= motoMoveAcc * Time.deltaTime * motoDrag;
                }
                Game.Instance.CameraSpeedDownFollow();
                break;
            default:
                break;
        }
    }

    private void UpdateDetectCollisionWithRoad()//检测与马路的碰撞
    {
        Vector3 pos = trans.position;
        // dis is roadHalfSize minus the absolute x. For example, a half size of 5 at x = -5.5
        // gives -0.5, which meets both conditions below.
        float dis = GameScene.Instance.roadHalfSize - (pos.x > 0 ? pos.x : -pos.x);//垂直于马路中心线的距离
        if (dis <= GameScene.Instance.warnningLine && dis <= 0)
        {
            AfterCollider();
        }
    }

    private void OnTriggerEnter(Collider collider)//触发器碰撞器
    {
        if (collider.gameObject.layer == npcCarLayer)
        {
            // Eat shows the skill FX, removes the car and adds goal time. Rush hands the hit to
            // the car. Any other case is a crash, which a shield or blinking can still absorb.
            if (mySkillType == SkillType.Eat && isSkillTime == true)
            {
                SetSkillFX(false);
                collider.gameObject.SetActive(false);
                Game.Instance.AddGoalTime(eatSkill.getTime);
            }
            else if (mySkillType == SkillType.Rush && isSkillTime == true)
            {
                collider.GetComponent<NpcCarControl>().NpcCarAfterCollision();
            }
            else
            {
                AfterCollider();
            }
        }
    }

    /// <summary>
    /// Returns true only when the hit ends the run; callers such as AfterColliderObstacle use this
    /// result to decide whether the obstacle reacts.
    /// </summary>
    private bool AfterCollider()//撞击后的状态
    {
        // A shield absorbs exactly one hit: it is used up, any warning blink stops, and the break
        // FX plays.
        if (hasShield == true)
        {
            hasShield = false;
            if (isFlashMoto == true)
            {
                SetFlashMoto(false);
            }
            if (fxShield.stayFX.gameObject.activeSelf == true && fxShield.stayFX != null)
            {
                fxShield.stayFX.gameObject.SetActive(false);
            }
            if (fxShield.breakFX != null && fxShield.breakFX.gameObject.activeSelf == false)
            {
                fxShield.breakFX.gameObject.SetActive(true);
                fxShield.breakFX.GetComponent<ParticleSystem>().Play();
            }
            return false;
        }
        // Blinking protects from crashes, for example during the seconds after DeathContinueReset.
        if (isFlashMoto == true)
        {
            return false;
        }

        // Every input is cleared so that held buttons and a pending jump gesture are not read
        // again after the crash.
        inputControlLeft.isPressed = false;
        inputControlSpeedUp.isPressed = false;
        inputControlSpeedDown.isPressed = false;
        inputControlRight.isPressed = false;
        inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;

        collisionSound.Play();
        motoDeathPos = trans.position;
        if (myAnimation.IsPlaying(deathAnimation) == false)
        {
            myAnimation.Play(deathAnimation);
        }
        Game.Instance.NowGameState = Game.GameState.AfterCollide;
        return true;
    }



    /// <summary>
    /// Clears every input, records the position and switches to a speed state that slows the
    /// motorcycle to a full stop. The TimeOut branch of FixedUpdate then ends the game.
    /// </summary>
    public void TimeOutState()
    {
        inputControlLeft.isPressed = false;
        inputControlSpeedUp.isPressed = false;
        inputControlSpeedDown.isPressed = false;
        inputControlRight.isPressed = false;
        inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
        motoDeathPos = trans.position;
        nowMotoSpeedState = MotoSpeedState.TimeOutSpeedDown;
    }

    private void UpdateTimeOutRun()
    {
        if (myAnimation.IsPlaying(jumpAnimation) == false)
        {
            myAnimation.Play(runAnimation);
        }
        // Rotation snaps back to the initial pose, so the coast runs straight ahead.
        trans.eulerAngles = motoinitEulerAngle;
        trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.deltaTime);
        if (MotoMoveSpeed <= 0)
        {
            myAnimation.Stop(runAnimation);
            Game.Instance.NowGameState = Game.GameState.Over;
        }

    }
    #endregion

    #region -道具使用-
    /// <summary>
    /// During Rush the obstacle is knocked away with no crash. Otherwise the obstacle reacts only
    /// when AfterCollider reports a real crash, not when a shield or blinking absorbed it.
    /// </summary>
    public void AfterColliderObstacle(ItemControl obstacleControl)
    {
        if (isSkillTime == true && mySkillType == SkillType.Rush)
        {
            obstacleControl.ObstacleRushFly();
        }
        else if (AfterCollider())
        {
            obstacleControl.ObstacleAfterCollision();
        }
    }

    /// <summary>
    /// The coin pickup FX restarts on every coin, and UpdateItemEffect switches it off once its
    /// particles stop.
    /// </summary>
    public void GetGold(float addGolds)
    {
        Game.Instance.gold += addGolds;
        getGoldSound.Play();
        if (fxCoin.pickupFX.gameObject.activeSelf == false && fxCoin.pickupFX != null)
        {
            fxCoin.pickupFX.gameObject.SetActive(true);
        }
        fxCoin.pickupFX.GetComponent<ParticleSystem>().Play();

    }

    public void GetMagnet()
    {
        hasMagnet = true;
        // Picking up another magnet resets the timer to 0, which gives a full magnetStayTime
        // again.
        nowMagnetStayTime = 0f;
        if (fxMagnet.pickupFX.gameObject.activeSelf == false && fxMagnet.pickupFX != null)
        {
            fxMagnet.pickupFX.gameObject.SetActive(true);
        }
        fxMagnet.pickupFX.GetComponent<ParticleSystem>().Play();
        if (fxMagnet.stayFX.gameObject.activeSelf == false && fxMagnet.stayFX != null)
        {
            fxMagnet.stayFX.gameObject.SetActive(true);
        }
    }

    public void GetShield()
    {
        hasShield = true;
        nowShieldStayTime = 0;
        // A new shield cancels any blinking and makes every model child visible.
        SetFlashMoto(false);
        if (fxShield.pickupFX.gameObject.activeSelf == false && fxShield.pickupFX != null)
        {
            fxShield.pickupFX.gameObject.SetActive(true);
        }
        fxShield.pickupFX.GetComponent<ParticleSystem>().Play();
        if (fxShield.stayFX.gameObject.activeSelf == false && fxShield.stayFX != null)
        {
            fxShield.stayFX.gameObject.SetActive(true);
        }
    }

    public void GetBomb()
    {
        // Same outcome as a car crash, including protection from a shield or blinking.
        AfterCollider();
    }

    public void GetEnergy(float addEnergy)
    {
        nowEnergy += addEnergy;
        // Clamped at 1, so overflow is lost; for example, 0.9 plus 0.3 stores 1.
        nowEnergy = nowEnergy > 1 ? 1 : nowEnergy;
        GameUI.Instance.GameUIEnergySlider = nowEnergy;
    }

    private void UpdateSkillTime()
    {
        // The skill starts on the first step that sees a full bar. It then drains energyReduce per
        // second, and the UI slider follows it until the bar reaches 0.
        if (nowEnergy >= 1 && isSkillTime == false)
        {
            nowEnergy = 1;
            isSkillTime = true;
            SetSkillState();
        }
        if (isSkillTime == true)
        {
            nowEnergy -= energyReduce * Time.deltaTime;
            GameUI.Instance.GameUIEnergySlider = nowEnergy;
            if (nowEnergy <= 0)
            {
                nowEnergy = 0;
                isSkillTime = false;
                SetSkillState();
            }
        }
    }

    /// <summary>
    /// Called at take-off and when a skill starts or ends. Only JumpHigh and Eat have effects here:
    /// JumpHigh sets the extra airtime and plays the skill clip, and Eat shows the skill FX while
    /// active and hides it afterwards.
    /// </summary>
    private void SetSkillState()
    {
        if (isSkillTime == true)
        {
            if (mySkillType == SkillType.JumpHigh)
            {
                nowJumpAddTime = jumpHighSkill.jumpAddTime;
                myAnimation.Stop(skillAniamtion);
                myAnimation.Play(skillAniamtion);
            }
            if (mySkillType == SkillType.Eat)
            {
                SetSkillFX(false);
            }
        }
        else
        {
            if (mySkillType == SkillType.JumpHigh)
            {
                nowJumpAddTime = 0;
            }
            if (mySkillType == SkillType.Eat)
            {
                SetSkillFX(true);
            }
        }
    }

    /// <summary>
    /// The flag means hide: false activates and plays fxSkill, and true deactivates it. Nothing
    /// happens when fxSkill is unset.
    /// </summary>
    public void SetSkillFX(bool isHide)
    {
        if (fxSkill != null)
        {
            if (isHide == false)
            {
                fxSkill.gameObject.SetActive(true);
                fxSkill.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                fxSkill.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateItemEffect()
    {
        if (hasMagnet == true)
        {
            // The magnet expires on the first step where the elapsed time is strictly greater than
            // magnetStayTime. Until then, each step calls ItemManager.SetGoldsMove with this
            // transform and radius.
            if (nowMagnetStayTime > magnetStayTime)
            {
                hasMagnet = false;
                fxMagnet.stayFX.gameObject.SetActive(false);
                if (fxMagnet.breakFX != null)
                {
                    fxMagnet.breakFX.gameObject.SetActive(true);
                    fxMagnet.breakFX.GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                nowMagnetStayTime += Time.deltaTime;
                ItemManager.Instance.SetGoldsMove(true, trans, magnetGoldMoveDis);
            }
        }
        else
        {
            // With no magnet active, one-shot FX objects are deactivated only after their particle
            // systems stop, so a pickup or break burst plays to the end.
            if (fxMagnet.pickupFX != null && fxMagnet.pickupFX.gameObject.activeSelf == true && fxMagnet.pickupFX.GetComponent<ParticleSystem>().isStopped == true)
            {
                fxMagnet.pickupFX.gameObject.SetActive(false);
            }
            if (fxMagnet.breakFX != null && fxMagnet.breakFX.gameObject.activeSelf == true && fxMagnet.breakFX.GetComponent<ParticleSystem>().isStopped == true)
            {
                fxMagnet.breakFX.gameObject.SetActive(false);
            }
        }

        if (hasShield == true)
        {
            if (nowShieldStayTime > shieldStayTime)
            {
                hasShield = false;
                SetFlashMoto(false);
                fxShield.stayFX.gameObject.SetActive(false);
                if (fxShield.breakFX != null)
                {
                    fxShield.breakFX.gameObject.SetActive(true);
                    fxShield.breakFX.GetComponent<ParticleSystem>().Play();
                }
            }
            else
            {
                nowShieldStayTime += Time.deltaTime;
                // Blinking starts flashWarningTime (2 s) before the shield ends; with
                // shieldStayTime 8, it begins once 6 s have passed.
                if (shieldStayTime - nowShieldStayTime <= flashWarningTime)
                {
                    isFlashMoto = true;
                }
            }
        }
        else
        {
            if (fxShield.pickupFX != null && fxShield.pickupFX.gameObject.activeSelf == true && fxShield.pickupFX.GetComponent<ParticleSystem>().isStopped == true)
            {
                fxShield.pickupFX.gameObject.SetActive(false);
            }
            if (fxShield.breakFX != null && fxShield.breakFX.gameObject.activeSelf == true && fxShield.breakFX.GetComponent<ParticleSystem>().isStopped == true)
            {
                fxShield.breakFX.gameObject.SetActive(false);
            }
        }

        // The coin pickup FX is switched off after it finishes, whatever the item state.
        if (fxCoin.pickupFX != null && fxCoin.pickupFX.gameObject.activeSelf == true && fxCoin.pickupFX.GetComponent<ParticleSystem>().isStopped == true)
        {
            fxCoin.pickupFX.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Every 0.2 s of accumulated step time, this toggles every child except the one named Audio,
    /// which gives about 2.5 on-off cycles per second.
    /// </summary>
    private void FlashMoto()//闪烁
    {
        flashInterval += Time.deltaTime;
        if (flashInterval > 0.2f)
        {
            flashInterval = 0;
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).name != "Audio")
                {
                    trans.GetChild(i).gameObject.SetActive(!trans.GetChild(i).gameObject.activeSelf);
                }
            }
        }
    }

    public void SetFlashMoto(bool isShow)
    {
        // Turning blinking off reactivates every child except Audio, so the model is never left
        // hidden in the middle of a blink.
        if (isShow == true)
        {
            isFlashMoto = true;
        }
        else
        {
            isFlashMoto = false;
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).name != "Audio")
                {
                    trans.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion

    #region -观看视频续命-
    /// <summary>
    /// Continues the run after a crash. It restarts from StartRun at speed 0 at the initial x and y
    /// but at the crash z, resets rotations and the camera, and blinks as a grace period.
    /// </summary>
    public void DeathContinueReset()
    {
        SetSkillFX(true);
        nowMotoSpeedState = MotoSpeedState.StartRun;
        MotoMoveSpeed = 0f;
        trans.position = new Vector3(motoInitPos.x, motoInitPos.y, motoDeathPos.z);
        trans.eulerAngles = motoinitEulerAngle;
        if (hasHeadstock == true)
        {
            motoHeadstock.localEulerAngles = motoHeadstockInitEulerAngle;
        }
        Game.Instance.CameraNormalFollow();
        isFlashMoto = true;
        // A tween of flashWarningTime × 2 = 4 s on trans with only a completion callback, which
        // ends the blink and the invulnerability with it.
        Go.to(trans, flashWarningTime * 2, new GoTweenConfig()
            .onComplete
            (
                delegate (AbstractGoTween tween)
                {
                    SetFlashMoto(false);
                }
            ));
    }

    #endregion



    private void UpdateDashboardSpeed()
    {
        // Degrees per unit of speed. For example, needle angles of -120 and 120 with maxMotoSpeed
        // 60 give 4, so speed 30 points the needle at 0.
        float deltaAngle = (Mathf.Abs(minNeedleAngle) + Mathf.Abs(maxNeedleAngle)) / maxMotoSpeed;
        Vector3 rotation = motoDashboardNeedle.localEulerAngles;
        rotation.z = minNeedleAngle + MotoMoveSpeed * deltaAngle;
        motoDashboardNeedle.localEulerAngles = rotation;

        // The cast truncates the shown speed, so 37.8 displays as 37.
        motoDashboardDisplay.GetComponent<Text>().text = ((int)MotoMoveSpeed).ToString();
    }

}
