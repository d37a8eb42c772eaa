/*
 * Names a type by assembly, type name and identifier, and creates instances of it on demand. If no
 * Assembly is set, CreateInstance first loads one with Assembly.LoadFile, which needs an absolute
 * file path. Any failure is logged and null is returned.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;

namespace SmartAudio.Core
{
    public class TypeDescriptor
    {
        string _assemblyName;
        string _typeName;
        string _uniqueID;

        public string AssemblyName
        {
            get { return _assemblyName; }
        }
        public string TypeName
        {
            get { return _typeName; }
        }
        public string UniqueID
        {
            get { return _uniqueID; }
        }

        public Assembly Assembly { get; set; }

        public TypeDescriptor(string assemblyName, string typeName, string uniqueID)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = uniqueID;
        }

        /// <summary>
        /// AssemblyName becomes the assembly's display name rather than a file path; Assembly is
        /// set here, so CreateInstance does not reach LoadFile unless Assembly is later set to
        /// null.
        /// </summary>
        public TypeDescriptor(Assembly assembly, string typeName, string uniqueID)
            : this(assembly.FullName, typeName, uniqueID)
        {
            Assembly = assembly;
        }

        public object CreateInstance()
        {
            try
            {
                if (Assembly == null)
                    Assembly = Assembly.LoadFile(AssemblyName);

                // Assembly.CreateInstance returns null when the type name is not found in the
                // assembly.
                return Assembly.CreateInstance(TypeName);
            }
            catch(Exception e)
            {
                SmartAudioLog.Log("ApplicationDescriptor::CreateInstance()",
                          Severity.FATALERROR,
                          e);
          
            }
            return null;
        }

    }
}
