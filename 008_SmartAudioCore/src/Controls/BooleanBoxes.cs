/*
 * Holds one shared boxed true and one boxed false, so boxing a bool reuses them.
 */
namespace SmartAudio.Core.Controls
{
  internal static class BooleanBoxes
  {
    internal static object FalseBox = (object)false;
    internal static object TrueBox = (object)true;

    internal static object Box(bool value)
    {
      if (value)
        return TrueBox;
      return FalseBox;
    }
  }
}
