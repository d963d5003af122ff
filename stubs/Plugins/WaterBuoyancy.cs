// Stand-in of the water buoyancy asset (WaterBuoyancy, Water_Buoyancy.Scripts): water drag and diving.
using System;
using System.Collections.Generic;
using UnityEngine;
using Water_Buoyancy.Scripts;

namespace WaterBuoyancy
{
    public class FloatingObject : MonoBehaviour
    {
        public float dragInWater = 1f;
        public float angularDragInWater = 1f;

        /// <summary>
        /// Raised on the fixed step the object goes below its water's surface.
        /// </summary>
        public event Action OnDiving;

        private Rigidbody _rigidbody;
        private bool _isUnderWater;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void FixedUpdate()
        {
            if (_rigidbody != null)
            {
                _rigidbody.drag = dragInWater;
                _rigidbody.angularDrag = angularDragInWater;
            }

            bool isUnderWater = WaterVolume.IsUnderSurface(transform.position);
            if (isUnderWater && !_isUnderWater)
            {
                OnDiving?.Invoke();
            }
            _isUnderWater = isUnderWater;
        }
    }
}

namespace Water_Buoyancy.Scripts
{
    /// <summary>
    /// A body of water: its surface is the top of its collider's bounds.
    /// </summary>
    public class WaterVolume : MonoBehaviour
    {
        private static readonly List<WaterVolume> Enabled = new List<WaterVolume>();

        public List<GameObject> BoatsOnWater = new List<GameObject>();

        private void OnEnable()
        {
            Enabled.Add(this);
        }

        private void OnDisable()
        {
            Enabled.Remove(this);
        }

        /// <summary>
        /// True when the point is below the surface of the first enabled water it lies over or in.
        /// </summary>
        internal static bool IsUnderSurface(Vector3 point)
        {
            foreach (WaterVolume volume in Enabled)
            {
                Collider water = volume.GetComponent<Collider>();
                if (water == null)
                {
                    continue;
                }
                Bounds bounds = water.bounds;
                if (point.x >= bounds.min.x && point.x <= bounds.max.x && point.z >= bounds.min.z && point.z <= bounds.max.z)
                {
                    return point.y < bounds.max.y;
                }
            }
            return false;
        }
    }

    public class WaterWaves : MonoBehaviour
    {
    }

    public class WaterFX : MonoBehaviour
    {
    }
}
