/*
 * Collects fixed game settings as constants and static arrays: app and scene names, screen sizes,
 * audio clip names, object-pool key prefixes, lane positions, and per-moto and per-NPC-car tuning
 * tables. The per-moto arrays all have five entries, parallel to MOTO_NAME, so index i in each
 * refers to the same slot. Several static readonly fields are computed from fields declared above
 * them, which works because static initializers run in textual order. The only static fields that
 * are neither const nor readonly are m_gamePause, SELECTEDCAR_CAR_ORIGINAL_POSITION and
 * maxNpcCarNum.
 */
using UnityEngine;

public sealed class GlobalOld
{
    #region Global
    public const string APP_ID = "com.selvivan.DeathMoto3D";

    public const int FRAME_RATE = 30;

    public const int MAX_RANK_SIZE = 20;

    public const string DEFAULT_PLAYER_NAME = "Player1";

    public static readonly string[] SCENE_NAME = 
    {
        "scenes/scene1", "scenes/scene2", "scenes/scene3", "scenes/scene4",
    };

    /// <summary>
    /// Derived from SCENE_NAME's length, 4 here; it must stay below SCENE_NAME, because static
    /// initializers run top to bottom and SCENE_NAME would otherwise still be null.
    /// </summary>
    public static readonly int MAX_SCENE_NUM = SCENE_NAME.Length;
    #endregion Global
    #region PixResolution

    public const float SRC_WIDTH = 854f;

    public const float SRC_HEIGHT = 480f;

    /// <summary>
    /// Half of SRC_WIDTH and SRC_HEIGHT (854/2 = 427, 480/2 = 240), kept as separate literals, so
    /// they must be changed together with the source size.
    /// </summary>
    public const float HALF_SRC_WIDTH = 427f;

    public const float HALF_SRC_HEIGHT = 240f;

    public const float ROAD_HALF_SIZE = 7f;

    public const float WARNNING_LINE = 1f;
    #endregion PixResolution

    #region SceneObj

    public const int MAX_SCENE_LOOP = 8;

    public const int MIN_SCENE_LOOP = 2;
    #endregion SceneObj

    #region AudioName
    /// <summary>
    /// 音效名称
    /// </summary>
    public const string AU_MENU = "menuSound";

    public const string AU_CLICK = "click";

    public const string AU_COLLISION = "car-collision";

    public const string AU_TURN = "car_turn";

    public const string AU_COINS = "eat_coins";

    public const string AU_POLICE = "jingche";

    public const string AU_RUN = "CarSpeedUp";

    public const string AU_START = "start";

    /// <summary>
    /// Holds the same two clip names as GAME_MUSIC_NAME.
    /// </summary>
    public static readonly string[] AU_GAMEBG =
    {
        "gamebg1",
        "gamebg2"
    };
    /// <summary>
    /// 背景音乐
    /// </summary>
    public static readonly string[] GAME_MUSIC_NAME = 
    {
        "gamebg1",
        "gamebg2"
    };

    /// <summary>
    /// 游戏音效
    /// </summary>
    public static readonly string[] GAME_SOUND_NAME = 
    {
        "car-collision",
        "car_turn",
        "click",
        "eat_coins",
        "hurt",
        "run",
        "start"
    };
    #endregion AudioName

    #region Prefix

    /// <summary>
    /// Base keys for object pools; a pooled object's key is its prefix plus its own index, e.g.
    /// SceneObject uses P_SCENE + idx, so idx 3 gives 403.
    /// </summary>
    public const int P_EFFECT = 100;

    public const int P_CAR = 200;

    public const int P_ITEM = 300;

    public const int P_SCENE = 400;

    public const int P_SIZE_SCENE = 2;

    public const int P_SIZE_CAR = 4;

    #endregion Prefix

    #region Position

    /// <summary>
    /// Four lanes spaced 3.6 apart and symmetric about x = 0, all within ROAD_HALF_SIZE.
    /// </summary>
    public static readonly float[] RANDOM_OBJ_POSX = 
    {
        -5.4f, -1.8f, 1.8f, 5.4f
    };

    /// <summary>
    /// Symmetric about the road centre and inside ROAD_HALF_SIZE of 7.
    /// </summary>
    public static readonly float[] DUCK_BOUNDS = 
    {
        -6.5f, 0f, 6.5f
    };

    public static readonly Vector3 START_CAR_SPEED = new Vector3(0f, 0f, 60f);

    public static readonly float SPEED_START_ANGLE = -110;
    #endregion Position

    #region Car

    /// <summary>
    /// 转弯角度值
    /// </summary>
    public const float MAX_CAR_TURN_ANGLE = 10f;
    /// <summary>
    /// 手机水平放置时的转弯敏感度
    /// </summary>
    public const float MYMOTO_TURN_ANGLE_Z_SENCITIVITY = 250;
    /// <summary>
    /// 手机竖直放置时的转弯敏感度
    /// </summary>
    public const float MYMOTO_TURN_ANGLE_Y_SENCITIVITY = 5;
    /// <summary>
    /// 重力感应器最大检测角度
    /// </summary>
    public const float MAX_GRAVITY_SENSOR_ANGLE = 0.3f;
    #region 汽车相关参数
    public const int CAR_PLAYER = 100;

