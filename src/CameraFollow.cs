/*
 * Lets the camera follow its target downward only: when target y plus offset drops below camera y,
 * the camera takes that height and keeps its x and z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float offset;
    private Vector3 tempPosition;

    void LateUpdate()
    {
        if (target.localPosition.y +offset < transform.localPosition.y)
        {
            tempPosition.x = transform.localPosition.x;
            tempPosition.y = (target.localPosition.y +offset);
            tempPosition.z = transform.localPosition.z;
            transform.localPosition = tempPosition;
        }
    }

    public void ResetPosition()
    {
    }
}
