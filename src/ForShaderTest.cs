/*
 * Drives ripple properties on this object's material. Each RippleValues entry advances its own
 * timer and wraps back to the start time once it passes the shader's _MaxRippleTime. It then
 * writes that timer and RippleTarget's position, in this object's local space, into properties
 * numbered by the entry.
 */
using UnityEngine;

public class ForShaderTest : MonoBehaviour
{
    public Transform RippleTarget;

    
    [SerializeField] private float _stratTime;

    [SerializeField] private float _startSpeed = 1;

    [SerializeField] private float _endSpeed = 0.2f;

    /// <summary>
    /// RippleIndex is the property suffix: index 2 writes _RipplePosition2 and _Timer2.
    /// </summary>
    [SerializeField] private RippleValues[] _rippleValues;

    private Material _material;
    private Water_Buoyancy.Scripts.WaterVolume _water;
    private float _timer;
    private float _maxRippleTime;


    [System.Serializable] public struct RippleValues
    {
        public int RippleIndex;
        public float Timer;
        public float SomeMoreTimer;
    }

    private void Start()
    {
        _timer = _stratTime;
        _water = gameObject.GetComponent<Water_Buoyancy.Scripts.WaterVolume>();
        for (int i = 0; i < _rippleValues.Length; i++)
        {
            _rippleValues[i].Timer = _stratTime;
            _rippleValues[i].SomeMoreTimer = _stratTime;
        }
        // Renderer.material returns an instance owned by this renderer, so these property changes
        // do not reach other objects using the same material.
        _material = gameObject.GetComponent<Renderer>().material;
        _maxRippleTime = _material.GetFloat("_MaxRippleTime");
    }

    private void Update()
    {
        // Re-reading the value every frame picks up changes made to the material's _MaxRippleTime.
        _maxRippleTime = _material.GetFloat("_MaxRippleTime");

        for (int i = 0; i < _rippleValues.Length; i++)
        {
            // At _startSpeed 1 and 60 fps a timer grows by about 0.0167 per frame; because the
            // reset comes before the write, the value sent to the shader never exceeds
            // _MaxRippleTime.
            _rippleValues[i].Timer += Time.deltaTime * _startSpeed;
            if (_rippleValues[i].Timer > _maxRippleTime)
            {
                _rippleValues[i].Timer = _stratTime;
            }

            _material.SetVector("_RipplePosition" + _rippleValues[i].RippleIndex.ToString(),transform.InverseTransformPoint(RippleTarget.position));
            _material.SetFloat("_Timer" + _rippleValues[i].RippleIndex.ToString(),_rippleValues[i].Timer);
        }
    }
}
