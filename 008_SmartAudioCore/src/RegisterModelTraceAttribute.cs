/*
 * A repeatable assembly-level attribute that records a trace type name and an identifier; the
 * constructor's appName argument is what UniqueID returns.
 */
using System;


namespace SmartAudio.Core
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class RegisterModelTraceAttribute : Attribute
    {
        private string _typeName;
        private string _uniqueID;

        public RegisterModelTraceAttribute(string typeName, string appName)
        {
            _typeName = typeName;
            _uniqueID = appName;
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        public string UniqueID
        {
            get { return _uniqueID; }
        }

    }
}
