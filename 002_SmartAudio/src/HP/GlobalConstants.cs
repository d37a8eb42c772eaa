/*
 * Declares SmartAudio.HP.GlobalConstants, a public class with no members.
 */
using SA3_SSP_CallarioController;
using SA3_SSP_CallarioController.Objects;

namespace SmartAudio.HP
{
    public class GlobalConstants
    {
    }
}
