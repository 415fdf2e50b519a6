/*
 * Drives the gold car that throws items ahead of the player. Init, called through
 * NpcCarManager.GenerateNpcGoldCar, places the car appearPosZ ahead in a random lane and starts it
 * in Stay. In Stay it creeps forward at half the player's speed until the gap falls below
 * runDistance. In Run it matches the player's speed and weaves between lanes; each time a throw
 * animation ends, it passes the item type and drop position to ItemManager and fetches the next
 * type. Disappear switches it to a state where it pulls away at double speed and deactivates past
 * disappearDistance.
 */
using UnityEngine;

public class NpcGoldCarControl : MonoBehaviour
{

    private enum NpcGoldCarState
    {
        Stay,
        Run,
        Disappear
    }
    /// <summary>
    /// 出现位置
    /// </summary>
    [Tooltip("出现位置")]
    public float appearPosZ;

    /// <summary>
    /// 距离多少时开始跑动
    /// </summary>
    [Tooltip("距离多少时开始保持同速")]
    public float runDistance;

    /// <summary>
    /// 距离多少时开始消失
    /// </summary>
    [Tooltip("距离多少时开始消失")]
    public float disappearDistance;

    /// <summary>
    /// 金币
    /// </summary>
    [Tooltip("金币")]
    public Transform goldTransform;

    /// <summary>
    /// 炸弹
    /// </summary>
    [Tooltip("炸弹")]
    public Transform bombTransform;

    /// <summary>
    /// Npc金币车状态
    /// </summary>
    private NpcGoldCarState nowNpcGoldCarState;

    private string throwGoldAnimation = "coins_down";

    private string throwBombAnimation = "bomb_fly";

    private Animation goldAnimation;

    private Animation bombAnimation;

    private float randomPosX;

    /// <summary>
    /// 代投放的物品类型
    /// </summary>
    private ItemControl.ItemType generateItemType = ItemControl.ItemType.None;

    #region PublicFun

    public void Init()
    {
        goldAnimation = goldTransform.GetComponent<Animation>();
        bombAnimation = bombTransform.GetComponent<Animation>();
        float rand = NpcCarManager.Instance.npcCarGeneratePosX[UnityEngine.Random.Range(0, NpcCarManager.Instance.npcCarGeneratePosX.Count)];
        transform.position = new Vector3(rand, 0, Game.Instance.myMotoControl.transform.position.z + appearPosZ);
        gameObject.SetActive(true);
        goldTransform.gameObject.SetActive(false);
        bombTransform.gameObject.SetActive(false);
        nowNpcGoldCarState = NpcGoldCarState.Stay;
    }

    #endregion

    #region UnityFun

    void FixedUpdate()
    {
        if (Global.m_gamePause)
        {
            return;
        }
        switch (nowNpcGoldCarState)
        {
            case NpcGoldCarState.Stay:
                UpdateStay();
                break;
            case NpcGoldCarState.Run:
                UpdateRun();
                break;
            case NpcGoldCarState.Disappear:
                UpdateDisappear();
                break;
        }
    }
    #endregion

    #region 状态更新
    /// <summary>
    /// 场景中停止移动的状态
    /// </summary>
    void UpdateStay()
    {
        // The gap shrinks at half the player's speed: at speed 20 the car moves 10 units per
        // second, so closing from 100 to a runDistance of 40 takes 6 seconds.
        if (transform.position.z - Game.Instance.myMotoControl.transform.position.z < runDistance)
        {
            // The first item type is chosen here and its animation started, so Run only has to
            // react when that animation ends.
            generateItemType = ItemManager.Instance.GenerateSpecialModelItems();
            PlayAnimation();
            nowNpcGoldCarState = NpcGoldCarState.Run;
            randomPosX = NpcCarManager.Instance.npcCarGeneratePosX[UnityEngine.Random.Range(0, NpcCarManager.Instance.npcCarGeneratePosX.Count)];
        }
        else
        {
            Vector3 pos = transform.position;
            pos.z += Game.Instance.myMotoControl.MotoMoveSpeed / 2f * Time.fixedDeltaTime;
            transform.position = pos;
        }
    }

