/*
 * Reads the newest event with ID 1074 from the Windows System log once, when constructed, and
 * classifies it as a restart or a power-off by searching its XML text. PowerStatus then reports
 * that result. If no such event is found, or neither phrase appears in it, the status stays Non.
 * Any exception during the query is logged as fatal and also leaves the status at Non.
 */
using System;
using System.Security.Principal;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;

namespace SmartAudio.Core
{
    public class SmartAudioEventViewer
    {
        public enum PowerType { Non, Shutdown, Restart };

        private PowerType _statusPower;
        public PowerType PowerStatus
        {
            get { return _statusPower; }
        }

        public SmartAudioEventViewer()
        {
            try
            {
                // EventId = Power Off or Restart.

                // Query String ==> gets EventId = 1074 in System Log.
                string queryString =
                    "*[System/EventID=1074]";

                // Create instance of EventLogReader to read from the log.
                EventLogReader reader =
                    new EventLogReader(new EventLogQuery("System",
                        PathType.LogName, queryString));

                // Ensures EventLogReader is not null - EventLog exists.
                if (reader != null)
                {
                    reader.Seek(SeekOrigin.End, 0);

                    // Read the next event.
                    EventRecord eventdetail = reader.ReadEvent();

                    // Ensures eventdetail is not null - Event Exists.
                    if (eventdetail != null)
                    {
                        string xml = eventdetail.ToXml();

                        // Both checks lowercase the XML, so matching ignores case, and because
                        // "restart" is tested first, an event whose text holds both phrases counts
                        // as Restart.
                        if (xml.ToLower().Contains("restart"))
                        {
                            _statusPower = PowerType.Restart;
                        }
                        else if (xml.ToLower().Contains("power off"))
                        {
                            _statusPower = PowerType.Shutdown;
                        }
                    }
                }
                // The status is logged on every successful pass, including when it is still Non.
                SmartAudioLog.Log("SmartAudioEventViewer::SmartAudioEventViewer", Severity.INFORMATION, "PowerStatus =" + _statusPower);
            }
            catch (Exception err)
            {
                SmartAudioLog.Log("SmartAudioEventViewer::SmartAudioEventViewer", Severity.FATALERROR, "Failed to initialize  SmartAudioEventViewer", err);
            }
        }
    }
}
