/*
 * Drives one AI boat along an ordered list of waypoints. Start loads the boat from an asset
 * bundle, spawns it with a rafter and oar, registers it with GameManager and finds the player boat
 * by tag. Each physics step advances the waypoint index, steers toward the current waypoint with
 * full throttle, and teleports the boat onto the waypoint if it has been stuck too long while far
 * from the player and unseen. While the boat is capsized it pushes sideways to roll back instead
 * of steering. MovepointList and the two index fields must be set before Start runs.
 */
using System.Collections.Generic;
using Boats;
using UnityEngine;
using Services;
using Serialized;
using TestScene;
using System.Linq;
using Helpers;

namespace Bots
{
    public class BotController : MonoBehaviour
    {
        /// <summary>
        /// The boat must move more than this from its last recorded position to stop counting as
        /// stuck.
        /// </summary>
        private const float MinMoveDelta = 0.4f;

        /// <summary>
        /// A teleport is allowed only when the current waypoint is farther than this from the
        /// player.
        /// </summary>
        private const float CheatDistanceFromPlayer = 10;
        /// <summary>
        /// Seconds of continuous stuck time before a teleport is allowed.
        /// </summary>
        private const float MaxStuckingTime = 2f;
        /// <summary>
        /// Within this distance the current waypoint counts as reached.
        /// </summary>
        private const float WayPointDistace = 3;

        public List<Transform> MovepointList;
        
        [SerializeField] private GameObject _rafterPrefab;
        [SerializeField] private GameObject _waterBikeRafterPrefab;
        
        public int CurrentBoatIndex;
        public int CurrentOarIndex;

        private int _moveIndex;
        private float _vertical;
        private float _horizontal;
        private float _stuckTimer;
        private Vector3 _targetPosition;
        private Vector3 _lastPosition;
        /// <summary>
        /// Holds the waypoint the index last advanced from; it is the reference for judging whether
        /// the boat has gone beyond the current waypoint.
        /// </summary>
        private Vector3 _lastPassedWaypointPosition;
        private Transform _playerTransform;
        private BoatSimulator _boatSimulator;

        private void Start()
        {
            var boatId = BoatsHelper.Instance.BoatList[CurrentBoatIndex].AssetBundleName;
            var boatAssetBundle = AssetBundleManager.Instance.GetAssetBundle(boatId, GameItemType.Boat);
            // The first asset in the bundle is used as the boat prefab, spawned at this bot's own
            // position and rotation.
            var boat = (GameObject) Instantiate(boatAssetBundle.LoadAllAssets()[0], transform.position,
                transform.rotation);
            boat.tag = "Bot";
            _boatSimulator = boat.GetComponent<BoatSimulator>();
            _boatSimulator.CreateRafter(_boatSimulator.GetType() == typeof(BikeSimulator)
                ? _waterBikeRafterPrefab
                : _rafterPrefab);
            _boatSimulator.SetOar(OarsHelper.Instance.OarList[CurrentOarIndex]);
            GameManager.Instance.AddBoats(boat);


            // Needs an object tagged Boat to exist when Start runs; the bot's own boat was tagged
            // Bot, so it is not picked up here.
            _playerTransform = GameObject.FindGameObjectWithTag("Boat").transform;
            _lastPosition = _boatSimulator.transform.position;
        }

