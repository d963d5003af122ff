/*
 * Three ways a game can end: finish, time running out, or crash.
 */
namespace Serialized
{
   public enum GameOverType
   {
      Finish,
      TimeIsOver,
      Crash
   }
}
