/*
 * Internal enum of three animation states, visible only inside this assembly.
 */
using UnityEngine;

namespace GameLogic
{
   internal enum AnimationState
   {
      Slow,
      Fast,
      Jump,
   }
}
