/*
 * Records a start tick count and a message at construction. It records an end tick count when
 * EndProfiling is called or the object is finalized. Environment.TickCount counts milliseconds
 * since system start.
 */
using System;

namespace SmartAudio.Core
{
    public class Profiler
    {
        #region " Vars "
        private long _startTime = 0;
        private long _endTime = 0;
        private string _message = null;
        #endregion

        #region " Construction "

        public Profiler(string message)
        {
            _startTime = Environment.TickCount;
            _message = message;
        }

        ~Profiler()
        {
            this.EndProfiling();
        }

        #endregion

        public void EndProfiling()
        {
            _endTime = Environment.TickCount;
        }

        public void DisplayProfileInfo()
        {
        }
    }
}
