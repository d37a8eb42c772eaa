/*
 * Records where a loadable type lives (an assembly and a type name) together with an identifier,
 * and creates instances of that type by reflection on demand. Unless the Assembly constructor
 * supplied the assembly, the first CreateInstance call loads it from AssemblyName with
 * Assembly.LoadFile and reuses it afterwards. CreateClientModuleDescriptors builds one descriptor
 * per usable RegisterHandlerAttribute on an assembly and uses each handler's FriendlyName as the
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using CxHDAudioAPILib;

namespace SmartAudio.Core
{
    public class ClientModuleDescriptor
    {
        private string _assemblyName;
        private string _typeName;
        private string _uniqueID;

        public string AssemblyName
        {
            get
            {
                return _assemblyName;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

        public string UniqueID
        {
            get
            {
                return _uniqueID;
            }
        }

        public Assembly Assembly { get; set; }

        // constructor
        public ClientModuleDescriptor(string assemblyName, string typeName, string uniqueID)
        {            
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = uniqueID;
        }

        /// <summary>
        /// The chained constructor first stores the assembly's FullName, and this line then
        /// replaces it with the file Location, so here AssemblyName is a path.
        /// </summary>
        public ClientModuleDescriptor(Assembly assembly, string typeName, string uniqueID)
            : this(assembly.FullName, typeName, uniqueID)
        {
            Assembly = assembly;
            _assemblyName = assembly.Location;
        }        

        /// <summary>
        /// Returns null when the type name is not found, because Assembly.CreateInstance returns
        /// null, or when loading or construction throws, which is logged.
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
            catch (Exception e)
            {
                SmartAudioLog.Log("ClientModuleDescriptor::CreateInstance()", Severity.FATALERROR, "Failed to create " + TypeName + "  ", e);
            }

            return null;
        }

        /// <summary>
        /// Loads the assembly the same way, but the arguments select which constructor runs; type
        /// name matching is case-sensitive.
        /// </summary>
        public object CreateInstance(params object[] arguments)
        {            
            try
            {
                if (Assembly == null)
                {
                    Assembly = Assembly.LoadFile(AssemblyName);
                }

                return Assembly.CreateInstance(TypeName, false, System.Reflection.BindingFlags.Default, null, arguments, null, null);
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("ClientModuleDescriptor::CreateInstance()", Severity.FATALERROR, "Failed to create " + TypeName + "  ", e);
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, for a null assembly. Each registered type is
        /// constructed once just to read IHandler.FriendlyName; a type is skipped if its
        /// construction throws, returns null or does not implement IHandler.
        /// </summary>
        public static List<ClientModuleDescriptor> CreateClientModuleDescriptors(Assembly assembly, string assemblyName)
        {
            if (assembly == null)
            {
                return null;
            }

            List<ClientModuleDescriptor> clientModuleDescriptors = new List<ClientModuleDescriptor>();
            object[] maps = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);
            if (maps != null)
            {
                foreach (RegisterHandlerAttribute item in maps)
                {
                    object instance = null;

                    try
                    {
                        instance = assembly.CreateInstance(item.TypeName);
                    }
                    catch
                    {
                        continue;
                    }

                    if (instance != null)
                    {
                        var clientModule = instance as Interfaces.IHandler;
                        if (clientModule != null)
                        {
                            // The descriptor gets the caller's assemblyName and no Assembly, so
                            // its later CreateInstance loads the file with Assembly.LoadFile,
                            // which requires an absolute path.
                            ClientModuleDescriptor clientModuleDescriptor = new ClientModuleDescriptor(assemblyName, item.TypeName, clientModule.FriendlyName);

                            clientModuleDescriptors.Add(clientModuleDescriptor);

                            // Only IHandler probe instances reach this point, so an instance that
                            // is not an IHandler is dropped without being disposed.
                            IDisposable disposableClientModule = instance as IDisposable;

                            // dispose
                            if (disposableClientModule != null)
                            {
                                disposableClientModule.Dispose();
                            }
                        }
                    }
                }
            }

            return clientModuleDescriptors;
        }
    }
}
