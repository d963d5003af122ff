/*
 * Converts the designer stats speed, maneuv and resilience into physics values in Awake. It sets
 * Rigidbody mass, the FloatingObject water drags, and BoatSimulator's speeds and manuevCoef. It
 * then scales both speeds by the current oar's speed bonus.
 */
using Helpers;
using UnityEngine;
using WaterBuoyancy;

namespace Boats
{
    public class BoatStats : MonoBehaviour
    {
        public float speed;
        public float maneuv;
        public float resilience;

        private FloatingObject _fo;
        private BoatSimulator _bs;
        private Rigidbody rigBody;

        /// <summary>
        /// Pairs ending in V hold a stat's min and max. Pairs ending in BaseV hold the offset (x)
        /// and span (y) fed to GetActualValue.
        /// </summary>
        private readonly Vector2 _speedV = new Vector2(1f, 14f);
        private readonly Vector2 _sBaseV = new Vector2(1.3f, 5f);
        private readonly Vector2 _maneuvV = new Vector2(1f, 9f);
        private readonly Vector2 _hsBaseV = new Vector2(1.7f, 2.4f);
        private readonly Vector2 _adBaseV = new Vector2(2.2f, 4.25f);
        private readonly Vector2 _resilienceV = new Vector2(2f, 9f);
        private readonly Vector2 _rBaseV = new Vector2(0.8f, 1.4f);


        private void Awake()
        {
            _fo = GetComponent<FloatingObject>();
            _bs = GetComponent<BoatSimulator>();
            rigBody = GetComponent<Rigidbody>();

            // Mass falls from 1.75 at resilience 2 to 1 at resilience 9; resilience 5.5 gives
            // 1.375. Lerp clamps values outside that range.
            rigBody.mass = Mathf.Lerp(1.75f, 1, (resilience - _resilienceV.x)/(_resilienceV.y - _resilienceV.x));

            _bs.vertSpeed = GetActualValue(_speedV, _sBaseV, speed);
            _bs.horSpeed = GetActualValue(_maneuvV, _hsBaseV, maneuv);
            _fo.angularDragInWater = GetActualValue(_maneuvV, _adBaseV, maneuv);
            _fo.dragInWater = GetActualValue(_resilienceV, _rBaseV, resilience);
            _bs.manuevCoef = maneuv / 10f;

            var oar = OarsHelper.Instance.CurrentOar;
            // Oar Speed acts as a percentage: 20 multiplies both speeds by 1.2.
            var multi = (oar.Speed * 0.01f) + 1;
            _bs.vertSpeed *= multi;
            _bs.horSpeed *= multi;
        }

        private static float GetActualValue(Vector2 userV, Vector2 baseV, float userInputV)
        {
            // The result is unclamped: speed 14 gives 1.3 + 5 = 6.3, speed 1 gives 1.3, and stats
            // outside the range extrapolate.
            float k = (userInputV - userV.x) / (userV.y - userV.x);
            float value = k * baseV.y + baseV.x;

            return value;
        }
    }
}
