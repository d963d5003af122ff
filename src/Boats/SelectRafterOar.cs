/*
 * On start, gathers every direct child of this object as an oar and shows only the one whose name
 * equals the current oar's prefab name, hiding the others.
 */
using Helpers;
using System.Collections.Generic;
using TestScene;
using UnityEngine;

namespace Boats
{
    public class SelectRafterOar : MonoBehaviour
    {
        public List<GameObject> oarsList;
        protected void Start()
        {
            InitOarAsChildrens();
            InitCurrentOar();
        }

        protected void InitOarAsChildrens()
        {
            oarsList = new List<GameObject>();
            foreach (Transform oar in transform)
            {
                oarsList.Add(oar.gameObject);
            }
        }

        protected void InitCurrentOar()
        {
            // Matching is by exact object name, so if no child matches, every oar is hidden.
            oarsList.ForEach(x => x.SetActive(x.name == OarsHelper.Instance.CurrentOar.Prefab.name));
        }
    }
}
