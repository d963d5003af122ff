/*
 * Shared string constants for object tags, so every caller uses one spelling; MapGround's value
 * contains a space.
 */
namespace Static
{
   public static class Tags
   {
      public const string Helper = "Helper";

      public const string Boat = "Boat";

      public const string MapGround = "Map Ground";

      /// <summary>
      /// Both camera tag values start with a digit, unlike their member names.
      /// </summary>
      public const string FirstPersonCamera = "1stPersonCamera";

      public const string ThirdPersonCamera = "3rdPersonCamera";

      public const string Bot = "Bot";

      public const string Tree = "Tree";

      public const string Stone = "Stone";
   }
}
