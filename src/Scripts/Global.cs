/*
 * Holds shared game settings on one scene component: inspector-edited moto and NPC car tables,
 * spawn distances, goals, frame and rank limits, plus constant audio names and vehicle codes.
 * Other code reaches it through the static Instance, which the first Global to wake claims.
 * NpcCarManager builds and weights its pool from npcCars and singleNpcCarNum.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor too, so Instance can be assigned outside play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class Global : MonoBehaviour
{
    #region Global
    public const string APP_ID = "com.selvivan.DeathMoto3D";

    /// <summary>
    /// Static, so it is shared by all Global instances and readable before Instance is set; the NPC
    /// controllers skip their whole FixedUpdate while it is true.
    /// </summary>
    public static bool m_gamePause = false;
    #endregion Global

    #region AudioName
    /// <summary>
    /// 音效名称
    /// </summary>
    public const string AU_MENU = "MenuBG";

    public const string AU_CLICK = "Click";

    public const string AU_START = "GameStart";

    public const string AU_GAMEBG = "GameBG1";
    #endregion AudioName

    #region 属性数值
    public static class ConstGlobal
    {
        #region 摩托车和汽车的编号范围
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
        #endregion MotoAndCarCode
    }
    #endregion Value
    public const string NPC_CAR_LAYER = "NpcCar";

    [Serializable]
    public struct GoalSet
    {
        public int time;
        public int distance;
    }

    public float maxMotoTurnAngle;

    public float maxGravitySensorAngle;

    public enum MotoType
    {
        Horse ,
        Smilodon ,
        Rabbit,
        Rhinoceros,
        None,
    }
    
    [Serializable]
    public class Moto
    {
        public string name;
        public GameObject prefab;
        public MotoType type;
        public int price;
        public float mass;
        public float drag;
        [Tooltip("M/S")]
        public float minSpeed;
        [Tooltip("M/S")]
        public float maxSpeed;
        public float acc;
    }


    public List<Moto> motos;

    [Serializable]
    public class NpcCar
    {
        public string name;
        public GameObject prefab;
        [Tooltip("M/S")]
        public float baseSpeed;
        public float mass;
        public float drag;
        /// <summary>
        /// NpcCarManager sums these in list order and picks the first car whose running total
        /// exceeds a uniform draw; if the total is below 1, draws above it spawn nothing for that
        /// batch.
        /// </summary>
        [Tooltip("NpcCar刷车几率总和不超过1")]
        public float appearProbablity;
    }

    public List<NpcCar> npcCars;

    /// <summary>
    /// 场景中生成的单个NpcCar的数量
    /// </summary>
    [Tooltip("场景中生成的单个NpcCar的数量")]
    public int singleNpcCarNum;

    public float minNpcCarGeneratePosZ;

    public float maxNpcCarGeneratePosZ;

    public float npcCarWithDis;

    public string defaultPlayerName;

    public int frameRate;

    public int maxRankSize;

    /// <summary>
    /// 目标时间和里程
    /// </summary>
    public List<GoalSet> goal;

    public int goalNumToSpecialModel;

    #region Main
    public static Global Instance
    {
        get;
        private set;
    }
    

    /// <summary>
    /// A second Global only logs a warning and leaves the first as Instance; it is not destroyed.
    /// </summary>
    void Awake() { 
        if (Global.Instance != null) {
			Debug.LogWarning("Already has Global object.");
		} else{
            Global.Instance = this;
        }
        
    }
    #endregion Main
}
