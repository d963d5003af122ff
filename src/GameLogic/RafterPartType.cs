/*
 * Enumerates three rafter part kinds, numbered 0 to 2 in declaration order.
 */
namespace GameLogic
{
   public enum RafterPartType
   {
      Foots,
      Legs,
      UpLegs
   }
}
