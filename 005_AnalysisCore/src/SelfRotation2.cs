/*
 * Turns the object by angle degrees about its local z axis once every Interval seconds, so the
 * rotation moves in steps.
 */
using UnityEngine;

public class SelfRotation2 : MonoBehaviour
{
    private float mTime = 0;
    public float angle;
    public float Interval;

    void Update()
    {
        // 每间隔Interval秒触发一次
        if (Time.time - mTime > Interval)
        {
            mTime = Time.time;
            gameObject.transform.Rotate(Vector3.forward, angle);
        }
    }
}
