/*
 * Runtime oar shop item built by OarsHelper; Type holds the asset's Description text.
 */
using System;
using Helpers;
using UnityEngine;

namespace Serialized
{
    [Serializable]
    public class OarSet : BaseItemSet
    {
        public float Speed;
        public string Type;
        public GameObject Prefab;
        public bool IsTwoSide;
        public bool IsSelected;
    }
}
