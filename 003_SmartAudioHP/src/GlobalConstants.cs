/*
 * Declares an empty constants class in the SmartAudio.HP namespace.
 */
namespace SmartAudio.HP
{
    public class GlobalConstants
    {
    }
}
