/*
 * Holds one static flag that all code in the process shares.
 */
namespace SmartAudio.Core
{
    public class TempGlobals
    {
        public static bool g_IsKeyboardCommand { get; set; }
    }
}
