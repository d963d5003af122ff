/*
 * Asset for a shop package; PackageHelper copies it into a PackageSet, NameKey becoming Name and
 * PackageContent shared by reference.
 */
using System.Collections.Generic;
using Serialized;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New Package", menuName = "Package")]
    public class Package : ScriptableObject
    {
        public string NameKey;
        public int Id;
        public string Description;
        public int GoldPrice;
        public int SilverPrice;
        public bool IsBoughtTotal;
        public List<PackageContent> PackageContent;
    }
}
