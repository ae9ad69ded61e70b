/*
 * Spins its transform about local z at rotateSpeed degrees per second while bobbing it along local
 * z.
 */
using UnityEngine;

public class RotateTarnsform : MonoBehaviour
{
    public float rotateSpeed = 100f;
    public float upAndDownSpeed = 1f;
    public float upAndDownAmplitude = 0.1f;

    void Update ()
    {
        transform.Rotate(0f, 0f, Time.deltaTime * rotateSpeed);
        // Overwrites the whole local position, pinning x and y to 0; with the default amplitude z
        // swings between -0.1 and 0.1.
        transform.localPosition = new Vector3(0f, 0f, Mathf.Sin(Time.time * upAndDownSpeed) * upAndDownAmplitude);
    }
}
