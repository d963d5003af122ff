/*
 * Camera that copies the player's full position and rotation each movement step. While enabled it
 * listens to PlayerEventManager.ChangeWaterFog to switch between the underwater look and normal
 * rendering. It applies the current state at once in OnEnable.
 */
using UnityEngine;
using EventOwn;
using TestScene;

namespace Boats
{
    public class Player1stPersonCamera : PlayerCamera
    {
        protected override void Start()
        {
            base.Start();
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            PlayerEventManager.Instance.ChangeWaterFog += ChangeWaterFog;
            // Only an object tagged "1stPersonCamera" that is currently under water starts in
            // underwater mode; any other case applies the above-water setup.
            ChangeWaterFog(gameObject.CompareTag("1stPersonCamera") && IsUnderWater);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            PlayerEventManager.Instance.ChangeWaterFog -= ChangeWaterFog;
        }

        protected override void Movement()
        {
            transform.position = PlayerTransform.position;
            transform.rotation = PlayerTransform.rotation;
        }

        public void ChangeWaterFog(bool isWater)
        {
            // RenderSettings fog is scene-wide, so this affects every camera, not only this one.
            RenderSettings.fog = isWater;
            if (isWater)
            {
                Camera.clearFlags = CameraClearFlags.SolidColor;
                Camera.backgroundColor = new Color32(0, 191, 222, 255);
            }
            else
            {
                // Above water, fog density is zeroed. Fog weather gets a solid MainFogColor
                // background instead of the skybox.
                RenderSettings.fogDensity = 0;
                if (GameManager.CurrentWeather != Serialized.WeatherType.Fog)
                    Camera.clearFlags = CameraClearFlags.Skybox;
                else
                {
                    Camera.clearFlags = CameraClearFlags.SolidColor;
                    Camera.backgroundColor = MainFogColor;
                }
            }
        }
    }
}
