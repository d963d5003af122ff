/*
 * Builds PackageList at Start from the Package assets set in the inspector, keeping their
 * inspector order; Awake publishes the static Instance first.
 */
using System.Collections.Generic;
using ScriptableObjects;
using Serialized;
using UnityEngine;

namespace Helpers
{
    public class PackageHelper : MonoBehaviour
    {
        public List<PackageSet> PackageList { get; } = new List<PackageSet>();

        public static PackageHelper Instance { get; private set; }

        [SerializeField]
        private List<Package> _packages;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            InitPackages();
        }

        private void InitPackages()
        {
            _packages.ForEach(package =>
            {
                // Name takes the asset's NameKey; PackageContent is the same list object as the
                // asset's, shared rather than copied.
                PackageList.Add(new PackageSet
                {
                    Id = package.Id,
                    Name = package.NameKey,
                    Description = package.Description,
                    GoldPrice = package.GoldPrice,
                    SilverPrice = package.SilverPrice,
                    IsBoughtTotal = package.IsBoughtTotal,
                    PackageContent = package.PackageContent
                });
            });
        }
    }
}
