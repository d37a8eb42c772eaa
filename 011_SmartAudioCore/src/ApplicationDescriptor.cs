/*
 * Describes one handler type by its assembly, type name and ID, so the object can be built later.
 * CreateHandlerDescriptors probes an assembly's RegisterHandlerAttribute entries and returns
 * descriptors only for types that actually build an IHandler. CreateInstance loads the assembly if
 * it is not already held and then builds the type. Descriptors made by the factory hold only an
 * assembly name, so their first CreateInstance call goes through Assembly.LoadFile.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SmartAudio.Core.Interfaces;
using System.Xml.Serialization;

namespace SmartAudio.Core
{
    //! ApplicationDescrptor class maintains the details of a given application
    public class ApplicationDescriptor
    {
        private string _assemblyName;
        private string _typeName;
        private string _uniqueID;

        //! AssemblyName gets the assembly name of the given app        
        public string AssemblyName
        {
            get { return _assemblyName; }
        }

        //! TypeName gets the type name
        public string TypeName
        {
            get { return _typeName; }
        }

        //! UniqueID gets the UnqiueID of the app
        public string UniqueID
        {
            get { return _uniqueID; }
        }

        //! Assembly is the assembly realted to this app
        public Assembly Assembly
        {
            get;
            set;
        }

        //! See above definition for the above properties
        public ApplicationDescriptor(string assemblyName, string typeName, string uniqueID)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = uniqueID;
        }

        //! See above definition for the above properties
        public ApplicationDescriptor(Assembly assembly, string typeName, string uniqueID) :
            this(assembly.FullName, typeName, uniqueID)
        {
            // AssemblyName holds the assembly's full display name here, not a file path; because
            // Assembly is already set, CreateInstance never loads from that name.
            Assembly = assembly;
        }

        //! CreateInstance - creates an instance of the app represented by the object
        public object CreateInstance()
        {
            try
            {
                // Assembly.LoadFile expects an absolute file path, so AssemblyName must be one
                // when the descriptor came from the string constructor; the loaded assembly is
                // kept for later calls.
                if (Assembly == null)
                {
                    Assembly = Assembly.LoadFile(AssemblyName);
                }

                // Assembly.CreateInstance returns null when the type is not found, so callers get
                // null both in that case and after a logged exception.
                return Assembly.CreateInstance(TypeName);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("ApplicationDescriptor::CreateInstance()", Severity.FATALERROR, ex);
            }

            return null;
        }

        //!Factory method to create a app 
        public static List<ApplicationDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
        {
            if (assembly == null)
            {
                // A null assembly gives null, while an assembly with no matching attributes gives
                // an empty list.
                return null;
            }

            List<ApplicationDescriptor> ret = new List<ApplicationDescriptor>();

            try
            {
                object[] attributeArray = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);
                if (attributeArray != null)
                {
                    foreach (RegisterHandlerAttribute attribute in attributeArray)
                    {
                        object createdInstance = null;
                        // Each type is built only to test it; a type whose constructor throws is
                        // skipped and the loop goes on.
                        try
                        {
                            createdInstance = assembly.CreateInstance(attribute.TypeName);
                        }
                        catch
                        {
                            continue;
                        }

                        if (createdInstance != null)
                        {
                            IHandler handler = createdInstance as IHandler;

                            if (handler != null)
                            {
                                // The descriptor takes the caller's assemblyName rather than
                                // assembly.FullName, and that name is what CreateInstance later
                                // loads from.
                                ApplicationDescriptor descriptor = new ApplicationDescriptor(assemblyName,
                                                                                             attribute.TypeName,
                                                                                             attribute.UniqueID);

                                ret.Add(descriptor);

                                // The probe instance is discarded once its type is proven, and
                                // disposed first when it supports IDisposable.
                                IDisposable disposable = handler as IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error outside the per-type try ends the loop, but the descriptors gathered so
                // far are still returned.
                SmartAudioLog.Log("ApplicationDescriptor::CreateHandlerDescriptors()", Severity.FATALERROR, ex);
            }

            return ret;
        }
    }
}