        private void FixedUpdate()
        {
            CheckCurrentMoveIndex();

            _vertical = 1;
            _targetPosition = MovepointList[_moveIndex].position - _boatSimulator.transform.position;

            var angle = Vector3.SignedAngle(_targetPosition, _boatSimulator.transform.right, Vector3.up);
            // Shifts the angle by 180 so it is measured from the boat's -x axis, its direction of
            // travel; a waypoint dead ahead gives about 0.
            angle += angle > 0 ? -180 : 180;
            // Maps 0 to 60 degrees onto 0 to 1, clamped: a 30 degree error gives 0.5, and 90 gives
            // 1.
            var lerpAngle = Mathf.InverseLerp(0, 60, Mathf.Abs(angle));
            _horizontal = Mathf.Sign(angle) * -lerpAngle;
            // Steering is still computed while paused, but nothing is applied and the stuck timer
            // does not advance.
            if (Time.timeScale <= 0)
            {
                return;
            }

            if (IsNeedToCheat())
            {
                Debug.LogWarning($"Cheat {_moveIndex}");
                _boatSimulator.transform.position = MovepointList[_moveIndex].position;
            }

            if (!_boatSimulator.IsCoup)
            {
                _boatSimulator.Move(_vertical, _horizontal, Vector3.zero);
            }
            else
            {
                // Picks the roll direction from which side of the boat, along its local z, the
                // rafter's first-person camera sits, then pushes with a fixed sideways vector of
                // length 2.
                var rotateSide = _boatSimulator.transform.InverseTransformPoint(_boatSimulator.RafterView.FirstPersonCameraTransform.position).z > 0;
                if (rotateSide)
                {
                    _boatSimulator.Move(0, 0, Vector3.left * 2);
                }
                else
                {
                    _boatSimulator.Move(0, 0, Vector3.right * 2);
                }
            }
        }

        private void CheckCurrentMoveIndex()
        {
            var needToIncrement = false;

            // After the first waypoint, the current one counts as passed once the boat is farther
            // from the last passed waypoint than the current waypoint is.
            if (_moveIndex > 0
                && Vector3.Distance(_lastPassedWaypointPosition, MovepointList[_moveIndex].position)
                < Vector3.Distance(_lastPassedWaypointPosition, _boatSimulator.transform.position))
            {
                            
                if (_moveIndex + 1 < MovepointList.Count)
                {
                    needToIncrement = true;
                }
            }
            else if (_moveIndex == 0)
            {
                // At the start, the bot moves on once the first waypoint lies behind it (local x > 0;
                // the boat moves along -x).
                var vec = _boatSimulator.transform.InverseTransformPoint(MovepointList[_moveIndex].position);
                if (vec.x > 0 && _moveIndex + 1 < MovepointList.Count)
                {
                    _lastPassedWaypointPosition = MovepointList[_moveIndex].position;
                    needToIncrement = true;
                }
            }

            //Additional check for next index
            if (Vector3.Distance(_boatSimulator.transform.position, MovepointList[_moveIndex].position) < WayPointDistace
                && _moveIndex + 1 < MovepointList.Count)
            {
                _lastPassedWaypointPosition = MovepointList[_moveIndex].position;
                Debug.Log($"{_boatSimulator.gameObject.name}waypoint increment by min distance to point, new waypoint is {MovepointList[_moveIndex + 1].name}");
                needToIncrement = true;
            }

            // Even when several checks succeed, the index advances by only one per step, and never
            // past the last waypoint.
            if (needToIncrement)
            {
                _moveIndex++;
            }
        }
        
        private bool IsNeedToCheat()
        {
            var needToCheat = false;

            // Stuck time builds up in fixed steps and resets as soon as IsStuck reports movement.
            if (IsStuck())
            {
                _stuckTimer += Time.fixedDeltaTime;

                needToCheat = _stuckTimer > MaxStuckingTime;
            }
            else
            {
                _stuckTimer = 0;
            }

            // Measures the current waypoint's distance to the player, not the boat's distance.
            var distance = Vector3.Distance(MovepointList[_moveIndex].transform.position, _playerTransform.position);

            // Uses the first child renderer found; it counts as visible if any camera renders it.
            var condition = _boatSimulator.GetComponentInChildren<Renderer>().isVisible;

            return needToCheat && distance > CheatDistanceFromPlayer && !condition;
        }

        private bool IsStuck()
        {
            // A boat that cannot move is not stuck. Since the reference position updates only
            // after a move above 0.4, slow drift still counts: 0.1 per step clears it on the fifth
            // step.
            if (Vector3.Distance(_lastPosition, _boatSimulator.transform.position) > MinMoveDelta
                || !_boatSimulator.CanMove)
            {
                _lastPosition = _boatSimulator.transform.position;
                return false;
            }

            return true;
        }
    }
}
