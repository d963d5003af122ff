namespace Helpers
{
    public static class Converter
    {
        /// <summary>
        /// Whole seconds as "mm:ss", e.g. 75.6 gives "01:15".
        /// </summary>
        public static string TimeToString(float seconds)
        {
            var total = (int) seconds;
            return $"{total / 60:00}:{total % 60:00}";
        }
    }
}
