/*
 * Swaps water effects when a boat leaves this trigger: objects in fxObjShow start hidden and are
 * then shown, objects in fxObjHide are hidden, and this trigger deactivates so it fires once. The
 * SetUp methods fill a list with sibling water_fx objects and move this trigger onto sibling
 * marker transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using EventOwn;

namespace Water
{
    // Show special FX
    public class ShowFX : MonoBehaviour
    {
        public List<GameObject> fxObjShow;
        public List<GameObject> fxObjHide;

        // Use this for initialization
        void Start()
        {
            fxObjShow.ForEach(x => { x.SetActive(false); });
        }

        public void OnTriggerExit(Collider col)
        {
            // Only colliders tagged Boat trigger the swap; bots do not.
            if (!col.CompareTag("Boat"))
                return;
            _ShowWater();
            _HideWater();
            gameObject.SetActive(false);
        }

        private void _ShowWater()
        {
            fxObjShow.ForEach(x => { x.SetActive(true); });
        }

        private void _HideWater()
        {
            fxObjHide.ForEach(x => { x.SetActive(false); });
        }

        public void SetUpWaterFx(List<GameObject> list)
        {
            // Clears list, then adds every child of the parent named exactly water_fx, including
            // this object if it has that name.
            list.Clear();
            int count = transform.parent.childCount;
            for (int i = 0; i < count; i++) 
            {
                if (transform.parent.GetChild(i).name == "water_fx")
                {
                    list.Add(transform.parent.GetChild(i).gameObject);
                }
            }
        }

        public void SetUpShowFxPrePosition()
        {
            // Copies the position and rotation of the parent's child showWaterCheck; if that child
            // is missing, Find returns null and this line throws.
            GameObject showWaterCheck = transform.parent.Find("showWaterCheck").gameObject;
            transform.position = showWaterCheck.transform.position;
            transform.rotation = showWaterCheck.transform.rotation;
        }

        public void SetUpHideFxPrePosition()
        {
            GameObject hideWaterCheck = transform.parent.Find("hideWaterCheck").gameObject;
            transform.position = hideWaterCheck.transform.position;
            transform.rotation = hideWaterCheck.transform.rotation;
        }
    }
}