    public const int CAR_BLUE = 0;

    public const int CAR_GREEN = 1;

    public const int CAR_OIL = 2;

    public const int CAR_PIKA = 3;

    public const int CAR_YELLOW = 4;

    public const int MOTO_MIN = 5;

    public const int MOTO_0 = 5;

    public const int MOTO_1 = 6;

    public const int MOTO_2 = 7;

    public const int MOTO_3 = 8;

    public const int MOTO_MAX = 8;
    /// <summary>
    /// 车的名称
    /// </summary>
    public static readonly string[] MOTO_NAME = 
    {
        "SKY WALKER0",
        "BONE COLLECTORT",
        "ALIEN",
        "GHOST",
        "BEAST",
    };

    /// <summary>
    /// Counted from MOTO_NAME, so 5; it is declared after MOTO_NAME for the same initializer-order
    /// reason as MAX_SCENE_NUM.
    /// </summary>
    public static readonly int MAIN_MOTO_NUM = MOTO_NAME.Length;

    public static readonly int[] CAR_LIFE = 
    { 
        1, 1, 
        1, 1, 
        1, 
    };

    public static readonly int[] CAR_PRICE = 
    { 
        0, 5000, 
        20000, 80000, 
        200000,
    };

    /// <summary>
    /// 我的汽车质量
    /// </summary>
    public static readonly float[] MY_CAR_MASS = 
    {
        3.0f, 4.0f,
        5.0f, 8.0f,
        10f,
    };
    /// <summary>
    /// 我的汽车阻力
    /// </summary>
    public static readonly float[] MY_CAR_DRAG = 
    {
        3.0f, 4.0f,
        4.0f, 4.0f,
        5.0f,
    };

    /// <summary>
    /// 最高车速 km/s
    /// </summary>
    public static readonly float[] MAX_CAR_SPEED = 
    {
        160.0f, 180.0f,
        200.0f, 200.0f,
        220.0f
    };
    /// <summary>
    /// 我的汽车是否有仪表
    /// </summary>
    public static readonly bool[] MY_CAR_HAVE_DASHBOARD = 
    {
        true, true,
        true, false,
        false,
    };

    public static readonly byte[] MY_CAR_TYPE = 
    {
        1, 1,
        1, 2,
        2,
    };

    /// <summary>
    /// Each entry is 220 divided by the matching MAX_CAR_SPEED, e.g. 220/160 = 1.375 for index 0
    /// and 1 for index 4; MAX_CAR_SPEED must be declared above this array, or its initializer would
    /// read a null array.
    /// </summary>
    public static readonly float[] SPEED_RATE = 
    {
        220 / MAX_CAR_SPEED[0],
        220 / MAX_CAR_SPEED[1],
        220 / MAX_CAR_SPEED[2],
        220 / MAX_CAR_SPEED[3],
        220 / MAX_CAR_SPEED[4],
    };

    /// <summary>
    /// Only z is set, giving one forward acceleration vector per moto index.
    /// </summary>
    public static readonly Vector3[] CAR_ACCS = 
    { 
        new Vector3(0f, 0f, 10f),     //Blue
        new Vector3(0f, 0f, 15f), 
        new Vector3(0f, 0f, 18f),
        new Vector3(0f, 0f, 12f), 
        new Vector3(0f, 0f, 18f)    //Yellow
    };

    /// <summary>
    /// Derived from START_CAR_SPEED.z of 60, giving 36 and 48.
    /// </summary>
    public static readonly float[] NPC_CAR_SPEED = 
    {
        START_CAR_SPEED.z * 0.6f, START_CAR_SPEED.z * 0.8f
    };

    public static readonly float[] NPC_CAR_SPACE = 
    {
        30, 200
    };

    public static readonly float NPC_CAR_ALARM_DIS = 30;

    public static readonly float[] NPC_CAR_MASS = 
    { 
        2, 3, 
        3, 5, 
        10
    };

    public static readonly float[] NPC_CAR_DRAG = 
    { 
        2, 3, 
        4, 3, 
        3
    };

    public static readonly string[] NPC_CAR_NAME = 
    {
        "Car/Car_Blue", "Car/Car_Green", 
        "Car/Car_Yellow", "Car/Car_Pika", 
        "Car/Car_Oil",
    };

    /// <summary>
    /// Values rise steadily and end at 1.0, with one entry per entry of NPC_CAR_NAME.
    /// </summary>
    public static readonly float[] NPC_CAR_PRODUCE_PROBABILITY = 
    { 
        0.25f, 0.5f, 
        0.75f, 0.9f, 
        1.0f
    };

    public const int MAX_NPCCAR_ON_SCENE = 10;
    public const int MIN_NPCCAR_ON_SCENE = 4;
    public const int GENERATE_NPCCAR_DIS = 400;
    public const float GENERATE_NPCCAR_INTERVAL = 0.5f;
    /// <summary>
    /// Static but neither const nor readonly, so its value can be changed at runtime.
    /// </summary>
    public static int maxNpcCarNum = 4;
    #endregion 汽车相关参数

    #endregion Car

    #region Value
    public static bool m_gamePause = false;
    public static float SELECTEDCAR_CAR_ORIGINAL_POSITION = 100;
    #endregion Value
}
