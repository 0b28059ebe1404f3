/*
 * Moves the level-map camera along a route of points from MapBehaviour. Vertical mouse drags step
 * an index along the route, releasing pulls the index out of the end margins, and Update
 * smooth-damps the camera to the chosen point plus a fixed offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapCameraFollow : MonoBehaviour {

    public static MapCameraFollow Instance;

    public float distance;
    public float height;
    public float smoothness;

    public float rotateX;

    public float speed;

    public Vector3 camTarget;
    Vector3 velocity;
    /// <summary>
    /// Makes camTarget equal the camera's starting position when the index sits at the margin
    /// length.
    /// </summary>
    private Vector3 offsetVec;

    private List<Vector3> routeList;

    private bool isFollow;
    private float mouseBegin_Y;

    private Vector3 cameraStartPos;
    private int curPositionId;

    void Awake()
    {
        Instance = this;
        cameraStartPos = transform.position;
    }
    void OnEnable()
    {
        // Following stays off after this until SetCameraFollowStatue(true) is called. The action
        // call passes false, which for level markers clears their click lock.
        InitCameraStatue();
        if (ActionMgr.Instance.OnSelectLevelAction != null)
        {
            ActionMgr.Instance.OnSelectLevelAction(false);
        }
    }
    void Update()
    {
        if (!isFollow) return;

        if (Input.GetMouseButtonDown(0))
        {
            mouseBegin_Y = Input.mousePosition.y;
        }
        if (Input.GetMouseButton(0))
        {
            float mouseEnd_Y = Input.mousePosition.y;
            float subtractRoute_y = mouseEnd_Y - mouseBegin_Y;
            // Dragging up moves backward along the route: speed 0.1 and 30 px gives -3 points. The
            // start point moves on only by the whole points taken, so a slow drag adds up.
            int addId = (int)(-subtractRoute_y * speed);
            mouseBegin_Y -= addId / speed;


            SetCameraTargetVec(addId);
        }
        if (Input.GetMouseButtonUp(0))
        {
            //如果进入倒导区、重置位置
            int subLength = MapBehaviour.Instance.GetIntervalLength();
            // Releasing pushes the index by the margin rather than to it. With a margin of 3 and
            // 20 points, index 1 becomes 4 and index 18 becomes 15.
            if (curPositionId < subLength)
            {
                SetCameraTargetVec(subLength);
            }
            if (curPositionId > routeList.Count - 1 - subLength)
            {
                SetCameraTargetVec(-subLength);
            }
        }

        Vector3 targetPos = Vector3.zero;
        targetPos.x = camTarget.x;
        targetPos.y = camTarget.y + height;
        targetPos.z = camTarget.z - distance;

        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothness);
    }

    public void InitCameraStatue()
    {
        int subLength = MapBehaviour.Instance.GetIntervalLength();

        isFollow = false;
        routeList = MapBehaviour.Instance.GetRoutePosition();
        offsetVec = cameraStartPos - routeList[subLength];
        curPositionId = MapBehaviour.Instance.GetCurRouteId(GameMgr.Instance.CurLevel);
        // The start index is kept inside the margins, while drags may reach the whole route from 0
        // to Count - 1.
        curPositionId = Mathf.Clamp(curPositionId, subLength, routeList.Count - subLength - 1);
        camTarget = offsetVec + routeList[curPositionId];
    }
    public void SetCameraFollowStatue(bool _isFollow)
    {
        isFollow = _isFollow;
    }
    public void SetCameraTargetVec(int addId)
    {
        curPositionId += addId;
        curPositionId = Mathf.Clamp(curPositionId, 0, routeList.Count - 1);
        camTarget = routeList[curPositionId] + offsetVec;
    }
    private void OnDrawGizmos()
    {
        if (isFollow)
        {
            Gizmos.color = Color.red;

            // Draws the offset route, so the red lines show where camTarget can go.
            for (int i = 0; i < routeList.Count - 1; i++)
            {
                Debug.DrawLine(routeList[i] + offsetVec, routeList[i + 1] + offsetVec, Color.red);
            }
        }
    }
}
