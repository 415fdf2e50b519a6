/*
 * Behaviour of one pooled pickup or obstacle on the road. A collision with anything whose root has
 * a MotoControl applies the effect for itemType, usually hiding the item. FixedUpdate spins coins,
 * pulls magnetised items toward a target and arms a bomb as the player's bike nears. ItemManager
 * calls ItemReset to reuse it, which restores the pose and per-type state; obstacles gain a
 * Rigidbody only after a hit, and reset removes it.
 */
using UnityEngine;

public class ItemControl : MonoBehaviour
{
    /// <summary>
    /// None serves as the no-result value of ItemManager.GenerateSpecialModelItems.
    /// </summary>
    public enum ItemType
    {
        Obstacle,
        Gold,
        BigGold,
        Magnet,
        Shield,
        Bomb,
        Time,
        Energy,
        Change,
        None,
    }

    public ItemType itemType;
    [HideInInspector]
    public bool isMagnet;
    [HideInInspector]
    public Transform moveTarget;
    /// <summary>
    /// 道具初始位置
    /// </summary>
    private Vector3 initPosition;
    /// <summary>
    /// 道具初始欧拉角
    /// </summary>
    private Vector3 initEulerAngles;
    /// <summary>
    /// 炸弹特效
    /// </summary>
    private Transform fxBomb;

    /// <summary>
    /// Makes the bomb visuals fire only once per reset.
    /// </summary>
    private bool isBomb = false;
    [HideInInspector]
    public float addReward = 0;
    [HideInInspector]
    public ItemManager.ChangeItem changeItem;
    void Awake()
    {
        // Obstacles reuse this initial height and every item reuses this rotation on reset.
        initPosition = transform.position;
        initEulerAngles = transform.eulerAngles;
    }

    void OnTriggerEnter(Collider col)
    {
        // Using the root lets any child collider of the bike count; colliders without a
        // MotoControl on their root do nothing.
        MotoControl moto = col.transform.root.GetComponent<MotoControl>();
        if (moto != null)
        {
            switch (itemType)
            {
                case ItemType.Obstacle:
                    // Obstacles stay active after contact; the bike's handler decides what happens
                    // to them.
                    moto.AfterColliderObstacle(transform.GetComponent<ItemControl>());
                    break;
                case ItemType.Gold:
                    moto.GetGold(addReward);
                    isMagnet = false;
                    moveTarget = null;
                    gameObject.SetActive(false);
                    break;
                case ItemType.BigGold:
                    moto.GetGold(addReward);
                    isMagnet = false;
                    moveTarget = null;
                    gameObject.SetActive(false);
                    break;
                case ItemType.Shield:
                    moto.GetShield();
                    gameObject.SetActive(false);
                    break;
                case ItemType.Magnet:
                    moto.GetMagnet();
                    gameObject.SetActive(false);
                    break;
                case ItemType.Bomb:
                    // A bomb is not hidden on contact.
                    moto.GetBomb();
                    break;
                case ItemType.Time:
                    Game.Instance.AddGoalTime(addReward);
                    gameObject.SetActive(false);
                    break;
                case ItemType.Energy:
                    moto.GetEnergy(addReward);
                    gameObject.SetActive(false);
                    break;
                case ItemType.Change:
                    // Hidden first; when no change option was drawn, changeItem is null and the
                    // pickup only disappears.
                    gameObject.SetActive(false);

                    if (changeItem != null)
                    {
                        Game.Instance.ChangeMyMoto(changeItem);
                    }

                    break;
            }
        }
    }

    void FixedUpdate()
    {
        if (itemType == ItemType.Gold || itemType == ItemType.BigGold)
        {
            // Spins at 100 degrees per second about the Y axis.
            transform.Rotate(new Vector3(0, Time.fixedDeltaTime * 100, 0));
        }
        if (isMagnet && moveTarget != null)
        {
            // Moves up to 100 units per second, about 2 units per step at a 0.02 fixed step,
            // toward a point one unit above the target, and stops being pulled once level with or
            // behind it.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(moveTarget.position.x, moveTarget.position.y + 1, moveTarget.position.z), Time.fixedDeltaTime * 100);
            if (transform.position.z <= moveTarget.position.z)
            {
                isMagnet = false;
            }
        }
        if (itemType == ItemType.Bomb)
        {
            // Fires when the bomb is within 15 units in front of the player's bike, or anywhere
            // behind it, and only once thanks to isBomb.
            if ((transform.position.z - Game.Instance.myMotoControl.transform.position.z) <= 15 && !isBomb)
            {
                isBomb = true;
                GetBomb();
            }
        }
    }
    /// <summary>
    /// 道具的复位
    /// </summary>
    /// <param name="startPos">复位位置</param>
    public void ItemReset(Vector3 startPos)
    {
        if (itemType == ItemType.Obstacle)
        {
            // Removing the Rigidbody added on a hit lets the obstacle stand still again; Destroy
            // takes effect at the end of the frame, so the velocity is zeroed first.
            if (transform.GetComponent<Rigidbody>() != null)
            {
                transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
                Destroy(transform.GetComponent<Rigidbody>());
            }
            transform.position = new Vector3(startPos.x, initPosition.y, startPos.z);
        }
        else
        {
            transform.position = new Vector3(startPos.x, startPos.y, startPos.z);
        }
        transform.eulerAngles = initEulerAngles;
        gameObject.SetActive(true);
        if (itemType == ItemType.Gold || itemType == ItemType.BigGold)
        {
            isMagnet = false;
            moveTarget = null;
        }
        if (itemType == ItemType.Bomb)
        {
            isBomb = false;
            // Every child except the effect is shown and the effect is hidden, undoing GetBomb.
            fxBomb = transform.Find("CFXM2_WWExplosion");
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) != fxBomb)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            fxBomb.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示炸弹激活状态
    /// </summary>
    private void GetBomb()
    {
        // Swaps the visuals: effect on, every other child off.
        fxBomb.gameObject.SetActive(true);
        if (itemType == ItemType.Bomb)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) != fxBomb)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 障碍物碰撞后物理效果
    /// </summary>
    public void ObstacleAfterCollision()
    {
        // Adds a Rigidbody only once, pushing the obstacle 10 units per second along z; later hits
        // do not relaunch it until ItemReset removes the body.
        if ((transform.GetComponent<Rigidbody>()) == null)
        {
            gameObject.AddComponent<Rigidbody>();
            transform.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        }
    }

    /// <summary>
    /// 障碍物冲刺模式下飞起
    /// </summary>
    public void ObstacleRushFly()
    {
        if ((transform.GetComponent<Rigidbody>()) == null)
        {
            gameObject.AddComponent<Rigidbody>();
            // Launches away from the road centre: x above 0 flies right, otherwise left, with 20
            // up and 100 forward.
            transform.GetComponent<Rigidbody>().velocity = new Vector3((transform.position.x > 0 ? 1 : -1) * 10, 20, 100);
        }
    }
}
