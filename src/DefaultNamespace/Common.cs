/*
 * Turns a race mode into a fixed string key, handed back through the ref parameter instead of a
 * return value.
 */
using System;
using UI.Levels;

namespace DefaultNamespace
{
    public static class Common
    {
        /// <summary>
        /// Gives the localization key of the mode's name.
        /// </summary>
        public static void GetModeName(EnumMode mode, ref string name)
        {
            // Six modes are mapped; any other EnumMode value throws ArgumentOutOfRangeException
            // before name is assigned, so the caller's string is left as it was.
            name = mode switch
            {
                EnumMode.LongRace => "long_race_key",
                EnumMode.ParallelSprint => "parallel_sprint_key",
                EnumMode.Rodeo => "rodeo_key",
                EnumMode.Qualification => "qualification_key",
                EnumMode.CuttedSlalom1 => "cutted_slalom1_key",
                EnumMode.CuttedSlalom2 => "cutted_slalom2_key",
                _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
            };
        }
    }
}
