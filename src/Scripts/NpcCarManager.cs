/*
 * Owns a pool of NPC riders and the single gold car, spawns riders ahead of the player and retires
 * them. CreateNpcCar must run first: it builds every list and instantiates singleNpcCarNum
 * inactive copies of each Global.npcCars entry, grouped by type. GenerateNpcCars is then called
 * repeatedly and spawns at most once per npcCarGenerateIntervalDis of player travel.
 * UpdateActiveCars returns cars that fell behind, and ClearActiveCars hides everything while
 * keeping the pool. lastPos, reset by ResetNpcCar, is the player z at the last spawn attempt.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcCarManager : MonoBehaviour
{

    #region 静态变量

    static NpcCarManager _instance;

    /// <summary>
    /// Returns the instance set in Awake, or searches the scene if accessed before that Awake has
    /// run.
    /// </summary>
    public static NpcCarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(NpcCarManager)) as NpcCarManager;
            }
            return _instance;
        }
    }
    #endregion


    #region Public Variable
    private Global global;

    [HideInInspector]
    public List<NpcCarControl> activeNpcCars;

    #endregion

    #region PrivateVariable
    /// <summary>
    /// 存储已经生成的所有Npc车
    /// </summary>
    private List<NpcCarControl> allNpcCars;

    private NpcGoldCarControl npcGoldCarControl;

    private int npcCarNum;

    private int singleNpcCarNum;

    /// <summary>
    /// npc车出现与角色的位置距离差
    /// </summary>
    [Tooltip("npc车生成位置距离")]
    public float npcCarWithPos;

    /// <summary>
    /// npc每隔多少距离生成
    /// </summary>
    [Tooltip("每隔多少距离生成npc车")]
    public float npcCarGenerateIntervalDis;

    /// <summary>
    /// npc每隔多少距离生成npc车个数
    /// </summary>
    [Tooltip("每隔多少距离生成npc车个数")]
    public float npcCarGenerateNum;

    /// <summary>
    /// npc每隔多少距离生成npc车的概率
    /// </summary>
    [Tooltip("每隔多少距离生成npc车概率")]
    public float npcCarGenerateProbability;

    /// <summary>
    /// npc生成x坐标
    /// </summary>
    [Tooltip("生成item坐标X")]
    public List<float> npcCarGeneratePosX;

    /// <summary>
    /// 上次生成npc时角色的位置
    /// </summary>
    private float lastPos;

    [Tooltip("金币npc")]
    public GameObject npcGoldCarPrefab;

    #endregion PrivateVariable

    #region UnityFun
    void Awake ()
    {
        _instance = this;
        global = Global.Instance;
    }

    /// <summary>
    /// 生成NpcCar列表
    /// </summary>
    public void CreateNpcCar()
    {
        global = Global.Instance;
        activeNpcCars = new List<NpcCarControl>();
        allNpcCars = new List<NpcCarControl>();
        npcCarNum = global.npcCars.Count;
        singleNpcCarNum = global.singleNpcCarNum;
        for (int i = 0; i < npcCarNum; i++)
        {
            for (int j = 0; j < singleNpcCarNum; j++)
            {
                // Copies of type i occupy indexes i * singleNpcCarNum through i * singleNpcCarNum
                // + singleNpcCarNum - 1; with 4 copies, type 2 copy 1 sits at index 9.
                // GenerateNpcCars relies on this layout.
                GameObject ob = GameObject.Instantiate(global.npcCars[i].prefab);
                ob.transform.parent = transform;
                ob.name = Global.Instance.npcCars[i].name + j;
                ob.SetActive(false);
                allNpcCars.Add(ob.GetComponent<NpcCarControl>());
            }
        }

        GameObject goldCarInstance = GameObject.Instantiate(npcGoldCarPrefab);
        goldCarInstance.transform.parent = transform;
        goldCarInstance.name = npcGoldCarPrefab.name;
        goldCarInstance.SetActive(false);
        npcGoldCarControl = goldCarInstance.GetComponent<NpcGoldCarControl>();
    }

    #endregion

    #region PublicFun
    /// <summary>
    /// 用于新游戏开始时重置NpcCar
    /// </summary>
    public void ResetNpcCar()
    {
        lastPos = 0;
    }

    /// <summary>
    /// 生成npc车
    /// </summary>
    public void GenerateNpcCars()
    {
        if (Game.Instance.myMotoControl.transform.position.z - lastPos < npcCarGenerateIntervalDis)
        {
            return;
        }
        if (activeNpcCars.Count >= allNpcCars.Count)
        {
            return;
        }
        // A failed roll still moves lastPos, so the next chance comes only after another full
        // interval.
        if (Random.Range(0.0f, 1.0f) > npcCarGenerateProbability)
        {
            lastPos = Game.Instance.myMotoControl.transform.position.z;
            return;
        }

        // npcCarGenerateNum is a float, so a fractional value rounds up: 2.5 gives three passes (i
        // = 0, 1, 2).
        for (int i = 0; i < npcCarGenerateNum; i++)
        {
            int randomNpcCarIndex = -1;
            float randomProbability = Random.Range(0.0f, 1.0f);
            float sumWeight = 0;
            // This is a cumulative pick: with weights 0.3 and 0.5, a draw of 0.6 passes 0.3 and
            // stops at 0.8, choosing type 1; a draw of 0.9 chooses nothing and ends the batch.
            for (int c = 0; c < npcCarNum; c++)
            {
                sumWeight += global.npcCars[c].appearProbablity;
                if (randomProbability < sumWeight)
                {
                    randomNpcCarIndex = c;
                    break;
                }
            }
            if (randomNpcCarIndex == -1)
            {
                break;
            }
            NpcCarControl npc = null;
            for (int j = 0; j < singleNpcCarNum; j++)
            {
                if (activeNpcCars.Contains(allNpcCars[randomNpcCarIndex * singleNpcCarNum + j])) 
                {
                    continue;
                }
                npc = allNpcCars[randomNpcCarIndex * singleNpcCarNum + j];
                break;
            }
            // Every copy of the chosen type is active; returning here skips the lastPos update, so
            // the next call tries again at once.
            if( npc == null)
            {
                return;
            }
            activeNpcCars.Add(npc);
            npc.npcCarType = randomNpcCarIndex;
            npc.InitNpcCar();
        }
        lastPos = Game.Instance.myMotoControl.transform.position.z;
    }

    #endregion 

    #region GoldCar
    /// <summary>
    /// 出现npc金币车，车上会投下物品
    /// </summary>
    public void GenerateNpcGoldCar()
    {
        npcGoldCarControl.Init();
    }

    /// <summary>
    /// 使npc金币车消失
    /// </summary>
    public void DisapearNpcGoldCar()
    {
        npcGoldCarControl.Disappear();
    }
    #endregion

    #region 刷车与更新车
    /// <summary>
    /// 更新使用中列表
    /// </summary>
    /// <param name="outSign">界外位置值</param>
    public void UpdateActiveCars(float outSign)
    {
        // Walks backwards so RemoveAt does not shift unvisited entries; a car is retired when it
        // is 10 units behind outSign, has fallen below y = -10, or is already deactivated.
        for (int i = activeNpcCars.Count - 1; i >= 0; i--)
        {
            NpcCarControl npc = activeNpcCars[i];
            if (npc.transform.position.z <= outSign - 10 || npc.transform.position.y < -10 || !npc.gameObject.activeSelf)
            {
                npc.gameObject.SetActive(false);
                activeNpcCars.RemoveAt(i);
            }
        }
    }

    #endregion

    #region 清车
    public void ClearActiveCars()
    {
        for (int i = activeNpcCars.Count - 1; i >= 0; i--)
        {
            NpcCarControl npc = activeNpcCars[i];
            npc.gameObject.SetActive(false);
        }
        activeNpcCars.Clear();
        // The gold car is hidden directly, skipping its Disappear drive-off.
        npcGoldCarControl.gameObject.SetActive(false);
    }
    #endregion

}
