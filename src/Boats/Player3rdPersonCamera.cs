/*
 * Camera that follows the player's position and yaw while keeping its own pitch and roll.
 */
using UnityEngine;

namespace Boats
{
    public class Player3rdPersonCamera : PlayerCamera
    {
        protected override void Movement()
        {
            transform.position = PlayerTransform.position;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, PlayerTransform.eulerAngles.y, transform.eulerAngles.z);
        }
    }
}
