/*
 * Spins the object about its local z axis at Speed degrees per second.
 */
using UnityEngine;

public class SelfRotation1 : MonoBehaviour
{
    public int Speed;


    void Update()
    {
        gameObject.transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
    }
}
