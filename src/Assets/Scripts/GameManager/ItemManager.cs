/*
 * Pools every item defined in the inspector and places rows of them ahead of the player's bike.
 * CreateItems instantiates createNum copies per entry in list order, so each type's copies form a
 * contiguous block of allItems; SetItem and SetGolds rely on that layout. GenerateItems, throttled
 * by distance, rolls per row slot and picks a type by cumulative probability; coins go out as a
 * run of rowGoldNum copies. activeItems holds placed items until UpdateActiveItems drops those
 * left behind, fallen or hidden, which frees their copies again; ClearActiveItems hides them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Spacing along z between the coins of one row.
    /// </summary>
    private float goldWithDis = 5;
    /// <summary>
    /// Coins per row; SetGolds takes them as that many consecutive pooled copies.
    /// </summary>
    public int rowGoldNum = 5;
    /// <summary>
    /// 道具生成距离
    /// </summary>
    public List<float> itemGeneratePosX;
    /// <summary>
    /// 道具生成概率（一排）
    /// </summary>
    public List<float> itemGenerateProbabilitys;
    /// <summary>
    /// 道具生成间隔距离
    /// </summary>
    public float itemGenerateIntervalDis;
    /// <summary>
    /// 道具生成位置相对于player
    /// </summary>
    public float itemWithPos;

    /// <summary>
    /// One option for what a Change pickup turns the bike into, drawn by GetChangeItemType.
    /// </summary>
    [System.Serializable]
    public class ChangeItem
    {
        public string name;
        public Global.MotoType changeType;
        [Tooltip("出现概率")]
        public float appearProbablity;
        public float changeTime;
    }



    public List<ChangeItem> changeItems;
    /// <summary>
    /// 道具类型
    /// </summary>
    [System.Serializable]
    public struct Item
    {
        public string name;
        public ItemControl.ItemType type;
        public GameObject itemPrefab;
        [Tooltip("在场景中生成数目")]
        public int createNum;
        [Tooltip("出现概率")]
        public float appearProbablity;
        [Tooltip("奖励:金币或时间或能量（0-1）")]
        public float addReward;
    }
    /// <summary>
    /// Order matters: pool blocks and cumulative probabilities both follow this list order.
    /// </summary>
    public List<Item> items;

    /// <summary>
    /// Chance from 0 to 1 that a coin row is placed over a newly placed obstacle.
    /// </summary>
    public float goldOverObstacleProbability;
    [Tooltip("特殊模式道具")]
    public List<Item> specialModelItems;
    [HideInInspector]
    public List<ItemControl> activeItems;
    /// <summary>
    /// Pooled copies in items order, one contiguous block per entry.
    /// </summary>
    private List<ItemControl> allItems;
    private List<ItemControl> allSpecialModelItems;
    private List<ItemControl> activeSpecialModelItems;
    //所有道具种类数
    private int itemTypeNum;
    //金币初始位置
    private Vector3 goldInitPos;
    /// <summary>
    /// Lane x positions still free in the current row; each non-coin item or coin row takes one.
    /// </summary>
    private List<float> activeGeneratePosX;
    [HideInInspector]
    public List<Transform> activeObstacles;
    private Global global;
    private static ItemManager _instance;
    /// <summary>
    /// Bike z at the last generation pass; ResetItem sets it to 0.
    /// </summary>
    private float lastPos;
    public static ItemManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ItemManager)) as ItemManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        global = Global.Instance;
    }
    /// <summary>
    /// 初始化道具
    /// </summary>
    public void CreateItems()
    {
        activeItems = new List<ItemControl>();
        allItems = new List<ItemControl>();
        allSpecialModelItems = new List<ItemControl>();
        activeSpecialModelItems = new List<ItemControl>();
        activeGeneratePosX = new List<float>(itemGeneratePosX);
        activeObstacles = new List<Transform>();
        itemTypeNum = items.Count;
        for (int i = 0; i < itemTypeNum; i++)
        {
            for (int j = 0; j < items[i].createNum; j++)
            {
                GameObject itemPrefab = Instantiate(items[i].itemPrefab);
                itemPrefab.transform.parent = transform;
                itemPrefab.name = items[i].itemPrefab.name + j;
                itemPrefab.SetActive(false);
                allItems.Add(itemPrefab.GetComponent<ItemControl>());
                // Each coin copy is instantiated from the same prefab, so goldInitPos takes that
                // prefab position; its y is the base coin height.
                if (items[i].type == ItemControl.ItemType.Gold)
                {
                    goldInitPos = itemPrefab.transform.position;
                }
            }
        }

        //初始化特殊模式道具
        for (int i = 0; i < specialModelItems.Count; i++)
        {
            for (int j = 0; j < specialModelItems[i].createNum; j++)
            {
                GameObject itemPrefab = Instantiate(specialModelItems[i].itemPrefab);
                itemPrefab.transform.parent = transform;
                itemPrefab.name = specialModelItems[i].itemPrefab.name + j;
                itemPrefab.SetActive(false);
                allSpecialModelItems.Add(itemPrefab.GetComponent<ItemControl>());
            }
        }

    }

    public void ResetItem()
    {
        // Only the distance throttle is reset; the first pass after this waits until the bike is
        // itemGenerateIntervalDis past z 0. Active lists are left as they are.
        lastPos = 0;

    }
    /// <summary>
    /// 生成道具
    /// </summary>
    /// <param name="isAllGold"></param>
    public void GenerateItems(bool isAllGold = false)
    {
        // Example: interval 30 and lastPos 100 means no row until the bike reaches z 130. The pass
        // is also skipped while every pooled copy is active.
        if (Game.Instance.myMotoControl.transform.position.z - lastPos < itemGenerateIntervalDis ||
            activeItems.Count >= allItems.Count)
        {
            return;
        }
        // Every row starts with all lanes free again.
        activeGeneratePosX = new List<float>(itemGeneratePosX);
        //一排的生成判断
        for (int i = 0; i < itemGenerateProbabilitys.Count; i++)
        {
            //是否达到生成概率
            if (UnityEngine.Random.Range(0f, 1f) > itemGenerateProbabilitys[i])
            {
                break;
            }
            int itemsIndex = -1;
            //概率
            float tmpProbablity = 0f;
            //判断生成道具种类
            float appearProbablity = UnityEngine.Random.Range(0f, 1f);
            //是否是全部生成金币
            if (!isAllGold)
            {
                //普通状态
                for (int j = 0; j < itemTypeNum; j++)
                {
                    // Cumulative pick: probabilities 0.6 and 0.3 with roll 0.75 pass 0.6, then
                    // fall under 0.9, choosing index 1. A roll above the total leaves -1 and ends
                    // the row.
                    tmpProbablity += items[j].appearProbablity;
                    if (appearProbablity < tmpProbablity)
                    {
                        itemsIndex = j;
                        break;
                    }
                }
            }
            else
            {
                //奖励状态
                for (int j = 0; j < items.Count; j++)
                {
                    // The first Gold entry is used.
                    if (items[j].type == ItemControl.ItemType.Gold)
                    {
                        itemsIndex = j;
                        break;
                    }
                }
            }
            if (itemsIndex == -1)
            {
                break;
            }
            //设置道具
            if (!SetItem(itemsIndex))
            {
                // SetItem fails when the chosen type has no free copy, and the rest of the row is
                // dropped.
                break;
            }
        }
        // Updated even when the row placed nothing.
        lastPos = Game.Instance.myMotoControl.transform.position.z;
    }

    private bool SetItem(int itemsIndex, bool isGoldOverObstacle = false)
    {
        //在该种类道具中的起始序号
        int itemPrefabNum = 0;
        // Block start is the sum of earlier createNum values: counts [4, 10, 2] and index 2 start
        // at 14.
        for (int i = 0; i < itemsIndex; i++)
        {
            itemPrefabNum += items[i].createNum;

        }

        ItemControl activeItem = null;
        int gettedItemPrefabNum = 0;
        for (int i = 0; i < items[itemsIndex].createNum; i++)
        {
            // A copy counts as free only when absent from activeItems, so a picked-up but hidden
            // item stays taken until UpdateActiveItems removes it.
            if (!activeItems.Contains(allItems[itemPrefabNum + i]))
            {
                activeItem = allItems[itemPrefabNum + i];
                gettedItemPrefabNum = itemPrefabNum + i;
                break;
            }
        }
        if (activeItem == null)
        {
            return false;
        }
        //设置道具属性
        Vector3 newItemPos;
        if (items[itemsIndex].type != ItemControl.ItemType.Gold)
        {
            //该种类不为金币时，其他类型只生成一个
            newItemPos.x = activeGeneratePosX[UnityEngine.Random.Range(0, activeGeneratePosX.Count)];
            activeGeneratePosX.Remove(newItemPos.x);
            newItemPos.y = activeItem.transform.position.y;
            // Every item in a row shares this z, a fixed offset ahead of the bike.
            newItemPos.z = Game.Instance.myMotoControl.transform.position.z + itemWithPos;
            // An obstacle is added here before SetGoldOverObstacle runs, because SetGolds reads
            // the last active item as the obstacle.
            activeItems.Add(activeItem);
            activeItem.ItemReset(newItemPos);
            activeItem.addReward = items[itemsIndex].addReward;
            //设置切换道具的类型
            if (items[itemsIndex].type == ItemControl.ItemType.Change)
            {
                // May be null when the change roll exceeds the summed probabilities.
                activeItem.changeItem = GetChangeItemType();
            }
            //记录所有的障碍物
            if (items[itemsIndex].type == ItemControl.ItemType.Obstacle)
            {
                activeObstacles.Add(activeItem.transform);
            }
        }
        else
        {
            //若是金币
            SetGolds(gettedItemPrefabNum, isGoldOverObstacle);
        }
        //障碍物上方生成一排金币
        if (items[itemsIndex].type == ItemControl.ItemType.Obstacle)
        {

            if (goldOverObstacleProbability > UnityEngine.Random.Range(0f, 1f))
            {
                SetGoldOverObstacle();
            }
        }
        // Returns true even if SetGolds placed no coins.
        return true;
    }
    /// <summary>
    /// 设置金币
    /// </summary>
    /// <param name="activeItemsindex">金币在所有道具中的起始位置</param>
    private void SetGolds(int activeItemsindex, bool isGoldOverObstacle)
    {
        //障碍物上方金币
        Transform obstacle = null;
        if (isGoldOverObstacle)
        {
            // The last active item is the obstacle SetItem has just added.
            obstacle = activeItems[activeItems.Count - 1].transform;
        }
        //金币存储上限位置
        if (activeItemsindex + rowGoldNum > allItems.Count)
        {
            // Skips the row when the run would pass the end of the pool.
            return;
        }
        //该排金币是否全部生成
        for (int i = 0; i < rowGoldNum; i++)
        {
            // The whole run must be hidden Gold copies, otherwise the row is silently skipped.
            if (allItems[activeItemsindex + i].gameObject.activeSelf || allItems[activeItemsindex + i].itemType != ItemControl.ItemType.Gold)
            {
                return;
            }
        }
        Vector3 newItemPos;
        if (isGoldOverObstacle)
        {
            //x坐标
            newItemPos.x = obstacle.position.x;
        }
        else
        {
            //x坐标
            newItemPos.x = activeGeneratePosX[UnityEngine.Random.Range(0, activeGeneratePosX.Count)];
            activeGeneratePosX.Remove(newItemPos.x);
        }
        List<float> coordinatesY = new List<float>(rowGoldNum);
        //障碍物上方的金币的y坐标
        if (isGoldOverObstacle)
        {
            // Heights form an arch up to the obstacle's renderer height h: rowGoldNum 5 gives [0,
            // h/2, h, h/2, 0]; 6 gives the same plus a trailing 0. With 1 or 2 the loop never
            // runs, giving [h] or [h, 0].
            for (int i = 0; i < (rowGoldNum - 1) / 2; i++)
            {

                coordinatesY.Add((i) * obstacle.GetComponent<Renderer>().bounds.size.y / ((rowGoldNum - 1) / 2));
            }
            List<float> coordinatesY2 = new List<float>(coordinatesY);
            coordinatesY.Add(obstacle.GetComponent<Renderer>().bounds.size.y);
            coordinatesY2.Reverse();
            coordinatesY.AddRange(coordinatesY2);
            if (rowGoldNum % 2 == 0) coordinatesY.Add(0);
        }
        // Coin z offsets centre on the row using integer division: for 5 coins at spacing 5,
        // offsets are -10, -5, 0, 5, 10; for 6 they run from -10 to 15.
        for (int i = 0; i < rowGoldNum; i++)
        {
            ItemControl item = allItems[activeItemsindex + i];
            if (isGoldOverObstacle)
            {
                //y坐标
                newItemPos.y = coordinatesY[i] + goldInitPos.y;
            }
            else
            {
                //y坐标
                newItemPos.y = goldInitPos.y;
            }
            //z坐标
            newItemPos.z = Game.Instance.myMotoControl.transform.position.z + itemWithPos + (i - (rowGoldNum - 1) / 2) * goldWithDis;

            activeItems.Add(item);
            item.ItemReset(newItemPos);
            // Every coin takes the reward of the first Gold entry in items.
            item.addReward = items[GetItemIndex(ItemControl.ItemType.Gold, items)].addReward;
        }
    }
    /// <summary>
    /// 生成障碍物上方的一排金币
    /// </summary>
    private void SetGoldOverObstacle()
    {
        // Uses the first Gold entry, with the over-obstacle flag set.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].type == ItemControl.ItemType.Gold)
            {
                SetItem(i, true);
                break;
            }
        }
    }
    /// <summary>
    /// 获取要切换的道具
    /// </summary>
    /// <returns></returns>
    ChangeItem GetChangeItemType()
    {
        // Same cumulative roll as item selection; returns null when the roll reaches the total.
        float probabilitys = 0.0f;
        float appearProbablity = UnityEngine.Random.Range(0f, 1f);
        for (int i = 0; i < changeItems.Count; i++)
        {
            probabilitys += changeItems[i].appearProbablity;
            if (appearProbablity < probabilitys)
            {
                return changeItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 金币聚拢
    /// </summary>
    /// <param name="isMove"></param>
    /// <param name="moveTarget"></param>
    /// <param name="moveDis"></param>
    public void SetGoldsMove(bool isMove, Transform moveTarget, float moveDis)
    {
        // Only Gold copies are pulled, not BigGold.
        List<ItemControl> activeGolds = GetItems(ItemControl.ItemType.Gold);
        for (int i = 0; i < activeGolds.Count; i++)
        {
            // Items behind the target also pass this test. Example: moveDis 30 and target z 100
            // pull a coin at 125 but not one at 140.
            if (activeGolds[i].transform.position.z - moveTarget.position.z < moveDis)
            {
                activeGolds[i].isMagnet = true;
                activeGolds[i].moveTarget = moveTarget;
            }
        }
    }
    /// <summary>
    /// 返回正在场景上的所有道具
    /// </summary>
    /// <returns></returns>
    List<ItemControl> GetItems(ItemControl.ItemType type)
    {
        // Builds a new list of active items matching the type.
        List<ItemControl> activeGolds = new List<ItemControl>();
        for (int i = 0; i < activeItems.Count; i++)
        {
            if (activeItems[i].itemType == type)
            {
                activeGolds.Add(activeItems[i]);
            }
        }
        return activeGolds;
    }
    /// <summary>
    /// 生成特殊模式奖励
    /// </summary>
    public ItemControl.ItemType GenerateSpecialModelItems()
    {
        //概率
        float tmpProbablity = 0f;
        //判断生成道具种类
        float appearProbablity = UnityEngine.Random.Range(0f, 1f);
        // Stays None when the roll reaches the summed probabilities.
        ItemControl.ItemType itemType = ItemControl.ItemType.None;
        for (int j = 0; j < specialModelItems.Count; j++)
        {
            tmpProbablity += specialModelItems[j].appearProbablity;
            if (appearProbablity < tmpProbablity)
            {
                itemType = specialModelItems[j].type;
                break;
            }
        }
        return itemType;
    }
    /// <summary>
    /// 设置特殊模式道具
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="pos"></param>
    public void SetSpecialModelItems(ItemControl.ItemType itemType, Vector3 pos)
    {
        ItemControl activeSpecialModelItem = null;
        // Uses the same contiguous block layout as SetItem, over allSpecialModelItems.
        int itemIndex = GetItemIndex(itemType, specialModelItems);
        //在该种类道具中的起始序号
        int itemPrefabNum = 0;
        for (int i = 0; i < itemIndex; i++)
        {
            itemPrefabNum += specialModelItems[i].createNum;

        }
        for (int i = 0; i < specialModelItems[itemIndex].createNum; i++)
        {
            if (!activeSpecialModelItems.Contains(allSpecialModelItems[itemPrefabNum + i]))
            {
                activeSpecialModelItem = allSpecialModelItems[itemPrefabNum + i];
                break;
            }
        }
        if (activeSpecialModelItem == null)
        {
            // Nothing is placed when every copy of this type is already active.
            Debug.LogError("not have rewardgold");
            return;
        }
        //设置道具属性
        pos.y = activeSpecialModelItem.transform.position.y;
        // The caller's x and z are kept; the height is the copy's current y.
        activeSpecialModelItems.Add(activeSpecialModelItem);
        activeSpecialModelItem.ItemReset(pos);
        activeSpecialModelItem.addReward = specialModelItems[itemIndex].addReward;
    }

    //根据枚举类型得到序号
    public int GetItemIndex(ItemControl.ItemType itemTypeTmp, List<Item> itemsTmp)
    {
        // Returns the first matching entry, or -1 when none matches.
        for (int i = 0; i < itemsTmp.Count; i++)
        {
            if (itemsTmp[i].type == itemTypeTmp)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 更新场景上的道具
    /// </summary>
    public void UpdateActiveItems(float outSign)
    {
        // Walks backwards so RemoveAt does not skip entries. An item goes when it is more than 10
        // units behind outSign (outSign 200 drops z 190 but keeps 191), below y -10, or already
        // hidden, which frees its copy for reuse.
        for (int i = activeItems.Count - 1; i >= 0; i--)
        {
            ItemControl item = activeItems[i];
            if ((item.transform.position.z <= outSign - 10) || (item.transform.position.y < -10) || !item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
                activeItems.RemoveAt(i);
                if(item.itemType == ItemControl.ItemType.Obstacle)
                {
                    activeObstacles.Remove(item.transform);
                }
            }
        }
    }
    /// <summary>
    /// 更新特殊模式道具
    /// </summary>
    public void UpdateActiveSpecialModelItems(float outSign)
    {
        // Same rules as UpdateActiveItems, for special-mode items.
        for (int i = activeSpecialModelItems.Count - 1; i >= 0; i--)
        {
            if ((activeSpecialModelItems[i].transform.position.z <= outSign - 10) || (activeSpecialModelItems[i].transform.position.y < -10) || !activeSpecialModelItems[i].gameObject.activeSelf)
            {
                activeSpecialModelItems[i].gameObject.SetActive(false);
                activeSpecialModelItems.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// 清理场景上的道具
    /// </summary>
    public void ClearActiveItems()
    {
        // Hides and clears every active list while the pools themselves stay for reuse.
        for (int i = activeItems.Count - 1; i >= 0; i--)
        {

            ItemControl item = activeItems[i];
            item.gameObject.SetActive(false);
        }
        activeItems.Clear();
        for (int i = 0; i < activeSpecialModelItems.Count; i++)
        {
            activeSpecialModelItems[i].gameObject.SetActive(false);
            
        }
        activeSpecialModelItems.Clear();
        activeObstacles.Clear();
    }
}
