using System;
using System.Reflection;

using SmartAudio.Core.Client;
using SmartAudio.Core;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core
{
    /// <summary>
    /// Tags a calling assembly to export a factory type for 
    /// dynamic loading. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class RegisterFeatureFactoryAttribute : Attribute
    {
        #region private values
        string _typeName = null;
        string _uniqueID = null;
        #endregion // end of private values

        /// <summary>
        /// The appName argument is stored and exposed as UniqueID.
        /// </summary>
        public RegisterFeatureFactoryAttribute(string typeName, string appName)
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
    }  // end of RegisterFeatureFactoryAttribute
} // end of namespace 
