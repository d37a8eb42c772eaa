// Stand-in for MaxxAudioWrapperLib, the Waves MaxxAudio engine's wrapper library: the engine's mode values.
namespace MaxxAudioWrapperLib
{
    /// <summary>
    /// The microphone beam-forming mode. The BF_ names are the same modes under the names the
    /// engine's capture side gives them.
    /// </summary>
    public enum eMaxxBeamMode
    {
        kMaxxBeamUnknown = 0,
        kMaxxBeamSingleSpeaker = 1,
        kMaxxBeamConferenceMode = 2,
        BF_SINGLE_SPEAKER = kMaxxBeamSingleSpeaker,
        BF_CONFERENCE = kMaxxBeamConferenceMode
    }

    /// <summary>
    /// The volume leveler's mode. The LM_ST_ names are the same modes under the names of the
    /// leveler's settings.
    /// </summary>
    public enum eLevelerMode
    {
        MAXXLEVELER_MODE_OFF = 0,
        MAXXLEVELER_MODE_NORMAL = 1,
        MAXXLEVELER_MODE_MIDNIGHT = 2,
        LM_ST_Actual = MAXXLEVELER_MODE_NORMAL,
        LM_ST_Night = MAXXLEVELER_MODE_MIDNIGHT
    }
}
