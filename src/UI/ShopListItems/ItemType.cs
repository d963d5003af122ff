/*
 * Serializable lowercase item categories that PackageContent uses to tag its entries.
 */
using System;

namespace UI.ShopListItems
{
   [Serializable]
   public enum ItemType
   {
      boat,
      oar,
      map,
      level_map,
      level_mode
   }
}
