/*
 * Lists the reverb environments by the index the driver's environment effect takes, with -1
 * meaning no environment.
 */
namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// The reverb environments of the driver's environment effect, by the index it takes;
    /// ENVIRONMENT_DISABLED (-1) is no environment.
    /// </summary>
    public enum EnvironmentProfile
    {
        ENVIRONMENT_DISABLED = -1,
        /// <summary>
        /// GENERIC is pinned to 0 and each later name takes the next value, so PADDEDCELL is 1 and
        /// MUSIC_PUB is 26. Inserting or reordering entries shifts every later value.
        /// </summary>
        ENVIRONMENT_GENERIC = 0,
        ENVIRONMENT_PADDEDCELL,
        ENVIRONMENT_ROOM,
        ENVIRONMENT_BATHROOM,
        ENVIRONMENT_LIVINGROOM,
        ENVIRONMENT_STONEROOM,
        ENVIRONMENT_AUDITORIUM,
        ENVIRONMENT_CONCERTHALL,
        ENVIRONMENT_CAVE,
        ENVIRONMENT_ARENA,
        ENVIRONMENT_HANGAR,
        ENVIRONMENT_CARPETEDHALLWAY,
        ENVIRONMENT_HALLWAY,
        ENVIRONMENT_STONECORRIDOR,
        ENVIRONMENT_ALLEY,
        ENVIRONMENT_FOREST,
        ENVIRONMENT_CITY,
        ENVIRONMENT_MOUNTAINS,
        ENVIRONMENT_QUARRY,
        ENVIRONMENT_PLAIN,
        ENVIRONMENT_PARKINGLOT,
        ENVIRONMENT_SEWERPIPE,
        ENVIRONMENT_UNDERWATER,
        ENVIRONMENT_DRUGGED,
        ENVIRONMENT_DIZZY,
        ENVIRONMENT_PSYCHOTIC,
        ENVIRONMENT_MUSIC_PUB
    }
}
