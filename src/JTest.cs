/*
 * Pressing R swings cube half a turn around the world origin about the Y axis, reversing direction
 * on each press, then snaps it to its start position with x negated and rotation cleared.
 */
using UnityEngine;

public class JTest: MonoBehaviour
{
    public Transform cube;
    float angle;     
    float rotateAngle;             
    Vector3 origin;
    Vector3 target;
    bool rotateFlag;

    void Start()
    {
        angle = 180;
        rotateAngle = 50;
        rotateFlag = false;
        origin = target = cube.position;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R)) 
        {
            angle = 0;
            rotateAngle *= -1;
            Debug.Log("rotateAngle : " + rotateAngle );
            origin = target = cube.position;
            target.x *= -1;        
            rotateFlag = true;
        }

        // The snap runs before the step, so the frame that passes 180 degrees is corrected on the
        // next frame.
        if (angle >= 180 && rotateFlag) 
        {
            cube.eulerAngles = Vector3.zero;
            cube.position = target;
            rotateFlag = false;
        }

        if (rotateFlag && angle < 180) 
        {        
            cube.RotateAround(Vector3.zero, Vector3.up, rotateAngle * Time.deltaTime);
            angle += Mathf.Abs(rotateAngle) * Time.deltaTime;
        }      
    }
}
