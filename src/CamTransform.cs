/*
 * Flies the camera through the testPos waypoints while it keeps facing lookPoint, then hands over
 * to the menu system. Each Update steps it toward waypoint i, and reaching a waypoint advances i.
 * After the last one it either loops to the first (isAlwaysMoving) or calls StartMenuSystem once
 * and stops animating.
 */
using UnityEngine;

public class CamTransform : MonoBehaviour
{
    [HideInInspector] public int i = 0;

    public bool isAlwaysMoving = false;
    bool isAnim = true;
    public float speed;

    public Transform lookPoint;
    public Transform[] testPos;

    [HideInInspector] public UIMenuManager UIMMScript;

    void Start()
    {
        if (isAlwaysMoving)
        {
            UIMMScript.StartMenuSystem();
        }
    }

    void Update()
    {
        transformCam(transform, lookPoint, testPos, speed);
    }

    void transformCam(Transform target, Transform lookAtTarget, Transform[] destinations, float moveSpeed)
    {
        if (isAnim)
        {
            if (i < destinations.Length)
            {
                float distFrom = Vector3.Distance(target.position, destinations[i].position);
                if (distFrom > 0.3f)
                {
                    // The step is not scaled by deltaTime, so it is per frame: a speed of 500
                    // moves the camera 0.01 units each frame.
                    transform.position = Vector3.MoveTowards(transform.position, destinations[i].position, moveSpeed / 50000);
                }
                else
                {
                    i++;
                }
            }
            else if (isAlwaysMoving)
            {
                i = 0;
            }
            else
            {
                UIMMScript.StartMenuSystem();
                isAnim = false;
            }

            transform.LookAt(lookAtTarget);
        }
    }
}
