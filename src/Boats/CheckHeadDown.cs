/*
 * Watches each frame whether the rafter's first-person camera has dropped below the boat's origin,
 * and treats that as capsizing. It accepts either a BoatSimulator or a BikeSimulator, held in the
 * same field. Only changes of state are reported: SetIsCoup is called, and for a boat tagged
 * "Boat" PlayerEventManager.SetPlayerCoup is also raised.
 */
using EventOwn;
using UnityEngine;

namespace Boats
{
    public class CheckHeadDown : MonoBehaviour
    {
        private bool _isCoup;
        private bool _isPlayer;
        private BoatSimulator _boatSimulator;
        
        
        private void Start()
        {
            if (GetComponent<BoatSimulator>() != null)
            {
                _boatSimulator = GetComponent<BoatSimulator>();
            }
            else if (GetComponent<BikeSimulator>() != null)
            {
                _boatSimulator = GetComponent<BikeSimulator>();
            }

            // _isPlayer becomes true only for objects tagged "Boat"; all others stay non-player.
            if (_boatSimulator.CompareTag("Boat"))
            {
                _isPlayer = _boatSimulator.CompareTag("Boat");
            }
            _isCoup = false;
        }

        private void Update()
        {
            Check();
        }

        private void Check()
        {
            if (_boatSimulator != null)
            {
                if (!_isCoup)
                {
                    // Strict comparisons in both directions mean equal heights keep the current
                    // state, so nothing is re-raised every frame.
                    if (_boatSimulator.RafterView.FirstPersonCameraTransform.position.y < transform.position.y)
                    {
                        _isCoup = true;
                        _boatSimulator.SetIsCoup(_isCoup);
                        if (_isPlayer)
                        {
                            PlayerEventManager.Instance.SetPlayerCoup?.Invoke(_isCoup);
                        }
                    }    
                }
                else
                {
                    if (_boatSimulator.RafterView.FirstPersonCameraTransform.position.y > transform.position.y)
                    {
                        _isCoup = false;
                        _boatSimulator.SetIsCoup(_isCoup);
                        if (_isPlayer)
                        {
                            PlayerEventManager.Instance.SetPlayerCoup?.Invoke(_isCoup);
                        }
                    }                 
                }
            }
        }
    }
}
