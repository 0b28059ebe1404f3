/*
 * Scrolls an endless road of sceneryNumber prefab copies laid maxLength apart under one parent.
 * While scrolling is on, the parent moves backward, and after each segment length travelled the
 * rearmost copy jumps to the front. Building the copies also gathers their Scenery parts for bulk
 * mesh and material changes. A coroutine pair lowers the road and a bottom background, then raises
 * them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenerySys : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is in place before any Start runs.
    /// </summary>
    public static ScenerySys Instance;

    private bool isMove = false;

    public Transform parentTrans;

    public GameObject sceneryGo;

    private List<GameObject> sceneryList;

    private bool isChangeScenery = false;

    /// <summary>
    /// Distance the parent has moved since the last copy was recycled.
    /// </summary>
    private float curMoveLength = 0;

    /// <summary>
    /// Index of the copy to move to the front next; copies leave the rear in order 0, 1, 2, then
    /// wrap.
    /// </summary>
    private int moveId = 0;  

    public float maxLength = 1300;

    private float sceneryMoveSpeed=100;

    private float sceneryNumber = 3;

    public List<Scenery> listScenery;

    [Header("底部的背景")]
    public Transform scenery_d_trans;
    /// <summary>
    /// Rest position of the bottom background, captured in Start and restored by Step_2.
    /// </summary>
    private Vector3 scenery_d_pos1;
    private Vector3 scenery_d_pos2;
    

    //游戏结束抬起的高度
    private float curTime;
    /// <summary>
    /// curTime, relative_Y and totalTime are shared by both steps, so overlapping SceneryChangeAni
    /// calls reset each other's timing.
    /// </summary>
    private float relative_Y;
    private float totalTime;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        scenery_d_pos1 = scenery_d_trans.position;

        CreateScenery();
    }

    void Update()
    {
        if (isMove == true)
        {
            UpdateSceneryMove();
        }
        else
        {
            return;
        }       
    }

    #region 自定义方法
    /// <summary>
    /// Resets the layout before enabling scrolling, so every round starts from the same positions.
    /// </summary>
    public void StarMoveOnStartGameClick()
    {
        isMove = true;
        RevertScenery();
    }

    public void StopMoveOnResultContinueClick()
    {
        isMove = false;
    }

    public void RevertScenery()
    {
        //复原场景的高度
        parentTrans.localPosition = new Vector3(0, 0, 0);

        isChangeScenery = false;
        curMoveLength = 0;
        CreateScenery();
    }

    /// <summary>
    /// 创建
    /// </summary>
    private void CreateScenery()
    {
        //如果集合直接不为空，就 只用设置位置
        if (sceneryList != null)
        {
            for (int i = 0; i < sceneryList.Count; i++)
            {
                sceneryList[i].transform.localPosition = Vector3.forward * maxLength * i; 
            }
        }
        else
        {
            sceneryList = new List<GameObject>();
            for (int i = 0; i < sceneryNumber; i++)
            {
                //实例化 场景对象， 设置父对象
                var go = Instantiate(sceneryGo, parentTrans);

                //获取 路面挂载脚本
                var list = go.GetComponent<SceneryRoot>().listScenery;
                // Scenery parts are gathered only when the copies are first created, so later
                // resets do not add duplicates to listScenery.
                for (int j = 0; j < list.Count; j++)
                {
                    //把每个墙面的对象 传递
                    listScenery.Add(list[j]);
                }

                go.transform.localPosition = Vector3.forward * maxLength * i;
                go.SetActive(true);
                sceneryList.Add(go);
            }
        }

        moveId = 0;
        InitMeshRenderer();
    }

    /// <summary>
    /// 场景移动
    /// </summary>
    private void UpdateSceneryMove()
    {
        // With three copies at z 0, 1300 and 2600, once the parent has moved 1300 back, copy 0
        // jumps by 3900 to z 3900, right after copy 2; subtracting rather than zeroing keeps the
        // overshoot.
        if (curMoveLength >= maxLength)
        {
            curMoveLength -= maxLength;

            if (moveId >= sceneryNumber)
            {
                moveId = 0;
            }

            //每次移动 maxLength* sceneryNumber
            sceneryList[moveId].transform.localPosition += Vector3.forward * maxLength * sceneryNumber;
            moveId++;
          
        }
        curMoveLength += sceneryMoveSpeed * Time.deltaTime;
        parentTrans.Translate(Vector3.back * sceneryMoveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 循环模型
    /// </summary>
    public void InitMeshRenderer()
    {
        foreach (Scenery scenery in listScenery)
        {
            scenery.InitListMeshRenderer();
        }
    }

    public void ReplaceMaterial(Material _material_01,Material _material_02, Material _material_03)
    {
        foreach (Scenery scenery in listScenery)
        {
            scenery.ReplaceMaterial(_material_01,_material_02,_material_03);
        }
    }

    //路面抬起动画
    public void SceneryChangeAni(float roadPos_Y ,float _totalTime)
    {
        relative_Y = roadPos_Y;
        totalTime = _totalTime;

         // The background target is roadPos_Y below its rest position, matching the road's drop to
         // local y of -roadPos_Y.
         scenery_d_pos2 = scenery_d_pos1 + Vector3.down * roadPos_Y;
        StartCoroutine(SceneryCorotinue());
    }

    IEnumerator SceneryCorotinue()
    {
        yield return null;

        yield return StartCoroutine(Step_1());
        //两步动画的间隔
        yield return new WaitForSeconds(0.15f);

        // Step_2 is started without waiting, so this coroutine ends while the road is still
        // rising.
        StartCoroutine(Step_2());
    }

    IEnumerator Step_1()
    {
        yield return null;
        curTime = 0;
        // Lerping from the current position with a growing t eases in and reaches the target by
        // totalTime. The loop stops within 1 unit, then snaps. With relative_Y of 1 or less it is
        // skipped.
        while (parentTrans.localPosition.y > -(relative_Y-1))
        {
          curTime += Time.deltaTime;
          // With totalTime of zero the division gives an infinite t, which Lerp clamps to 1, so
          // the move completes in one frame.
          parentTrans.localPosition = Vector3.Lerp(parentTrans.localPosition, Vector3.down * relative_Y + Vector3.forward * parentTrans.localPosition.z, curTime/ totalTime);
            scenery_d_trans.position = Vector3.Lerp(scenery_d_trans.position, scenery_d_pos2, curTime / totalTime);
            yield return null;
        }
        parentTrans.localPosition = Vector3.down * relative_Y + Vector3.forward * parentTrans.localPosition.z;
    }

    IEnumerator Step_2()
    {
        yield return null;
        curTime = 0;
        // Raises the road until it is within 1 unit of y 0, keeping its current z so the lerp does
        // not disturb scrolling, then snaps both objects to rest.
        while (parentTrans.localPosition.y < -1)
        {
            curTime += Time.deltaTime;
            parentTrans.localPosition = Vector3.Lerp(parentTrans.localPosition, Vector3.forward * parentTrans.localPosition.z, curTime / totalTime);
            scenery_d_trans.position = Vector3.Lerp(scenery_d_trans.position, scenery_d_pos1, curTime / totalTime);
            yield return null;
        }
        parentTrans.localPosition = Vector3.forward * parentTrans.localPosition.z;
        scenery_d_trans.position = scenery_d_pos1;
    }

    #endregion
}
