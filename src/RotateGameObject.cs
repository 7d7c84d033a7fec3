/*
 * Spins the object each physics step. In local mode only rot_speed_x is used, turning it about its
 * local up axis. Otherwise all three speeds rotate it about the world axes.
 */
using UnityEngine;

public class RotateGameObject : MonoBehaviour
{
    public float rot_speed_x;
    public float rot_speed_y;
    public float rot_speed_z;
    public bool local;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (local)
        {
            transform.RotateAroundLocal(Vector3.up, Time.fixedDeltaTime * rot_speed_x);
        }
        else
        {
            transform.Rotate(Time.fixedDeltaTime * new Vector3(rot_speed_x, rot_speed_y, rot_speed_z), Space.World);
        }
    }
}
