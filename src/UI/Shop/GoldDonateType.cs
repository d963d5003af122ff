/*
 * Names five gold purchase tiers, numbered 0 to 4 in declaration order.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UI.Shop
{
   public enum GoldDonateType
   {
      GoldForExpenses,
      SalaryInGold,
      GoldSafe,
      FreightGold,
      GoldRush
   }
}
