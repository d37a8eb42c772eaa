/*
 * Holds one process-wide static flag that any code may read or set.
 */
namespace SmartAudio.Core
{
    public class TempGlobals
    {
        public static bool g_IsKeyboardCommand { get; set; }
    }
}
