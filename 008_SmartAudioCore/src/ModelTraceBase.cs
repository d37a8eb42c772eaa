/*
 * Formats trace entries of several shapes into one text line each and sends every line through
 * Trace(string). That method does nothing here, so any output depends on a subclass overriding it.
 * Overloads that take an exception follow their line with one extra Trace call for each exception
 * in the InnerException chain.
 */
using System;
using System.Diagnostics;

namespace SmartAudio.Core
{
    public class ModelTraceBase : SmartAudio.Core.IModelTrace
    {
        #region IModelTrace Members

        public virtual void Trace(string location, Severity severity, string message)
        {
            string traceMessage = location + ": " +
                                  "Severity : " + severity.ToString() +
                                  " Message : " + message;
            Trace(traceMessage);
        }

        public virtual void Trace(string location, Severity severity, Exception e)
        {
            string traceMessage = location + ": " +
                                  "Severity : " + severity.ToString() +
                                  " Exception : ";
            Trace(traceMessage);
            AddExceptionDetails(e);

        }

        public virtual void Trace(string location, Severity severity, string message, Exception e)
        {
            string traceMessage = location + ": " +
                                  "Severity : " + severity.ToString() +
                                  " Message : " + message +
                                  " Exception : ";

            Trace(traceMessage);
            AddExceptionDetails(e);
        }

        /// <summary>
        /// message is a composite format string filled from args, and a placeholder index with no
        /// matching argument makes String.Format throw a FormatException that is not caught here.
        /// </summary>
        public virtual void Trace(string location, Severity severity, string message, params object[] args)
        {
            string traceMessage = location + ": " +
                                  "Severity : " + severity.ToString() +
                                  " Args : " + String.Format(message, args);

            Trace(traceMessage);
        }

        public virtual void Trace(string lineOfText)
        {
        }

        #endregion

        /// <summary>
        /// Recurses down InnerException until it is null, outermost exception first. Any exception
        /// raised while tracing is swallowed, including the one from a null e, whose Message access
        /// throws before anything is traced.
        /// </summary>
        private void AddExceptionDetails(Exception e)
        {
            try
            {
                string exceptionMessage = String.Concat("Message : " + e.Message,
                    "\r\nSource ", e.Source, "\r\nStackTrace :", e.StackTrace);
                Trace(exceptionMessage);
                if (e.InnerException != null)
                {
                    AddExceptionDetails(e.InnerException);
                }
            }
            catch (Exception)//Can't Trace Exception
            {

            }
        }

    }
}
