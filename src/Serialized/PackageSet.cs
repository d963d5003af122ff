/*
 * Runtime copy of a Package asset made by PackageHelper; unlike the other shop items it does not
 * derive from BaseItemSet.
 */
using ScriptableObjects;
using System;
using System.Collections.Generic;

namespace Serialized
{
    [Serializable]
    public class PackageSet
    {
        public string Name;
        public int Id;
        public string Description;
        public int GoldPrice;
        public int SilverPrice;
        public bool IsBoughtTotal;
        public List<PackageContent> PackageContent;
    }
}
