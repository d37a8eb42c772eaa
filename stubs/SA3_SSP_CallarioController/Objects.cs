// Stand-in for SA3_SSP_CallarioController, the Callario SSP controller library: the values its engine takes.
namespace SA3_SSP_CallarioController.Objects
{
    /// <summary>
    /// The operating modes of the Callario engine.
    /// </summary>
    public enum CallarioOperatingMode
    {
        Music,
        Movie,
        Speech,
        Voip
    }
}
