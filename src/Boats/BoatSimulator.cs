/*
 * Drives a Rigidbody boat from input passed to Move each call: vertical input pushes along the
 * boat's right axis, horizontal input applies torque about its up axis, and both ramp up over
 * repeated calls. The acceleration argument shifts the center of mass away from its rest point,
 * and that shift also sets a turning bonus. When the boat stops, or tips past 90 degrees, the
 * center of mass eases back to rest over later Move calls. Movement is off until the "START_RACE"
 * event and turns off again on game over. CreateRafter and SetOar must run before Start, because
 * Start hands the stored oar to RafterView.
 */
using System;
using EventOwn;
using GameLogic;
using Helpers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Boats
{
    public class BoatSimulator : MonoBehaviour
    {
        public event Action<Collision> OnCollision;
        public event Action<Collision> OnScratch;
        public float vertSpeed;
        public float horSpeed = 1f;
        public float crashMagnitude = 3f;

        /// <summary>
        /// Both are recomputed in Start as 0.8 and 0.5 of crashMagnitude, so inspector values are
        /// replaced; with the default 3 they become 2.4 and 1.5.
        /// </summary>
        public float halfCrashMagnitude;
        public float halfSoundMagnitude;

        [SerializeField]
        private float _minScratchMagnitude = 0.5f;


        /// <summary>
        /// Scales the center-of-mass shift and selects the z factor in AccelerationMassShift;
        /// BoatStats sets it to maneuv / 10.
        /// </summary>
        public float manuevCoef;

        /// <summary>
        /// Rest center of mass captured in Start. It is the base for every shift and the target
        /// when easing back.
        /// </summary>
        public Vector3 _startSenterOfMass;

        [SerializeField]
        private Transform _rafterContainer;
        public RafterView RafterView { get; private set; }

        [SerializeField]
        private GameLogic.RafterPartType[] _removeRafterParts;

        /// <summary>
        /// While true, Move eases the center of mass back toward rest instead of shifting it with
        /// acceleration.
        /// </summary>
        private bool _setStartCenterOfMass;
        private bool _isNotInvertied;
        /// <summary>
        /// Ramp parameters used as Lerp t. Each call in one direction adds 0.0075 (vertical) or
        /// 0.015 (horizontal), and the opposite direction resets them. Lerp clamps t at 1, so full
        /// strength takes about 134 vertical or 67 horizontal calls.
        /// </summary>
        private float _vertLessZero;
        private float _vertMoreZero;
        private float _horLessZero;
        private float _horMoreZero;
        /// <summary>
        /// Extra turning fraction set by AccelerationMassShift, always between 0 and 0.55.
        /// </summary>
        private float _rotateBonus;

        private Vector3 moveVector;
        private Vector3 rotVector;

        private Rigidbody _rigidbody;
        private Serialized.OarSet _currentOar;
        public bool CanMove { get; private set; }
        public bool IsCoup { get; private set; }

        protected EventManager.EventWrapper StartRaceEvent;
        
        protected void OnEnable()
        {
            RaceInfoHelper.Instance.showGameOver += OnShowGameOver;
            // The wrapper is stored so OnDisable can remove the same listener instance.
            StartRaceEvent = new EventManager.EventWrapper(a => StartMoving());
            EventManager.Instance.Listen("START_RACE", StartRaceEvent);
        }
        protected void OnDisable()
        {
            EventManager.Instance.DestroyListener("START_RACE", StartRaceEvent);
            RaceInfoHelper.Instance.showGameOver -= OnShowGameOver;
        }

        private void OnShowGameOver(Serialized.GameOverInfo info)
        {
            StopMoving();
        }
        
        protected void Start()
        {
            RafterView.SetOar(_currentOar);

            _rigidbody = GetComponent<Rigidbody>();
            // The rest center of mass is the collider's world bounds center, converted into the
            // body's local space.
            _rigidbody.centerOfMass = transform.InverseTransformPoint(GetComponent<Collider>().bounds.center);

            _startSenterOfMass = _rigidbody.centerOfMass;

            _setStartCenterOfMass = false;

            _isNotInvertied = true;

            halfCrashMagnitude = crashMagnitude * 0.8f;
            halfSoundMagnitude = crashMagnitude * 0.5f;
            
            // Begins with movement disabled and recentering requested; CanMove stays false until
            // START_RACE arrives.
            StopMoving();
        }

        public void CreateRafter(GameObject rafterPrefab)
        {
            GameObject rafterGo = Instantiate(rafterPrefab, _rafterContainer);
            RafterView = rafterGo.GetComponent<RafterView>();
            RafterView.RemoveParts(_removeRafterParts);
        }
        public void SetOar(Serialized.OarSet oar)
        {
            _currentOar = oar;
        }

        public void Move(float vertical, float horizontal, Vector3 acceleration)
        {
            // Runs before the CanMove check, so recentering continues after a stop. If the boat is
            // flagged upright but has tilted 90 degrees or more, recentering starts. If it is
            // flagged inverted and has come upright, the flag is restored.
            if (_setStartCenterOfMass)
            {
                SetStartCenterOfMassProcess();
            }
            else if (_isNotInvertied && !BoatStandStraight())
            {
                SetStartCenterOfMass();
            }
            else if (!_isNotInvertied && BoatStandStraight())
            {
                _isNotInvertied = true;
            }

            if (!CanMove)
                return;


            // The mass shift is applied even while capsized, before the IsCoup early return.
            AccelerationMassShift(acceleration);

            if (IsCoup)
            {
                SetAnimation(0);
                return;
            }

            float calculatedValue = 0f;
            if (horizontal == 0 && vertical == 0)
            {
                SetAnimation(0);
                return;
            }

            if (vertical != 0)
            {
                if (vertical < 0)
                {
                    _vertMoreZero = 0;
                    // Example with vertSpeed 5: on the first forward call t is 0.0075, giving 0.01
                    // + (-8.5 - 0.01) * 0.0075 ≈ -0.054, which grows to -8.5 at full ramp.
                    // Backward tops out at +2. The force sign is opposite to the input sign.
                    calculatedValue = Mathf.Lerp(0.01f, vertSpeed * 0.4f, _vertLessZero += 0.0075f); 
                    SetAnimation(4);
                }
                else if (vertical > 0)
                {
                    _vertLessZero = 0;
                    calculatedValue = Mathf.Lerp(0.01f, vertSpeed * -1.7f, _vertMoreZero += 0.0075f);
                    SetAnimation(1);
                }
                _rigidbody.AddForce(transform.right * calculatedValue);
            }

            if (horizontal != 0)
            {
                if (horizontal < 0)
                {
                    _horMoreZero = 0f;
                    // The torque target is horSpeed * (1 + _rotateBonus). Example: horSpeed 2 with
                    // bonus 0.45 reaches 2.9 at full ramp.
                    calculatedValue = Mathf.Lerp(0.1f, -horSpeed - horSpeed * _rotateBonus, _horLessZero += 0.015f);
                    SetAnimation(3);
                }
                if (horizontal > 0)
                {
                    _horLessZero = 0f;
                    calculatedValue = Mathf.Lerp(0.1f, horSpeed + horSpeed * _rotateBonus, _horMoreZero += 0.015f);
                    SetAnimation(2);
                }
        
                _rigidbody.AddTorque(transform.up * calculatedValue);
            }
        }

        protected virtual void SetAnimation(int state)
        {
            // Rafters whose view has no Animator simply skip animation.
            if (RafterView.Animator != null)
            {
                RafterView.Animator.SetInteger("state", state);
            }
        }

        protected void StopMoving()
        {
            CanMove = false;
            SetStartCenterOfMass();

            SetAnimation(0);
        }

        public void SetIsCoup(bool isCoup)
        {
            IsCoup = isCoup;
        }

        protected void StartMoving()
        {
            CanMove = true;
        }

        private void AccelerationMassShift(Vector3 accelerate)
        {
            // Axes are crossed: forward/back acceleration (z) moves the center of mass along x,
            // and sideways acceleration (x) moves it along z.
            float xShift = accelerate.z;
            float zShift = accelerate.x;
            //если не активен режим установки всего в центр
            if (!_setStartCenterOfMass)
            {
                float xK = 0.5f;
                // Example: acceleration z 1 with manuevCoef 0.8 gives an x shift of 1 * 0.5 * 0.8
                // = 0.4; zK is 0.25 because 0.8 > 0.75.
                float zK = manuevCoef > 0.75f ? 0.25f : 0.35f; //чтобы лодки с большей высоткой манёвренности сильнее двигались по оси Z
                Vector3 shift = new Vector3
                {
                    x = xShift * xK * manuevCoef,
                    z = zShift * zK * manuevCoef
                };
                _rigidbody.centerOfMass = _startSenterOfMass + shift;
            }

            _rotateBonus = 0;

            float xRotBonus = 0f;
            float zRotBonus = 0f;

            float xShiftAbs = Mathf.Abs(xShift);
            float zShiftAbs = Mathf.Abs(zShift);
            
            //наклон, чтобы с передом сильнее вокруг разворачивала при резкой остановке
            
            
            if (xShift < 0)
            {
                // Only a negative xShift earns a bonus, equal to its size and capped at 0.45.
                if (xShift > -0.45f)
                    xRotBonus = -xShift;
                else
                    xRotBonus = 0.45f;
            }

            // The sideways part is zShift / 4.5 below 0.45 in size, otherwise ±0.1, so its
            // magnitude never exceeds 0.1.
            if (zShiftAbs < 0.45f)
                zRotBonus = zShift / 4.5f;
            else
                zRotBonus = zShift < 0f ? -0.1f : 0.1f;


            
            //ограничиваем бонус до наклона
            if (zRotBonus < 0f && Mathf.Abs(zRotBonus) > xRotBonus)
                zRotBonus = -xRotBonus;
            else if (zRotBonus > 0f && Mathf.Abs(zRotBonus) > xRotBonus)
                zRotBonus = xRotBonus;

            // The sideways part can never exceed the forward part, so with no negative xShift the
            // bonus is 0. Example: xShift -0.3 and zShift 0.9 give 0.3 + 0.1 = 0.4.
            _rotateBonus = xRotBonus + zRotBonus;
        }

        private void SetStartCenterOfMass()
        {
            _setStartCenterOfMass = true;
        }

        private void SetStartCenterOfMassProcess()
        {
            float x = 0.05f;
            float z = 0.05f;
            // Each call closes 1.2 * deltaTime of the remaining gap; at deltaTime 0.02 that is
            // 2.4%, so progress depends on frame time.
            _rigidbody.centerOfMass = Vector3.Lerp(_rigidbody.centerOfMass, _startSenterOfMass, 1.2f * Time.deltaTime);
            // Only x and z are compared. Once both are within 0.05, the value snaps to rest and
            // uprightness is re-evaluated.
            if (Mathf.Abs(_rigidbody.centerOfMass.x - _startSenterOfMass.x) < x && Mathf.Abs(_rigidbody.centerOfMass.z - _startSenterOfMass.z) < z)
            {
                _rigidbody.centerOfMass = _startSenterOfMass;
                _setStartCenterOfMass = false;
                _isNotInvertied = BoatStandStraight();
            }
        }

        private bool BoatStandStraight()
        {
            // Euler angles are 0–360, so values above 180 are folded into a deviation from level;
            // 350 becomes 10. The boat counts as upright when both pitch and roll stay under 90
            // degrees.
            float x = Mathf.Abs(transform.localEulerAngles.x);
            if (x > 180)
            {
                x = 360 - x;
            } 
            float z = Mathf.Abs(transform.localEulerAngles.z);
            if (z > 180)
            {
                z = 360 - z;
            }
            return x < 90 && z < 90;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (OnCollision == null)
            {
                return;
            }
       
            // Enter events are forwarded only when at least one subscriber exists.
            OnCollision.Invoke(collision);
        }
        private void OnCollisionStay(Collision collision)
        {
            if (_rigidbody.velocity.magnitude <= _minScratchMagnitude)
            {
                return;
            }
        }
    }
}
