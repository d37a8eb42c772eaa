namespace SmartAudio.Core
{
    /// <summary>
    /// How serious a log entry is. The parts were written against several spellings of the
    /// same levels, so every name that a caller uses is listed.
    /// </summary>
    public enum Severity
    {
        FATALERROR,
        FatalError,
        CRITICAL_ERROR,
        UNEXPECTED,
        ERROR,
        Error,
        High,
        WARNING,
        Warning,
        Warn,
        Medium,
        Normal,
        INFORMATION,
        Information,
        Informational,
        INFORMATIONAL_VERBOSITY,
        Info,
        Message,
        Debug,
        Debug_Exceptions,
        Trace,
        Verbose
    }
}
