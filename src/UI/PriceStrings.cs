/*
 * Serializable pair of price strings, one for Android and one for iOS.
 */
using UnityEngine;
using System;

namespace UI
{
   [Serializable]
   public struct PriceStrings
   {
      public string AndroidPrice;
      public string IOSPrice;
   }
}
