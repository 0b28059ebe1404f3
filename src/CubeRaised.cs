/*
 * Raises an obstacle when the player gets close. Update latches a flag once the obstacle's z is no
 * more than DetectDistance ahead of the player, or already behind. From then on it pins the height
 * to 2 each frame, and the gizmo draws the trigger zone in the editor.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 障碍物升起
/// </summary>
public class CubeRaised : MonoBehaviour
{
    /// <summary>
    /// 障碍
    /// </summary>
    public GameObject Cube;

    private bool isMove = false;
    [Header("检测距离")]
    public float DetectDistance = 50;

    [Header("移动速度")]
    public float moveSpeed = 5;

    void Start()
    {
        
    }

    void Update()
    {
        // The flag never resets, so the obstacle stays raised after the player passes.
        if (isMove == true)
        {
            Vector3 v3 = transform.position;
            v3.y = 2;
            transform.position = v3;
        }
        else if (transform.position.z - PlayerController.Instance.mTrans.position.z <= DetectDistance)
        {
            isMove = true;
        }
    }

    //自定义场景中可视化辅助线框  
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        //确定旋转的立方体大小  
        Vector3 size = new Vector3(12, 20, 1);

        //确定要画立方体的中心位置  
        Vector3 center = transform.position + new Vector3(0, 1, -DetectDistance);

        //画出线框立方体  
        Gizmos.DrawWireCube(center, size);
    }
}
