/*
 * Wraps the audio factory's LED get and set calls for the endpoint chosen by isPlaybackEndpoint.
 * Any exception is caught and logged with FATALERROR severity, so no failure reaches the caller.
 */
using System;

using CxHDAudioAPILib;
using CxUtilSvcLib;

namespace SmartAudio.Core
{
    public class LedUtil
    {
        CxHDAudioFactory _audioFactory;
        public LedUtil(CxHDAudioFactory audioFactory)
        {
            _audioFactory = audioFactory;
        }

        public void SetLEDStatus(bool isPlaybackEndpoint, bool ledStatus)
        {
            try
            {
                // A failure is only logged, and the caller gets no sign that the LED state did not
                // change.
                _audioFactory.SetLEDStatus(isPlaybackEndpoint, ledStatus);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("LedUtil::SetLEDStatus",
                                Severity.FATALERROR,
                                "Failed to Set LED status ",
                                e);
            }
        }

        public bool GetLEDStatus(bool isPlaybackEndpoint)
        {
            bool ledStatus = false;
            try
            {
                ledStatus = _audioFactory.GetLEDStatus(isPlaybackEndpoint);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("LedUtil::GetLEDStatus",
                                Severity.FATALERROR,
                                "Failed to Get LED status ",
                                e);

                // A failure returns false, the same value as an LED that is off, so callers cannot
                // tell the two apart.
                return false;
            }

            return ledStatus;
        }
    }
}
