/*
 * Lists three weather kinds (rain, fog and clear), numbered 0 to 2.
 */
namespace Serialized
{
   public enum WeatherType
   {
      Rain,
      Fog,
      Clear
   }
}
