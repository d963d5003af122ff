/*
 * Lists four ad reward kinds, numbered 0 to 3 in declaration order.
 */
using Enums;
using GameLogic;
using Helpers;
using Serialized;
using UnityEngine;

namespace Helpers
{
   public enum AdsRewardStatus
   {
      Energy,
      Gold,
      MoreGold,
      Nosing
   }
}
