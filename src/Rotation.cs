/*
 * Spins its object 10 degrees about its local x axis every frame, independent of frame time.
 */
using UnityEngine;

/// <summary>
/// 旋转
/// </summary>
public class Rotation : MonoBehaviour
{
    private float rotatingSpeed = 10;
    private float forwardSpeed = 1;

    void Start()
    {
        
    }
    void Update()
    {
        GetComponent<Transform>().Rotate(new Vector3(rotatingSpeed, 0, 0), Space.Self);
    }
}
