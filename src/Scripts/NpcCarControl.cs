/*
 * Drives one pooled NPC rider. After NpcCarManager sets npcCarType and calls InitNpcCar,
 * FixedUpdate gallops the rider forward at that type's baseSpeed. It switches to a scripted jump
 * when an active obstacle sits just ahead in its lane, and it resumes running on landing. A
 * collision hands the rider to physics through an added Rigidbody, which the next InitNpcCar
 * removes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcCarControl : MonoBehaviour
{
    [HideInInspector]
    public int npcCarType;

    [HideInInspector]
    public bool isOvertake;

    private NpcCarState nowNpcCarState;

    private string gallopingAnimation = "horse_galloping";

    private string jumpAnimation = "horse_jump";

    private string deathAnimation = "horse_running_death";

    private Animation npcHorseAnimation;

    /// <summary>
    /// npc骑马速度
    /// </summary>
    private float npcSpeed;


    private List<Transform> obstacles;
    private Vector3 initPos;
    private Vector3 initEulerAngles;

    private bool isJump;

    private float jumpTime;

    private enum NpcCarState
    {
        Run,    //骑行
        Jump,   //跳跃
        Death,  //死亡
        None,
    }

    #region UnityFun
    void Awake()
    {
        // Captured once, so every reuse restores the prefab's height and rotation rather than
        // where the last run left them.
        initPos = transform.position;
        initEulerAngles = transform.eulerAngles;
    }

    public void InitNpcCar()
    {
        isOvertake = false;
        isJump = false;
        jumpTime = 0f;

        // npcCarType must already index Global.npcCars; the manager sets it just before this call.
        npcSpeed = Global.Instance.npcCars[npcCarType].baseSpeed;
        float rand = NpcCarManager.Instance.npcCarGeneratePosX[Random.Range(0, NpcCarManager.Instance.npcCarGeneratePosX.Count)];
        transform.position = new Vector3(rand, initPos.y, Game.Instance.myMotoControl.transform.position.z + NpcCarManager.Instance.npcCarWithPos);
        transform.eulerAngles = initEulerAngles;
        gameObject.SetActive(true);

        npcHorseAnimation = transform.GetComponent<Animation>();

        obstacles = new List<Transform>();

        // A Rigidbody only exists after NpcCarAfterCollision; removing it returns a recycled rider
        // to purely scripted movement.
        if (transform.GetComponent<Rigidbody>() != null)
        {
            transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Destroy(transform.GetComponent<Rigidbody>());
        }
        nowNpcCarState = NpcCarState.Run;
    }


    void FixedUpdate()
    {
        if (Global.m_gamePause)
        {
            return;
        }
        switch (nowNpcCarState)
        {
            case NpcCarState.Run:
                UpdateNpcCarRun();
                if (!isJump)
                {
                    AvoidObstacle();
                }
                break;
            case NpcCarState.Jump:
                Jump();
                UpdateNpcCarRun();
                break;
            case NpcCarState.Death:
                break;
        }
    }
    
    #endregion

    #region Private Fun

    /// <summary>
    /// 更新npc车行走信息
    /// </summary>
    void UpdateNpcCarRun()
    {
        if (!npcHorseAnimation.IsPlaying(jumpAnimation))
            npcHorseAnimation.Play(gallopingAnimation);

        Vector3 pos = transform.position;
        pos.z += npcSpeed * Time.fixedDeltaTime;
        transform.position = pos;
    }

    void AvoidObstacle()
    {
        obstacles = ItemManager.Instance.activeObstacles;
        for (int i = 0; i < obstacles.Count; i++)
        {
            // This is exact float equality, so only an obstacle at the identical x counts; the z
            // checks limit it to obstacles less than 10 units ahead.
            if (transform.position.x == obstacles[i].position.x)
            {
                if (transform.position.z + 10 > obstacles[i].position.z)
                {
                    if (transform.position.z < obstacles[i].position.z)
                    {
                        nowNpcCarState = NpcCarState.Jump;
                        break;
                    }
                }
            }
        }
    }

    void Jump()
    {
        if (!npcHorseAnimation.IsPlaying(jumpAnimation))
        {
            npcHorseAnimation.Play(jumpAnimation);
            isJump = true;
        }
        if (isJump)
        {
            // With g = -10, y = (5 - 5t)t: it peaks at 1.25 when t = 0.5 and returns to 0 at t =
            // 1, when the state goes back to Run. Time.deltaTime equals the fixed step inside
            // FixedUpdate.
            float g = -10.0f;
            jumpTime += Time.deltaTime;
            float halfg = 1f * -g / 2;
            float y = (halfg + g * jumpTime / 2) * jumpTime;
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
        }
        if (transform.position.y <= 0)
        {
            jumpTime = 0f;
            isJump = false;
            nowNpcCarState = NpcCarState.Run;
        }
    }

    #endregion

    #region OtherFun

    #region 车与车碰撞后的运动效果
    public void NpcCarAfterCollision()
    {
        if (transform.GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
            // Flings the rider outward on the side it is already on (x > 0 gives +10, otherwise
            // -10), and also upward and forward; UpdateActiveCars later retires it once it falls
            // below y = -10 or drops behind.
            transform.GetComponent<Rigidbody>().velocity = new Vector3((transform.position.x > 0 ? 1 : -1) * 10, 20f, 100f);
        }
    }
    #endregion

    #endregion // Public Fun
}
