/*
 * Describes a feature handler type by assembly, type name and unique ID so that it can be created
 * later by reflection. CreateHandlerDescriptors scans an assembly's RegisterHandlerAttribute
 * entries and creates a probe instance of each named type. It keeps a descriptor only for types
 * implementing IHandler. CreateInstance loads the assembly from AssemblyName as a file path when
 * no Assembly is held, caches it, and creates the type.
 */
using System;
using System.Reflection;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core
{
    /// <summary>
    /// features are exported by creating FeatureFactories and providing the information necessary to create them from the providers
    /// </summary>
    public class FeatureFactoryDescriptor
    {
        #region data members

        private string _assemblyName;
        private string _typeName;
        private string _uniqueID;

        #endregion

        #region properties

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

        public Assembly Assembly
        {
            get;
            set;
        }
        #endregion

        #region constructors

        public FeatureFactoryDescriptor(string assemblyName, string typeName, string uniqueID)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = uniqueID;
        }

        /// <summary>
        /// Stores the full display name as AssemblyName and keeps the assembly itself, so
        /// CreateInstance never loads from AssemblyName, which is not a file path here.
        /// </summary>
        public FeatureFactoryDescriptor(Assembly assembly, string typeName, string uniqueID)
            : this(assembly.FullName, typeName, uniqueID)
        {
            Assembly = assembly;
        }

        #endregion

        #region methods

        /// <summary>
        /// Logs and returns null on any load or creation failure; Assembly.CreateInstance also
        /// returns null when the type name is not found. The loaded assembly is cached on the first
        /// call.
        /// </summary>
        public object CreateInstance()
        {
            try
            {
                if (Assembly == null)
                {
                    Assembly = Assembly.LoadFile(AssemblyName);
                }

                return Assembly.CreateInstance(TypeName);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("FeatureFactoryDescriptor::CreateInstance()", Severity.FATALERROR, ex);
            }

            return null;
        }

        /// <summary>
        /// Returns null only for a null assembly; otherwise it returns a list, which may be empty.
        /// Descriptors are built from assemblyName with no Assembly set, so each one's first
        /// CreateInstance call loads the assembly from that path.
        /// </summary>
        public static System.Collections.Generic.List<FeatureFactoryDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
        {
            if (assembly == null)
            {
                return null;
            }

            System.Collections.Generic.List<FeatureFactoryDescriptor> handlerDescriptors = new System.Collections.Generic.List<FeatureFactoryDescriptor>();

            try
            {
                object[] attributes = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);
                if (attributes != null)
                {
                    foreach (RegisterHandlerAttribute att in attributes)
                    {
                        object inst = null;

                        try
                        {
                            // A type that fails to construct is skipped without logging.
                            inst = assembly.CreateInstance(att.TypeName);
                        }
                        catch
                        {
                            continue;
                        }

                        if (inst != null)
                        {
                            if (inst is IHandler)
                            {
                                FeatureFactoryDescriptor desc = new FeatureFactoryDescriptor(assemblyName, att.TypeName, att.UniqueID);
                                handlerDescriptors.Add(desc);

                                // The probe instance only proves the type is an IHandler, so it is
                                // disposed when it supports that.
                                IDisposable disposable = inst as IDisposable;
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
                SmartAudioLog.Log("FeatureFactoryDescriptor::CreateHandlerDescriptors()", Severity.FATALERROR, ex);
            }

            return handlerDescriptors;
        }

        #endregion
    }
}
