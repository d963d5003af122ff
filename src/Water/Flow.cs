/*
 * Pushes boats and bots inside this trigger along its forward direction on every physics step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Water
{
    public class Flow : MonoBehaviour
    {
        public  float FlowStrenght=1;

        /// <summary>
        /// Filled and emptied by the trigger callbacks; a rigidbody that enters through two
        /// colliders is listed twice and pushed twice.
        /// </summary>
        protected List<Rigidbody> BoatsRigidbody = new List<Rigidbody>();
        private void FixedUpdate()
        {
            FlowBoat();
        }

        protected virtual void FlowBoat()
        {
            // No force is applied while timeScale is 0.
            if(Time.timeScale<=0)
            {
                return;
            }
            foreach (var boatRigidbody in BoatsRigidbody)
            {
                 // The force is the local forward rotated to world space times FlowStrenght:
                 // rotated 90° about Y with strength 2, each boat gets (2, 0, 0).
                 boatRigidbody.AddForce(transform.rotation * Vector3.forward * FlowStrenght);
            }
        }

        private void OnTriggerEnter(Collider coll)
        {
            if (coll.CompareTag("Boat") || coll.CompareTag("Bot"))
            {
                BoatsRigidbody.Add(coll.GetComponent<Rigidbody>());
            }
        }

        private void OnTriggerExit(Collider coll)
        {
            if (coll.CompareTag("Boat") || coll.CompareTag("Bot"))
            {
                BoatsRigidbody.Remove(coll.GetComponent<Rigidbody>());
            }
        }
    }
}
