/*
 * Declares the assembly-level attribute that records a loader's application name, type name and
 * GUID, read back from an assembly's metadata through reflection.
 */
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;
using System.Reflection;
using System;

namespace SmartAudio.Core
{
    #region RegisterBAMLLoader

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public class RegisterBAMLLoader : Attribute
    {
        private string _applicationName;
        private Guid _applicationGUID;

        private string _typeName;
        /// <summary>
        /// AllowMultiple is false, so an assembly carries at most one; a malformed guid string
        /// makes new Guid throw FormatException when the attribute is read.
        /// </summary>
        public RegisterBAMLLoader(string applicationName, string guid, string typeName)
        {
            _applicationName = applicationName;
            _applicationGUID = new Guid(guid);
            _typeName = typeName;
        }

        public string TypeName { get { return _typeName; } }
        public Guid TypeGUID { get { return _applicationGUID; } }
    }

    #endregion RegisterBAMLLoader
}
