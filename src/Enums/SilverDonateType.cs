/*
 * Names five silver purchase tiers, numbered 0 to 4 in declaration order.
 */
namespace Enums
{
   public enum SilverDonateType
   {
      PocketSilver,
      SilverForExpenses,
      BoxOfSilver,
      SilverSafe,
      SilverVault
   }
}
