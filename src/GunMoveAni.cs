/*
 * Bobs a gun model up and down. Start tilts it 90 degrees about x, enlarges it and records its
 * start point. Update then swaps the target every two seconds between that point and one 0.1
 * higher, and lerps toward it.
 */
using UnityEngine;
using System.Collections;

public class GunMoveAni : MonoBehaviour
{
    public Vector3 offsetVec;
    public Vector3 rotateVec;
    public float scaleMultiple;
    Vector3 targetScaleVec;
    Vector3 initialScaleVec;

    Vector3 targetPos;
    Vector3 initialPos;
    float moveTime = 2;
    float curTime;
    bool isChange;
    bool isRotate;

    float totalTime = 0.5f;
    float corotinueTime;

	// Use this for initialization
	void Start () {
        offsetVec = Vector3.up * 0.1f;
        rotateVec = Vector3.left * 90;
        scaleMultiple = 1.3f;
        initialPos = transform.position;
        targetPos = initialPos + offsetVec;

        // The base scale is twice the scale at Start, and the enlarged scale is 1.3 times that, so
        // a scale of 1 becomes 2 and then 2.6.
        initialScaleVec = transform.localScale * 2;
        targetScaleVec = initialScaleVec * scaleMultiple;

        transform.localEulerAngles += rotateVec;
        transform.localScale = targetScaleVec;
    }
	
	// Update is called once per frame
	void Update () {
        curTime += Time.deltaTime;
        if (curTime >= moveTime)
        {
            curTime = 0;
            if (!isChange)
            {
                targetPos = initialPos;
                targetScaleVec = initialScaleVec;
            }
            else
            {
                targetPos = initialPos + offsetVec;
                targetScaleVec = initialScaleVec * scaleMultiple;
            }
            isChange = !isChange;
        }
        // The lerp factor climbs from 0 to 1 across each two-second phase, so motion starts slow
        // and reaches the target as the phase ends.
        transform.position = Vector3.Lerp(transform.position, targetPos, curTime / moveTime);
    }
    public void ChoseRotateMode(bool _isRotate)
    {
        isRotate = _isRotate;
        // Turning rotation off resets the tilt and shrinks the model to the base scale. Turning it
        // on only restores the enlarged scale.
        if (!isRotate)
        {
            transform.localEulerAngles = Vector3.left * 90;
            transform.localScale = initialScaleVec;
        }
        else
        {
            transform.localScale = initialScaleVec * scaleMultiple;
        }

        
    }

    IEnumerator LocalScaleContinue()
    {
        while (transform.localScale.y < scaleMultiple * 0.95f)
        {
            corotinueTime += Time.deltaTime;
            transform.localScale = Vector3.Lerp(transform.localScale, initialScaleVec * scaleMultiple, corotinueTime / totalTime);
            yield return null;
        }
         
        transform.localScale = initialScaleVec * scaleMultiple; 
    }
}
