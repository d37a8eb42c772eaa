/*
 * Every Log overload hands its parts to Write, and the parts an overload lacks are filled in
 * there: a missing location or message becomes empty text, and the overloads without a severity
 * use Information for text alone and Error for an exception. Write builds one line and passes it
 * to Trace.WriteLine. That line holds the local time to the millisecond, the severity's name, the
 * location and the message, plus the exception's full text when there is one.
 */
using System;
using System.Diagnostics;

namespace SmartAudio.Core
{
    /// <summary>
    /// The program's log: each entry (time, location, severity, text or exception) is written to
    /// System.Diagnostics.Trace, where any registered trace listener picks it up.
    /// </summary>
    public static class SmartAudioLog
    {
        public static void Log(string location, Severity severity, string message)
        {
            Write(location, severity, message, null);
        }

        public static void Log(string location, Severity severity, Exception exception)
        {
            Write(location, severity, null, exception);
        }

        public static void Log(string location, Severity severity, string message, Exception exception)
        {
            Write(location, severity, message, exception);
        }

        public static void Log(Severity severity, string message)
        {
            Write(null, severity, message, null);
        }

        public static void Log(Severity severity, Exception exception)
        {
            Write(null, severity, null, exception);
        }

        public static void Log(Severity severity, string message, Exception exception)
        {
            Write(null, severity, message, exception);
        }

        public static void Log(string location, Exception exception)
        {
            Write(location, Severity.Error, null, exception);
        }

        public static void Log(string message)
        {
            Write(null, Severity.Information, message, null);
        }

        public static void Log(Exception exception)
        {
            Write(null, Severity.Error, null, exception);
        }

        /// <summary>
        /// Formats one entry and hands it to Trace; a failure while logging is swallowed.
        /// </summary>
        private static void Write(string location, Severity severity, string message, Exception exception)
        {
            try
            {
                // The severity prints under its own enum name, so Error and ERROR read
                // differently. For example, Log(Severity.Info, "ready") has a null location and
                // gives "<time> Info : ready".
                string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + severity.ToString()
                               + " " + (location ?? string.Empty) + ": " + (message ?? string.Empty);

                if (exception != null)
                {
                    // Exception.ToString adds the exception type, message, stack trace and any
                    // inner exceptions.
                    entry += " Exception : " + exception.ToString();
                }

                Trace.WriteLine(entry);
            }
            catch (Exception)
            {
            }
        }
    }
}
