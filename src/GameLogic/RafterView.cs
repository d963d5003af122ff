using System;
using System.Collections.Generic;
using Serialized;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The rafter sitting in a boat: its animator, its eye point, its oars and body parts.
    /// </summary>
    public class RafterView : MonoBehaviour
    {
        [Serializable]
        public class RafterPart
        {
            public RafterPartType Type;
            public GameObject Part;
        }

        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _firstPersonCameraTransform;
        /// <summary>
        /// Holds one child per oar, each named as that oar's prefab.
        /// </summary>
        [SerializeField] private Transform _oarContainer;
        [SerializeField] private List<RafterPart> _parts = new List<RafterPart>();

        public Animator Animator => _animator;
        public Transform FirstPersonCameraTransform => _firstPersonCameraTransform;

        public void SetOar(OarSet oar)
        {
            foreach (Transform child in _oarContainer)
            {
                child.gameObject.SetActive(child.name == oar.Prefab.name);
            }
        }

        /// <summary>
        /// Hides the parts a boat covers, e.g. the legs inside a closed hull.
        /// </summary>
        public void RemoveParts(RafterPartType[] types)
        {
            if (types == null)
            {
                return;
            }

            _parts.FindAll(x => Array.IndexOf(types, x.Type) >= 0).ForEach(x => x.Part.SetActive(false));
        }
    }
}
