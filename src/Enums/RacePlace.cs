namespace Enums
{
   /// <summary>
   /// Stored by ordinal in assets and saves. Third records a lost race; None is no place.
   /// </summary>
   public enum RacePlace
   {
      Gold,
      Silver,
      Bronze,
      Third,
      None
   }
}
