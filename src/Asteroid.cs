/*
 * Spins the object about its Y axis at speed degrees per second, optionally from a random starting
 * yaw.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public bool startWithRandomRotation = true;
    public float speed = 5f;

    void Start()
    {
        if (startWithRandomRotation) transform.Rotate(0f, Random.Range(0, 360), 0f);
    }

    void FixedUpdate()
    {
        transform.Rotate(0f, speed * Time.fixedDeltaTime, 0f);
    }
}
