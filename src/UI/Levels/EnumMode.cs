/*
 * Serializable list of six level modes, including two CuttedSlalom variants.
 */
using System;

namespace UI.Levels
{
   [Serializable]
   public enum EnumMode
   {
      LongRace,
      ParallelSprint,
      Rodeo,
      Qualification,
      CuttedSlalom1,
      CuttedSlalom2
   }
}
