/*
 * Classifies game items as boat, oar or map, with Boat numbered 0.
 */
namespace Serialized
{
   public enum GameItemType
   {
      Boat,
      Oar,
      Map
   }
}
