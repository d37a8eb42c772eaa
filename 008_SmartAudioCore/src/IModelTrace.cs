using System;

namespace SmartAudio.Core
{
    /// <summary>
    /// Model trace interface
    /// </summary>
    public interface IModelTrace
    {
        /// <summary>
        /// Trace a Location, Severity and Message
        /// </summary>
        /// <param name="location">Location where the error occured, e.g. Class name and Function name</param>
        /// <param name="severity">Severity/Type of the error</param>
        /// <param name="message">Additional description of the error</param>
        void Trace(string location,                    // Where
            Severity severity,                        // What Category
            string message);			             // Additional Info

        /// <summary>
        /// Trace a Location, Severity and information about Exception
        /// </summary>
        /// <param name="location">Location where the error occured, e.g. Class name and Function name</param>
        /// <param name="severity">Severity/Type of the error</param>
        /// <param name="e">Exception information</param>
        void Trace(string location,                    // Where
            Severity severity,                        // What Category
            Exception e);		                     // Additional Info

        /// <summary>
        /// Trace a Location, Severity, Message and information about Exception
        /// </summary>
        /// <param name="location">Location where the error occured, e.g. Class name and Function name</param>
        /// <param name="severity">Severity/Type of the error</param>
        /// <param name="Message">Additional description of the error</param>
        /// <param name="e">Exception information</param>
        void Trace(string location,                    // Where
            Severity severity,                        // What Category
            string Message,                           // Additional Info
            Exception e);		                     // Exception

        /// <summary>
        /// Trace a Location, Severity and Message details
        /// </summary>
        /// <param name="location">Location where the error occured, e.g. Class name and Function name</param>
        /// <param name="severity">Severity/Type of the error</param>
        /// <param name="Message">Additional description of the error - formatted messages</param>
        /// <param name="args">Arguments</param>
        void Trace(string location,                    // Where
            Severity severity,                        // What Category
            string Message,                           // Additional Info
            params object[] args);			         // Additional Info;

        /// <summary>
        /// Trace the specified message.
        /// </summary>
        /// <param name="Message">Additional description of the error</param>
        void Trace(string Message);			         // Additional Info
    }
}
