/*
 * Each frame, copies the device acceleration into two static properties: the raw reading, and a
 * corrected copy whose z is rounded to two decimals and then shifted by the zero offset from the
 * settings.
 */
using System;
using Static;
using UnityEngine;

namespace Helpers
{
    public class InputHelper : MonoBehaviour
    {
        public static Vector3 Accelerate { get; private set; }
        public static Vector3 AccelerateClear { get; private set; }

        private void Update()
        {
            AccelerateClear = Input.acceleration;
            // For example, a raw z of -0.987 rounds to -0.99, and with an AccZero of 0.1 it
            // becomes -0.89, while x and y pass through unchanged.
            Accelerate = new Vector3(AccelerateClear.x,
                AccelerateClear.y,
                (float) Math.Round(AccelerateClear.z, 2) + Data.Instance.Settings.AccZero);
        }
        
    }
}