    void UpdateRun()
    {
        Vector3 pos = transform.position;
        // Both animations must have stopped before a drop, so an item lands only after its throw
        // finishes; a type other than BigGold or Bomb matches neither branch, and then no further
        // items are thrown.
        if(generateItemType == ItemControl.ItemType.BigGold
            &&(!goldAnimation.IsPlaying(throwGoldAnimation))
            && !bombAnimation.IsPlaying(throwBombAnimation))
        {
            // The gold lands at the x and z of its child named bon_money, with y forced to 0.
            ItemManager.Instance.SetSpecialModelItems(generateItemType, new Vector3(goldTransform.Find("bon_money").position.x, 0, goldTransform.Find("bon_money").position.z));
            generateItemType = ItemManager.Instance.GenerateSpecialModelItems();
            PlayAnimation();
        }
        else if(generateItemType == ItemControl.ItemType.Bomb
            && !bombAnimation.IsPlaying(throwBombAnimation)
            && !goldAnimation.IsPlaying(throwGoldAnimation))
        {
            ItemManager.Instance.SetSpecialModelItems(generateItemType,new Vector3(bombTransform.position.x, 0, bombTransform.position.z));
            generateItemType = ItemManager.Instance.GenerateSpecialModelItems();
            PlayAnimation();
        }
        // Heads for randomPosX at 2 units per second while yawing toward ±10 degrees; once within
        // 0.5 it picks a new lane, so the car keeps weaving.
        if (Mathf.Abs(transform.position.x - randomPosX) > 0.5)
        {
            transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(transform.eulerAngles.y, (randomPosX - transform.position.x) > 0 ? 10 : -10, Time.fixedDeltaTime), 0);
            pos.x += (randomPosX - transform.position.x) > 0 ? 2f * Time.fixedDeltaTime : -2f * Time.fixedDeltaTime;
        }
        else
        {
            randomPosX = NpcCarManager.Instance.npcCarGeneratePosX[UnityEngine.Random.Range(0, NpcCarManager.Instance.npcCarGeneratePosX.Count)];
        }
        if (Game.Instance.myMotoControl != null)
        {
            // The car moves at the same speed as the player, so the gap reached in Stay holds
            // steady.
            pos.z += Game.Instance.myMotoControl.MotoMoveSpeed * Time.fixedDeltaTime;
            transform.position = pos;
        }
        else
        {
            Debug.Log("target is null");
        }
    }

    void PlayAnimation()
    {
        // Shows only the model for the chosen item, so the other model stays hidden.
        if (generateItemType == ItemControl.ItemType.BigGold)
        {
            goldTransform.gameObject.SetActive(true);
            bombTransform.gameObject.SetActive(false);
            goldAnimation.Play(throwGoldAnimation);
        }
        else if (generateItemType == ItemControl.ItemType.Bomb)
        {
            bombTransform.gameObject.SetActive(true);
            goldTransform.gameObject.SetActive(false);
            bombAnimation.Play(throwBombAnimation);
        }
    }

    void UpdateDisappear()
    {
        Vector3 pos = transform.position;
        // LerpAngle with t = fixedDeltaTime eases the yaw back toward straight ahead by that
        // fraction of the remaining angle each step, e.g. 2% at 0.02.
        transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(transform.eulerAngles.y, 0, Time.fixedDeltaTime), 0);
        if (Game.Instance.myMotoControl != null)
        {
            pos.z += Game.Instance.myMotoControl.MotoMoveSpeed * 2f * Time.fixedDeltaTime;
            transform.position = pos;
            // Deactivation happens only once the car is disappearDistance ahead of the player; the
            // state stays Disappear until the next Init.
            if (transform.position.z > disappearDistance + Game.Instance.myMotoControl.transform.position.z)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.Log("target is null");
        }
    }
    #endregion
    /// <summary>
    /// 使npc金币车消失
    /// </summary>
    public void Disappear()
    {
        nowNpcGoldCarState = NpcGoldCarState.Disappear;
        goldTransform.gameObject.SetActive(false);
        bombTransform.gameObject.SetActive(false);
    }

}
