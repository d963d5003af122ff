/*
 * When a collider tagged Boat enters this trigger, runs TouchPoint, which by default plays the
 * checkpoint sound, and then deactivates the parent object holding the checkpoint.
 */
using Helpers;
using UnityEngine;

namespace GameLogic
{

    public class CheckPoint : MonoBehaviour
    {
        private GameObject _points;
        
        private void Awake()
        {
            _points = transform.parent.gameObject;
        }

        void OnTriggerEnter(Collider triggerCollider)
        {
            if (!triggerCollider.CompareTag("Boat")) return;

            TouchPoint();
            
            _points.SetActive(false);
        }

        /// <summary>
        /// Subclasses override this to change what passing does; it runs before the parent is
        /// deactivated.
        /// </summary>
        protected virtual void TouchPoint()
        {
            AudioHelper.Instance.PlayCheckpointPassSound();
        }
    }
}
