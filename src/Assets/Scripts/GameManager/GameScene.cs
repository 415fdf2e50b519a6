/*
 * Streams a road of pooled scene segments ahead of the main camera and manages a fixed set of
 * checkpoint markers. InitScene builds NPC cars, items and checkpoints only on its first call,
 * then on every call resets them and places two segments end to end. UpdateGround, called
 * repeatedly, fetches a new segment once the camera has passed the older one and hides checkpoints
 * left behind. GetScene keeps two segments alive, activeScene and lastScene, and disposes the
 * older one each time. DestroyGameScene disposes the active segments under this object and hides
 * every checkpoint.
 */
using NorvaDex.Utils;
using System.Collections.Generic;
using UnityEngine;

public class GameScene : MonoBehaviour
{
    /// <summary>
    /// Base pool key; the chosen segment index is added to it, so index 3 asks the pool for key
    /// 403.
    /// </summary>
    public const int P_SCENE = 400;
    public float roadHalfSize;
    /// <summary>
    /// 警戒线距离
    /// </summary>
    public float warnningLine;
    /// <summary>
    /// Range for Random.Range(int, int), upper bound exclusive, giving how many extra consecutive
    /// segments reuse the same index.
    /// </summary>
    public int minSceneLoop;
    public int maxSceneLoop;
    /// <summary>
    /// Segment indices are drawn from 0 to maxSceneNum - 1.
    /// </summary>
    public int maxSceneNum;
    /// <summary>
    /// 场景生成与摄像机的距离
    /// </summary>
    public float cameraWithSceneDis;
    public List<GameObject> checkPointPrefabs;
    public SceneObject[] scenes;

