/*
 * Holds one carousel slot for PackageItem: the root object that is toggled and the image it shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.ShopListItems
{
    public class PackageImgItem: MonoBehaviour
    {
        public GameObject content;
        public Image img;
    }
}
