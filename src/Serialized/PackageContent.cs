/*
 * Serializable shop entry pairing an ItemType category with an item id.
 */
using System;
using UI.ShopListItems;

namespace Serialized
{
   [System.Serializable]
   public struct PackageContent
   {
      public ItemType ItemType;

      public int Id;
   }
}
