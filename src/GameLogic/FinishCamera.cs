/*
 * Overrides Movement to only aim at PlayerTransform, never moving the camera.
 */
using Boats;
using UnityEngine;

namespace GameLogic
{
    public class FinishCamera : PlayerCamera
    {
        protected override void Movement()
        {
            base.transform.LookAt(PlayerTransform);
        }
    }
}
