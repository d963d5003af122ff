using EventOwn;
using Helpers;
using Serialized;
using System;
using System.Linq;
using TestScene;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Boats
{
    public abstract class PlayerCamera : MonoBehaviour
    {
        public Camera Camera;
        [SerializeField] private RainCameraController _rainEffect;

        protected Transform PlayerTransform;

        private System.Collections.Generic.List<Collider> _waterCollides;
        private EventManager.EventWrapper _changeWeatherEvent;

        private bool _move;
        private bool _rainIsActive;
        protected bool IsUnderWater;
        [SerializeField] protected Color32 MainFogColor;

        protected abstract void Movement();

        protected void Awake()
        {
        }

        protected virtual void OnEnable()
        {
            _changeWeatherEvent = new EventManager.EventWrapper(myEvent =>
            {
                OnChangeWeather((WeatherType)myEvent.parameter);
            });

            EventManager.Instance.Listen("CHANGE_WEATHER", _changeWeatherEvent);

            if (GameManager.WeatherWasChanged)
            {
                OnChangeWeather(GameManager.CurrentWeather);
            }
        }

        protected virtual void OnDisable()
        {
            _waterCollides?.Clear();

            EventManager.Instance.DestroyListener("CHANGE_WEATHER", _changeWeatherEvent);
        }

        protected virtual void Start()
        {
            _waterCollides = new System.Collections.Generic.List<Collider>();
        }

        protected void LateUpdate()
        {
            if (!_move)
            {
                return;
            }

            Movement();
        }

        public void SetUpPlayer(Transform player)
        {
            PlayerTransform = player;
            transform.position = player.position;

            _move = true;
        }

        private void OnChangeWeather(WeatherType weather)
        {
            if (weather == WeatherType.Rain)
            {
                _rainEffect.Refresh();
                _rainEffect.Play();

                _rainIsActive = true;
            }

            else
            {
                _rainEffect.Stop();

                _rainIsActive = false;
            }

            if (weather == WeatherType.Fog)
            {
                MainFogColor = RenderSettings.fogColor;

                Camera.clearFlags = CameraClearFlags.SolidColor;
                Camera.backgroundColor = MainFogColor;
            }
            else
            {
                Camera.clearFlags = CameraClearFlags.Skybox;
            }
        }

        private void OnTriggerStay(Collider col)
        {
            if (!_waterCollides.Contains(col))
            {
                OnTriggerEnter(col);
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Water Volume") && !_waterCollides.Contains(col))
            {
                _waterCollides.Add(col);
                if (_waterCollides.Count != 1 && IsUnderWater)
                {
                    return;
                }

                Camera.clearFlags = CameraClearFlags.SolidColor;
                PlayerEventManager.Instance.ChangeWaterFog.Invoke(true);
                IsUnderWater = true;
            }
        }

        private void OnTriggerExit(Collider col)
        {
            if (!col.CompareTag("Water Volume") || !_waterCollides.Contains(col))
            {
                return;
            }

            _waterCollides.Remove(col);
            if (_waterCollides.Count != 0)
            {
                return;
            }

            PlayerEventManager.Instance.ChangeWaterFog.Invoke(false);
            IsUnderWater = false;
        }
    }
}
