/*
 * Orbits this object around the target's current position every frame, about world up for LEFT and
 * world down for RIGHT, at speed degrees per second. Start first turns it to face the target's
 * starting position.
 */
using UnityEngine;

public class RotateCamAroundObject : MonoBehaviour
{
    //Rotation Directions
    public enum RotationDirection
    {
        LEFT,
        RIGHT
    }

    public GameObject target;
    public float speed;
    public RotationDirection direction;

    private Vector3 _pivot;
    private Vector3 _direction;

    private void Start()
    {
        _pivot = target.transform.position;
        _direction = direction == RotationDirection.LEFT ? Vector3.up : Vector3.down;
        transform.LookAt(_pivot);
    }

    private void Update()
    {
        transform.RotateAround(target.transform.position, _direction, speed * Time.deltaTime);
    }
}
