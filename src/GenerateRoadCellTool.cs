/*
 * Builds a row-by-column grid of cell prefab clones under this object, spaced 3 units apart in x
 * and z.
 */
using UnityEngine;

public class GenerateRoadCellTool : MonoBehaviour
{
    [Header("基本单位预设")]
    public GameObject cellPrefab;

    [Header("横向数量")]
    public int row;
    [Header("纵向数量")]
    public int column;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SyncGenerateRoad()
    {
        float spacingVal_z = 3;
        float spacingVal_x = 3;
        Vector3 offsetVec = Vector3.zero;
        for (int i = 0; i < row; i++)
        {
            offsetVec.x = spacingVal_x * i;
            for (int j = 0; j < column; j++)
            {
                offsetVec.z = spacingVal_z * j;
                GameObject go = Instantiate(cellPrefab);
                go.SetActive(true);
                go.transform.SetParent(transform);
                // Set after parenting, so this is a world position measured from the origin. Two
                // rows and three columns give cells at x 0 or 3 and z 0, 3 or 6.
                go.transform.position = offsetVec;

            }
        }
    }
}