    private int sceneIdx = 0;
    private int sceneLoop = 0;
    /// <summary>
    /// activeScene is the newest segment; lastScene is the one before it and is disposed when the
    /// next segment arrives.
    /// </summary>
    private SceneObject activeScene;
    private SceneObject lastScene;
    private List<Transform> allCheckTransforms;
    private Transform mainCameraTrans;
    /// <summary>
    /// Guards the one-time creation of NPC cars, items and checkpoints.
    /// </summary>
    private bool isFirstLoad = true;
    private static GameScene _instance;
    public static GameScene Instance
    {
        get
        {
            // Awake normally sets the instance; this lookup covers access before Awake or after
            // OnDestroy cleared it.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameScene)) as GameScene;
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void InitScene()
    {
        if (isFirstLoad)
        {
            isFirstLoad = false;
            foreach (SceneObject sceneObj in scenes)
            {
                if (sceneObj == null)
                {
                    Debug.LogError("secens away hadn't intialized");
                    continue;
                }
                else
                {
                    sceneObj.Init();
                }
            }
            NpcCarManager.Instance.CreateNpcCar();
            ItemManager.Instance.CreateItems();
            InitCheckPoint();
        }
        NpcCarManager.Instance.ResetNpcCar();
        ItemManager.Instance.ResetItem();
        foreach (SceneObject sceneObj in scenes)
        {
            sceneObj.Reset();
        }
        mainCameraTrans = Camera.main.transform;
        // The first call keeps the pooled segment's own position when activeScene is null; the
        // second places the next segment after it. Afterwards lastScene is non-null, which
        // UpdateGround dereferences.
        GetScene();
        GetScene();
    }

    public static GameObject LoadGameObject(string name)
    {
        Object asset = Resources.Load(name);
        // Returns null and logs when the asset is missing or is not a GameObject.
        GameObject gameObj = asset == null ? null : Instantiate(asset) as GameObject;
        if (gameObj == null)
        {
            Debug.LogError("The gameObject " + name + " doesn't exist in the Resource fold, please check the resource.");
        }
        return gameObj;
    }

    void GetScene()
    {
        // A drawn index is reused while sceneLoop counts down. With sceneLoop drawn as 2, the next
        // two calls decrement it to 1 and then 0 with the same index, so three segments in a row
        // share it before a new draw.
        if (sceneLoop > 0 && sceneIdx >= 0 && sceneIdx < maxSceneNum)
        {
            sceneLoop--;
        }
        else
        {
            sceneLoop = UnityEngine.Random.Range(minSceneLoop, maxSceneLoop);
            sceneIdx = UnityEngine.Random.Range(0, maxSceneNum);
        }
        // Disposing before fetching keeps at most two segments held: the one becoming lastScene
        // and the new one.
        if (lastScene != null) { lastScene.Dispose(); }
        SceneObject sceneObj = SafeObjPool<SceneObject>.Get(P_SCENE + sceneIdx);
        GameObject obj = sceneObj.gameObject;
        Transform trans = obj.transform;
        Vector3 pos = trans.position;
        if (activeScene != null)
        {
            // Butts the new segment one unit inside the end of the active one: active at z 0 with
            // length 100 puts the new one at z 99, keeping the pooled x and y.
            trans.position = new Vector3(pos.x, pos.y, activeScene.transform.position.z + activeScene.sceneLength - 1);
        }
        obj.SetActive(true);
        lastScene = activeScene;
        activeScene = sceneObj;
    }



    void InitCheckPoint()
    {
        // One instance per prefab entry, named with its index and hidden; a hidden checkpoint
        // counts as a free slot for GetCheckPoint.
        allCheckTransforms = new List<Transform>();
        for (int i = 0; i < checkPointPrefabs.Count; i++)
        {
            GameObject checkPointPrefab = Instantiate(checkPointPrefabs[i]);
            checkPointPrefab.transform.parent = transform;
            checkPointPrefab.name = checkPointPrefabs[i].name + i;
            checkPointPrefab.SetActive(false);
            allCheckTransforms.Add(checkPointPrefab.transform);
        }
    }
    /// <summary>
    /// 获取坐标
    /// </summary>
    /// <param name="pos"></param>
    public void GetCheckPoint(Vector3 pos)
    {
        // Shows the first hidden checkpoint at pos; when all are visible it logs and places
        // nothing, and an empty list does nothing.
        if (allCheckTransforms.Count > 0)
        {
            for (int i = 0; i < allCheckTransforms.Count; i++)
            {
                if (!allCheckTransforms[i].gameObject.activeSelf)
                {
                    allCheckTransforms[i].gameObject.SetActive(true);
                    allCheckTransforms[i].position = pos;
                    return;
                }
            }
            Debug.LogError("check point not enough");
        }
    }

    /// <summary>
    /// 更新场景与检查点
    /// </summary>
    public void UpdateGround()
    {

        // Example: lastScene at z 0 with length 100 and cameraWithSceneDis 20 triggers at camera z
        // 120; GetScene then disposes that passed segment.
        if (mainCameraTrans.position.z >= lastScene.transform.position.z + lastScene.sceneLength + cameraWithSceneDis)
        {
            GetScene();
        }
        for (int i = 0; i < allCheckTransforms.Count; i++)
        {
            if (allCheckTransforms[i].gameObject.activeSelf)
            {
                // Hiding a passed checkpoint returns it to the free slots used by GetCheckPoint.
                if (mainCameraTrans.position.z >= allCheckTransforms[i].position.z + cameraWithSceneDis)
                {
                    allCheckTransforms[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void ClearGround()
    {
        // Without includeInactive, only active SceneObject children are returned and disposed.
        SceneObject[] showingScene = this.GetComponentsInChildren<SceneObject>();
        foreach (SceneObject sceneObj in showingScene)
        {
            sceneObj.Dispose();
        }
        // With activeScene null, the next GetScene leaves its segment at the pooled position
        // instead of chaining it.
        activeScene = null;
        for (int i = 0; i < allCheckTransforms.Count; i++)
        {
            allCheckTransforms[i].gameObject.SetActive(false);
        }
    }

    public void DestroyGameScene()
    {
        ClearGround();
    }
}
