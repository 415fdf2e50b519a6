/*
 * Runs one play session of a driving game from a singleton component whose own transform serves as
 * the camera. FixedUpdate dispatches on the current GameState to per-state routines that advance
 * distance, goal timers, NPC cars, items, the ground and the camera shake. Clearing goals from
 * Global.Instance.goal places new checkpoints, and every goalNumToSpecialModel goals the run moves
 * from Run to WaitSpecialModel to SpecialModel and back to Run. A pickup can swap the driven
 * vehicle for a while: myMotoControlBackup keeps the original, and UpdateChangeTime restores it
 * when the time runs out. FirstInitGame must capture the camera pose before InitGame resets
 * everything, and assigning NowGameState can pause the game and send end-of-run notifications.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using NorvaDex.Utils;
using NorvaDex.Patterns;
using System;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; Instance falls back to a scene search while it is
    /// null.
    /// </summary>
    private static Game _instance;
    /// <summary>
    /// Only Run, WaitSpecialModel, SpecialModel, AfterCollide and OverRotateCamera do work in
    /// FixedUpdate; the remaining states leave the simulation idle there.
    /// </summary>
    public enum GameState
    {
        Run,
        WaitSpecialModel,
        SpecialModel,
        Over,
        AfterCollide,
        Countdown,
        OverRotateCamera,
        PlayDeathAnimation,
        TimeOut,
    }

    /// <summary>
    /// Inspector settings read by UpdateCamera, CameraSpeedUpFollow, CameraSpeedDownFollow and
    /// ShakeCamera.
    /// </summary>
    [System.Serializable]
    public class CameraSet
    {
        public Camera sceneCamera;
        [Tooltip("左右移动相机是否旋转")]
        public bool followRotate;
        [Tooltip("左右移动相机是否跟随")]
        public bool followMoveX = true;
        [Tooltip("加速减速相机向后向前最大距离")]
        public float followMaxMoveDis = 5f;
        [Tooltip("加速减速相机向前向后变化速度")]
        public float followMoveSpeed = 2f;
        [Tooltip("加速field of view最大变化值")]
        public float followFOVMaxAddDis = 10f;
        [Tooltip("加速field of view变化速度")]
        public float followFOVAddSpeed = 3f;

        [Tooltip("是否震动相机")]
        public bool shake;
        [Tooltip("相机震动间隔时间")]
        public float shakeTime = 0.1f;
        [Tooltip("相机震动位置")]
        public Vector3 shakeVector3 = new Vector3(0.0015f, 0.0015f, 0f);
    }

    /// <summary>
    /// The vehicle currently driven; it points to changeMotoControl while a changed vehicle is
    /// active.
    /// </summary>
    [HideInInspector]
    public MotoControl myMotoControl;
    /// <summary>
    /// The vehicle loaded by LoadMyMoto; it stays inactive during a vehicle change and becomes
    /// current again in ChangeTimeOver.
    /// </summary>
    [HideInInspector]
    public MotoControl myMotoControlBackup;

    private GameObject myMoto;
    private Transform myMotoTrans;
    /// <summary>
    /// Spawn position; UpdateCamera subtracts its z so the camera offset is measured from the
    /// start.
    /// </summary>
    private Vector3 myMotoInitPos;
    private Transform cameraTrans;
    private Vector3 cameraInitPos;
    private Vector3 cameraInitEulerAngles;
    private float cameraInitFieldOfView;
    private Vector3 skyboxInitPos;
    private Vector3 skyboxInitEulerAngles;

    /// <summary>
    /// Meters driven, summed as speed times deltaTime; the UI shows it divided by 1000.
    /// </summary>
    [HideInInspector]
    public float myMotoDriveDistance;
    [HideInInspector]
    public float gold;

    /// <summary>
    /// Index into Global.Instance.goal; any value past the last entry reuses the last goal's
    /// distance and time.
    /// </summary>
    private int goalLevel = -1;
    private float goalTime;
    private float goalDistance;
    /// <summary>
    /// The goalLevel at which the last special mode started; -1 means none has started yet.
    /// </summary>
    private int goalSpecialModelLevel = -1;

    private int watchAdNum;
    private int selectCar;

    public CameraSet cameraSet;
    private bool isShakeCamera;
    private float cameraRotateZ;
    private Vector3 cameraMove;
    /// <summary>
    /// Extra distance the camera trails behind the vehicle, kept between 0 and followMaxMoveDis.
    /// </summary>
    private float followDisAdd;
    private float fieldOfViewAdd;
    private float rotateCameraTime;

    /// <summary>
    /// Seconds left before the special mode begins; it is set back to 5 after each start and on
    /// reset.
    /// </summary>
    private float waitSpecialModelTime = 5f;
    /// <summary>
    /// Remaining change time, in seconds, below which the changed vehicle flashes.
    /// </summary>
    private float changeWarningTime = 2f;
    private float gameTime;
    private bool isWaitSpecialModel;
    private bool isStartSpecialModel;
    private float lastSpecialModelDistance;
    /// <summary>
    /// Seconds spent in the current special mode, compared against myMotoControl.specialModelTime.
    /// </summary>
    private float specialModelTime;
    private bool isChangeTime;
    private float nowChangeTime;
    private MotoControl changeMotoControl;

    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return _instance;
        }
    }

    /// <summary>
    /// The tween animates no property, so it serves as a one-second delay before ShowBanner.
    /// </summary>
    void Awake()
    {
        _instance = this;
        Go.to(transform, 1f, new GoTweenConfig().onComplete(c =>
        {
            ShowBanner();
        }));
    }

    void Start()
    {
        Application.targetFrameRate = Global.Instance.frameRate;
        FirstInitGame();
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so every per-state routine
    /// advances by that step; nothing runs while Global.m_gamePause is set.
    /// </summary>
    void FixedUpdate(){
        if(Global.m_gamePause) { return;}
        LocalDB.runTime += Time.deltaTime;
        switch(_nowGameState){
            case GameState.Run:
                if (!isShakeCamera)
                {
                    ShakeCamera();
                }
                UpdateNpcCar();
                UpdateItem();
                UpdateGameUI();
                UpdateGoalUI();
                UpdateChangeTime();
                GameScene.Instance.UpdateGround();
                break;
            case GameState.WaitSpecialModel:
                if (!isShakeCamera)
                {
                    ShakeCamera();
                }
                WaitSpecialModelTime();
                UpdateWaitSpecialModelUI();
                UpdateChangeTime();
                GameScene.Instance.UpdateGround();
                break;
            case GameState.SpecialModel:
                if (!isShakeCamera)
                {
                    ShakeCamera();
                }
                UpdateNpcGoldCar();
                UpdateSpecialModelUI();
                UpdateChangeTime();
                GameScene.Instance.UpdateGround();
                break;          
            case GameState.AfterCollide:
                // AfterCollide lasts a single step before moving on to PlayDeathAnimation, which
                // has no per-step work here.
                NowGameState = GameState.PlayDeathAnimation;
                break;
            case GameState.Countdown:
                break;
            case GameState.OverRotateCamera:
                // The death camera keeps moving until its height drops below 1, then Over is
                // assigned so the setter can show the end-of-run dialogs.
                if(cameraTrans.position.y >= 1f){
                    RotateCamera();
                }
                else{
                    rotateCameraTime = 0f;
                    NowGameState = GameState.Over;
                }
                break;
        }
    }

    /// <summary>
    /// isShakeCamera stops a new shake from starting until the current one finishes; on completion
    /// the local position is set back to zero.
    /// </summary>
    void ShakeCamera()
    {
        if (cameraSet.shake)
        {
            isShakeCamera = true;
            Go.killAllTweensWithTarget(cameraTrans);
            Go.to(cameraTrans, cameraSet.shakeTime, new GoTweenConfig().shake(cameraSet.shakeVector3, GoShakeType.Position, 1, true)).setOnCompleteHandler(c =>
            {
                isShakeCamera = false;
                cameraTrans.localPosition = Vector3.zero;
            });
        }
    }

    /// <summary>
    /// Rebuilds the camera position each call. Example: vehicle z 50, initial camera z -6, vehicle
    /// start z 2, followDisAdd 1 gives 50 - 6 - 2 - 1 = 41.
    /// </summary>
    void UpdateCamera()
    {
        if (cameraSet.followRotate)
        {
            // On the Y axis the roll is mirrored, so a vehicle z angle of 10 gives a camera z of
            // 350.
            if (myMotoControl.motoAxis == MotoControl.MotoAxis.Y)
            {
                cameraRotateZ = 360f - myMotoControl.transform.eulerAngles.z;
            }
            else
            {
                cameraRotateZ = myMotoControl.transform.eulerAngles.z;
            }
            cameraTrans.eulerAngles = new Vector3(cameraTrans.eulerAngles.x, cameraTrans.eulerAngles.y, cameraRotateZ);
        }
        if (cameraSet.followMoveX)
        {
            cameraMove.x = myMotoTrans.position.x;
        }
        else{
            cameraMove.x = 0f;
        }
        cameraMove.y = cameraInitPos.y + myMotoTrans.position.y;
        cameraMove.z = myMotoTrans.position.z - Mathf.Abs(cameraInitPos.z) - myMotoInitPos.z - followDisAdd;
        cameraTrans.position = cameraMove;
    }

    public void CameraNormalFollow(){
        followDisAdd = 0f;
        UpdateCamera();
    }

    /// <summary>
    /// Each call moves the camera back by deltaTime times followMoveSpeed and widens the view until
    /// the limits are reached. Example: speed 2 and a 0.02 step add 0.04 per call, so 5 is reached
    /// after 125 calls.
    /// </summary>
    public void CameraSpeedUpFollow()
    {
        if (followDisAdd < cameraSet.followMaxMoveDis)
        {
            followDisAdd += Time.deltaTime * cameraSet.followMoveSpeed;
        }
        else
        {
            followDisAdd = cameraSet.followMaxMoveDis;
        }
        if(cameraSet.sceneCamera.fieldOfView < (cameraInitFieldOfView + cameraSet.followFOVMaxAddDis)){
            fieldOfViewAdd = Time.deltaTime * cameraSet.followFOVAddSpeed;
        }
        else{
            fieldOfViewAdd = 0f;
        }
        cameraSet.sceneCamera.fieldOfView += fieldOfViewAdd;
        UpdateCamera();
    }

    /// <summary>
    /// Reverses CameraSpeedUpFollow, easing the trailing distance back toward 0 and the field of
    /// view back toward its initial value.
    /// </summary>
    public void CameraSpeedDownFollow()
    {
        if (followDisAdd > 0f)
        {
            followDisAdd -= Time.deltaTime * cameraSet.followMoveSpeed;
        }
        else
        {
            followDisAdd = 0f;
        }
        if (cameraSet.sceneCamera.fieldOfView > (cameraInitFieldOfView))
        {
            fieldOfViewAdd = Time.deltaTime * cameraSet.followFOVAddSpeed;
        }
        else
        {
            fieldOfViewAdd = 0f;
        }
        cameraSet.sceneCamera.fieldOfView -= fieldOfViewAdd;
        UpdateCamera();
    }

    /// <summary>
    /// After death this moves the camera along a vector tilted 70 degrees about X and subtracts a
    /// downward term that grows with rotateCameraTime. Example: speed 150 gives ySpeed 15 + 0.5 =
    /// 15.5, while speed 100 gives 10.
    /// </summary>
    void RotateCamera(){
        float zSpeed = -10f;
        float ySpeed = myMotoControl.MotoMoveSpeed > 120f ? 
            (myMotoControl.MotoMoveSpeed * 0.1f + ((myMotoControl.MotoMoveSpeed - 100f) * 0.01f)) 
            : (myMotoControl.MotoMoveSpeed * 0.1f);
        float angleX = 70f;
        Vector3 zSpeedV3 = Vector3.zero;
        Vector3 ySpeedV3 = Quaternion.Euler(new Vector3(angleX, 0f, 0f)) * Vector3.up * ySpeed;
        zSpeedV3.y = zSpeed * (rotateCameraTime += Time.deltaTime);
        // transform is the same object as cameraTrans, which FirstInitGame assigns, so this moves
        // the camera.
        transform.position += (ySpeedV3 + zSpeedV3) * Time.deltaTime;
        if(myMotoControl.MotoMoveSpeed > 100f){
            cameraTrans.Rotate(new Vector3(Time.deltaTime * 250f, 0f, 0f));
        }
        else{
            cameraTrans.Rotate(new Vector3(Time.deltaTime * 100f, 0f, 0f));
        }
    }

    public void ChangeSoundVolume()
    {
        
    }

    /// <summary>
    /// Adds to the run time and the distance each step, and shows the distance in kilometers.
    /// </summary>
    void UpdateGameUI()
    {
        gameTime += Time.deltaTime;
        myMotoDriveDistance += myMotoControl.MotoMoveSpeed * Time.deltaTime;
        GameUI.Instance.GameUIDistance = myMotoDriveDistance / 1000f;
        GameUI.Instance.GameUIGold = gold;
    }

    /// <summary>
    /// Once the distance slider reaches 1, the counters reset and goalLevel advances; this either
    /// starts the wait for the special mode or places the next checkpoint. Afterwards it refreshes
    /// the progress and time bars. Example: a goal of 500 with 250 driven shows 0.5 and 250.
    /// </summary>
    void UpdateGoalUI()
    {
        if (GameUI.Instance.GameUIDistanceToGoSlider >= 1f)
        {
            goalDistance = 0f;
            goalTime = 0f;
            goalLevel += 1;
            // Example with goalNumToSpecialModel 3: goalLevel reaches 3, 3 - 1 - (-1) = 3 triggers
            // and stores 2; the next trigger comes at 6, since 6 - 1 - 2 = 3.
            if (goalLevel - 1 - goalSpecialModelLevel >= Global.Instance.goalNumToSpecialModel)
            {
                goalSpecialModelLevel = goalLevel - 1;
                GameUI.Instance.ShowGoalUI(true);
                JudgeSpecialModel();
            }
            else
            {
                UpdateCheckPoint();
            }
        }
        goalDistance += myMotoControl.MotoMoveSpeed * Time.deltaTime;
        GameUI.Instance.GameUIDistanceToGoSlider = goalDistance 
            / (goalLevel >= Global.Instance.goal.Count ? 
            Global.Instance.goal[Global.Instance.goal.Count - 1].distance : Global.Instance.goal[goalLevel].distance);
        GameUI.Instance.GameUIDistanceToGoNum = (int) ((goalLevel >= Global.Instance.goal.Count ? 
            Global.Instance.goal[Global.Instance.goal.Count - 1].distance : Global.Instance.goal[goalLevel].distance) - goalDistance);
        goalTime += Time.deltaTime;
        GameUI.Instance.GameUITimeLeftSlider = 1f - goalTime / 
            (goalLevel >= Global.Instance.goal.Count ? Global.Instance.goal[Global.Instance.goal.Count - 1].time : Global.Instance.goal[goalLevel].time);
        GameUI.Instance.GameUITimeLeftNum = (goalLevel >= Global.Instance.goal.Count ? 
            Global.Instance.goal[Global.Instance.goal.Count - 1].time : Global.Instance.goal[goalLevel].time) - goalTime;
        // When the time bar runs out, the vehicle is put in its time-out state and the game enters
        // TimeOut, which does no further work per step.
        if(GameUI.Instance.GameUITimeLeftSlider <= 0f){
            GameUI.Instance.ShowTimeOut(false);
            myMotoControl.TimeOutState();
            NowGameState = GameState.TimeOut;
        }
    }

    /// <summary>
    /// Places the checkpoint ahead of the current vehicle, offset by the active goal's distance.
    /// </summary>
    void UpdateCheckPoint()
    {
        float distance = goalLevel >= Global.Instance.goal.Count ? 
            Global.Instance.goal[Global.Instance.goal.Count - 1].distance : Global.Instance.goal[goalLevel].distance;
        GameScene.Instance.GetCheckPoint(new Vector3(0f, 0f, myMotoControl.transform.position.z + distance));
    }

    /// <summary>
    /// Gives back time by lowering the elapsed goal time, floored at zero. Example: goalTime 3 and
    /// time 5 gives 0.
    /// </summary>
    public void AddGoalTime(float time)
    {
        goalTime = goalTime - time >= 0f ? goalTime - time : 0f;
    }

    void UpdateWaitSpecialModelUI()
    {
        UpdateGameUI();
        GameUI.Instance.ShowSpecialModel(true, false);
    }

    void UpdateSpecialModelUI()
    {
        UpdateGameUI();
        // Shows the remaining milliseconds. Example: a 10 s mode with 2.5 s elapsed shows 7500.
        GameUI.Instance.GameUISpecialModelTime = (int)((myMotoControl.specialModelTime * 1000) - specialModelTime * 1000f);
    }

    /// <summary>
    /// Time.frameCount counts rendered frames, so generation follows the frame count rather than
    /// the number of fixed steps.
    /// </summary>
    void UpdateNpcCar(){
        NpcCarManager.Instance.UpdateActiveCars(cameraTrans.position.z);
        if (Time.frameCount % 10 == 0)
        {
            NpcCarManager.Instance.GenerateNpcCars();
        }
    }

    /// <summary>
    /// Enters the waiting phase and shows the full special-mode duration in milliseconds.
    /// </summary>
    void JudgeSpecialModel()
    {
        isWaitSpecialModel = true;
        NowGameState = GameState.WaitSpecialModel;
        GameUI.Instance.ShowSpecialModel(false, false);
        GameUI.Instance.GameUISpecialModelTime = (int)(myMotoControl.specialModelTime * 1000);
    }

    /// <summary>
    /// Counts down 5 seconds while keeping existing cars and items updated, then spawns the gold
    /// car and switches to SpecialModel.
    /// </summary>
    void WaitSpecialModelTime()
    {
        NpcCarManager.Instance.UpdateActiveCars(cameraTrans.position.z);
        ItemManager.Instance.UpdateActiveItems(cameraTrans.position.z);
        if (waitSpecialModelTime <= 0f)
        {
            isStartSpecialModel = true;
            isWaitSpecialModel = false;
            waitSpecialModelTime = 5f;
            NpcCarManager.Instance.GenerateNpcGoldCar();
            NowGameState = GameState.SpecialModel;
            GameUI.Instance.ShowSpecialModel(false, false);
        }
        else
        {
            waitSpecialModelTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Items spawn with the special-mode flag; once elapsed time reaches the vehicle's duration,
    /// the game removes the gold car, returns to Run and places a new checkpoint.
    /// </summary>
    void UpdateNpcGoldCar()
    {
        ItemManager.Instance.UpdateActiveItems(cameraTrans.position.z);
        if (Time.frameCount % 10 == 0)
        {
            ItemManager.Instance.GenerateItems(true);
        }
        ItemManager.Instance.UpdateActiveSpecialModelItems(cameraTrans.position.z);
        if (specialModelTime < myMotoControl.specialModelTime)
        {
            specialModelTime += Time.deltaTime;
        }
        else
        {
            isStartSpecialModel = false;
            lastSpecialModelDistance = myMotoDriveDistance;
            specialModelTime = 0f;
            NpcCarManager.Instance.DisapearNpcGoldCar();
            GameUI.Instance.ShowSpecialModel(false, true);
            NowGameState = GameState.Run;
            UpdateCheckPoint();
            GameUI.Instance.ShowGoalUI(false);
        }
    }

    /// <summary>
    /// Clears the flags that WatchAdContinue reads to decide which phase to resume.
    /// </summary>
    void ResetSpecialModelTime()
    {
        isWaitSpecialModel = false;
        isStartSpecialModel = false;
        lastSpecialModelDistance = 0f;
        specialModelTime = 0f;
        waitSpecialModelTime = 5f;
    }

    void UpdateItem()
    {
        ItemManager.Instance.UpdateActiveItems(cameraTrans.position.z);
        if (Time.frameCount % 10 == 0)
        {
            ItemManager.Instance.GenerateItems(false);
        }
    }

    /// <summary>
    /// Called by name through InvokeRepeating from FirstInitGame, first after 50 seconds and then
    /// every 30.
    /// </summary>
    private void GC()
    {
        SafeObjPool<GameObject>.GC();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Replaces any existing vehicle with the prefab for LocalDB.selectCar and makes it both the
    /// current vehicle and the backup.
    /// </summary>
    private void LoadMyMoto()
    {
        if (myMoto != null)
        {
            DestroyImmediate(myMoto);
        }
        selectCar = LocalDB.selectCar;
        myMoto = Instantiate(Global.Instance.motos[selectCar].prefab);
        myMoto.name = "MyMoto";
        myMotoControl = myMoto.GetComponent<MotoControl>();
        myMotoControlBackup = myMotoControl;
        GameUI.Instance.UpdateGameControlUI(myMotoControl);
        myMoto.SetActive(true);
        myMotoControl.InitMoto(selectCar, false);
        myMotoTrans = myMotoControl.transform;
        myMotoInitPos = myMotoTrans.position;
    }

    /// <summary>
    /// Takes the first vehicle whose type matches the item, and only if the current selection is a
    /// different type; otherwise nothing changes.
    /// </summary>
    public void ChangeMyMoto(ItemManager.ChangeItem changeItem)
    {
        GameObject go = null;
        for(int i = 0; i < Global.Instance.motos.Count; i++){
            if(Global.Instance.motos[i].type == changeItem.changeType && Global.Instance.motos[selectCar].type != changeItem.changeType){
                selectCar = i;
                go = Instantiate(Global.Instance.motos[i].prefab);
                break;
            }
        }
        if(go != null){
            isChangeTime = true;
            nowChangeTime = changeItem.changeTime;
            myMotoControl.gameObject.SetActive(false);
            // Runs while myMotoControl still refers to the outgoing vehicle, because
            // DestroyChangeGameObject compares it with the backup to decide whether to destroy a
            // changed vehicle.
            DestroyChangeGameObject();
            changeMotoControl = go.GetComponent<MotoControl>();
            GameUI.Instance.UpdateGameControlUI(changeMotoControl);
            changeMotoControl.InitMoto(selectCar, true);
            // The new vehicle takes its starting state from the one it replaces.
            changeMotoControl.ChangeInitMoto(myMotoControl);
            myMotoTrans = changeMotoControl.transform;
            changeMotoControl.gameObject.SetActive(true);
            myMotoControl = changeMotoControl;
            IsShowAnimalSkillGuide(changeItem.changeType);
        }
    }

    /// <summary>
    /// Example: a change time of 10 with a warning time of 2 counts down 8 s, flashes for 2 s, then
    /// restores the original vehicle and LocalDB.selectCar.
    /// </summary>
    void UpdateChangeTime(){
        if (isChangeTime)
        {
            if (nowChangeTime > changeWarningTime)
            {
                nowChangeTime -= Time.deltaTime;
            }
            else if (nowChangeTime <= changeWarningTime && nowChangeTime > 0)
            {
                myMotoControl.SetFlashMoto(true);
                nowChangeTime -= Time.deltaTime;
            }
            else
            {
                myMotoControl.SetFlashMoto(false);
                selectCar = LocalDB.selectCar;
                isChangeTime = false;
                nowChangeTime = 0f;
                ChangeTimeOver();
            }
        }
    }

    /// <summary>
    /// GameObject.Destroy takes effect at the end of the frame, so the changed vehicle can still be
    /// passed to ChangeInitMoto after DestroyChangeGameObject.
    /// </summary>
    void ChangeTimeOver(){
        myMotoControl.gameObject.SetActive(false);
        DestroyChangeGameObject();
        GameUI.Instance.UpdateGameControlUI(myMotoControlBackup);
        myMotoControlBackup.ChangeInitMoto(myMotoControl);
        myMotoTrans = myMotoControlBackup.transform;
        myMotoControlBackup.gameObject.SetActive(true);
        myMotoControl = myMotoControlBackup;
    }

    /// <summary>
    /// Destroys only when a changed vehicle is current, then unloads assets that are no longer
    /// referenced.
    /// </summary>
    void DestroyChangeGameObject(){
        if(myMotoControl != myMotoControlBackup){
            GameObject.Destroy(changeMotoControl.gameObject);
            changeMotoControl = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Each listed animal's guide is sent at most once, tracked by a LocalDB flag; other types send
    /// nothing.
    /// </summary>
    void IsShowAnimalSkillGuide(Global.MotoType animalType)
    {
        if (animalType == Global.MotoType.Rabbit && !LocalDB.HasRabbitGuide)
        {
            Facade.Instance.SendNotification("showAnimalSkillGuide", animalType.ToString());
            LocalDB.HasRabbitGuide = true;
        }
        if (animalType == Global.MotoType.Rhinoceros && !LocalDB.HasRhinocerosGuide)
        {
            Facade.Instance.SendNotification("showAnimalSkillGuide", animalType.ToString());
            LocalDB.HasRhinocerosGuide = true;
        }
        if (animalType == Global.MotoType.Smilodon && !LocalDB.HasSmilodonGuide)
        {
            Facade.Instance.SendNotification("showAnimalSkillGuide", animalType.ToString());
            LocalDB.HasSmilodonGuide = true;
        }
    }

    /// <summary>
    /// Captures the camera pose and field of view once; InitGame restores them on every restart.
    /// </summary>
    void FirstInitGame(){
        cameraTrans = this.transform;
        cameraInitPos = cameraTrans.position;
        cameraInitEulerAngles = cameraTrans.eulerAngles;
        cameraInitFieldOfView = cameraSet.sceneCamera.fieldOfView;
        InvokeRepeating("GC", 50, 30);
        InitGame();
    }

    /// <summary>
    /// Loads the vehicle first, because UpdateCheckPoint reads its position. It finishes in
    /// Countdown with goalLevel at 0.
    /// </summary>
    public void InitGame()
    {
        LoadMyMoto();
        GameUI.Instance.ResetEffect();
        GameUI.Instance.HideGameUI(false);
        cameraTrans.position = cameraInitPos;
        cameraTrans.eulerAngles = cameraInitEulerAngles;
        cameraSet.sceneCamera.fieldOfView = cameraInitFieldOfView;
        Global.m_gamePause = false;
        myMotoDriveDistance = 0f;
        ResetSpecialModelTime();
        gold = 0f;
        goalLevel = 0;
        goalSpecialModelLevel = -1;
        goalTime = 0f;
        goalDistance = 0f;
        watchAdNum = 0;
        isChangeTime = false;
        nowChangeTime = 0f;
        changeMotoControl = null;
        GameScene.Instance.InitScene();
        UpdateCheckPoint();
        StartCountDown();
    }

    public void StartCountDown()
    {
        NowGameState = GameState.Countdown;
        Facade.Instance.SendNotification("countdown");
    }

    /// <summary>
    /// Dispose clears the previous run's scene, cars and items before InitGame rebuilds them.
    /// </summary>
    public void RestartGame()
    {
        gameTime = 0f;
        gold = 0f;
        GameUI.Instance.ResetGameUI(false);
        Dispose();
        InitGame();
    }

    public void Dispose(){
        DestroyChangeGameObject();
        GameScene.Instance.DestroyGameScene();
        NpcCarManager.Instance.ClearActiveCars();
        ItemManager.Instance.ClearActiveItems();
    }

    public void StartGame(){
        GameUI.Instance.ResetGameUI(false);
        NowGameState = GameState.Run;
    }

    public void ResumeGame(){
        GameUI.Instance.ResetGameUI(true);
    }

    /// <summary>
    /// Revives the vehicle and counts the continue, which the Over setter compares with
    /// watchAdContinueMaxNum. It resumes whichever phase was active, and a normal run also gets a
    /// fresh goal timer.
    /// </summary>
    public void WatchAdContinue(){
        Global.m_gamePause = false;
        GameUI.Instance.ResetEffect();
        GameUI.Instance.ResetGameUI(true);
        myMotoControl.DeathContinueReset();
        cameraTrans.eulerAngles = cameraInitEulerAngles;
        myMotoControl.gameObject.SetActive(true);
        watchAdNum += 1;
        if (isWaitSpecialModel)
        {
            GameUI.Instance.ShowSpecialModel(false, false);
            NowGameState = GameState.WaitSpecialModel;
        }
        else if (isStartSpecialModel)
        {
            GameUI.Instance.ShowSpecialModel(false, false);
            NowGameState = GameState.SpecialModel;
        }
        else
        {
            goalTime = 0f;
            NowGameState = GameState.Run;
        }
    }

    private GameState _nowGameState;
    /// <summary>
    /// The setter acts before storing the value: Countdown unpauses, and Over pauses, hides the
    /// game UI and sends gameOver once continues are used up, or showWatchAd otherwise.
    /// </summary>
    public GameState NowGameState{
        get { return _nowGameState; }
        set {
			switch(value){
                case GameState.Run:
                    
                    break;
                case GameState.Countdown:
                    Global.m_gamePause = false;
                    break;
                case GameState.Over:
                    Global.m_gamePause = true;
                    GameUI.Instance.HideGameUI(false);
                    if(watchAdNum >= myMotoControl.watchAdContinueMaxNum){
                        Facade.Instance.SendNotification("gameOver");
                    }
                    else{
                        Facade.Instance.SendNotification("showWatchAd");
                    }
                    break;
                case GameState.AfterCollide:
                    
                    break;
            }
			_nowGameState = value;
		}
	}

	public void ShowBanner () {
        RiseSdk.Instance.ShowBanner(4);
    }
}
