/*
 * Describes handler types so they can be created on demand and matched to module names.
 * CreateHandlerDescriptors reads RegisterHandlerAttribute entries from an assembly and builds one
 * probe instance per entry to read its friendly name, which becomes the descriptor's UniqueID. It
 * then stores only names and module lists in the descriptor. Later, CreateInstance makes a real
 * handler from that descriptor, loading the assembly from AssemblyName first if no Assembly object
 * is held. Callers pick a descriptor by calling CanHandle with a module name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SmartAudio.Core.Interfaces;


namespace SmartAudio.Core
{
    /****************************************************************************
     * This class descibes a handler in providing information so that a handler
     * can be created on demand. Its based on the idea of prototype pattern.
     * **************************************************************************/
    public class HandlerDescriptor
    {
        //A handler can handle multiple modules, (module relates to the type of operation to be performed).
        private List<string> _modulesToHandle;

        //The full qualified name of the assembly which contains the handler.
        private string _assemblyName;

        //The full qualified name of the handler class which implements IHandler interface.
        private string _typeName;

        //A unique id associated with the handler. It could the same as the type name if there is only one instance that can be created for the handler.
        private string _uniqueID;
        /// <summary>
        /// Copied from the registering attribute in CreateHandlerDescriptors.
        /// </summary>
        private bool _addModulesToExisting;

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
                return _typeName; ;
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

        public bool AddModulesToExistingHandler
        {
            get { return _addModulesToExisting; }
            set { _addModulesToExisting = value; }
        }
        /// <summary>
        /// Uses exact, case-sensitive string equality, so "Audio" does not match "audio"; an empty
        /// module list always returns false.
        /// </summary>
        public bool CanHandle(string handle)
        {
            foreach (string module in _modulesToHandle)
            {
                if (module == handle)
                {
                    return true;
                }
            }
            return false;
        }
        public void AddModuleToHandle(string moduleToHandle)
        {
            _modulesToHandle.Add(moduleToHandle);
        }
        /// <summary>
        /// Returns the internal list itself, so changes a caller makes to it change what CanHandle
        /// answers.
        /// </summary>
        public List<string> ModulesSupported
        {
            get
            {
                return _modulesToHandle;
            }
        }
        /// <summary>
        /// The modules are copied into a new list, so later edits to the caller's list do not reach
        /// this descriptor; friendlyName is stored as the UniqueID.
        /// </summary>
        public HandlerDescriptor(string assemblyName, string typeName, string friendlyName, List<string> modulesSupported)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = friendlyName;
            _modulesToHandle = new List<string>();
            foreach (string module in modulesSupported)
            {
                _modulesToHandle.Add(module);
            }
        }

        /// <summary>
        /// AssemblyName becomes the assembly's full display name rather than a file path, so the
        /// Assembly object set here is what lets CreateInstance skip Assembly.LoadFile.
        /// </summary>
        public HandlerDescriptor(Assembly assembly, string typeName, string friendlyName, List<string> modulesSupported)
            : this(assembly.FullName, typeName, friendlyName, modulesSupported)
        {
            this.Assembly = assembly;
        }

        /// <summary>
        /// Returns null either when loading or construction fails, after the failure is logged as
        /// fatal, or when Assembly.CreateInstance cannot find TypeName.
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
                SmartAudioLog.Log("HandlerDescriptor::CreateInstance()", Severity.FATALERROR, ex);
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, for a null assembly. The descriptors store the
        /// assemblyName argument, so CreateInstance later loads the assembly from that path.
        /// </summary>
        public static List<HandlerDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
        {
            if (assembly == null)
            {
                return null;
            }

            List<HandlerDescriptor> descriptors = new List<HandlerDescriptor>();

            object[] attributes = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);
            if (attributes != null)
            {
                foreach (RegisterHandlerAttribute attr in attributes)
                {
                    object obj = null;
                    // A type whose construction throws is skipped without logging, and the
                    // remaining attributes are still processed.
                    try
                    {
                        obj = assembly.CreateInstance(attr.TypeName);
                    }
                    catch
                    {
                        continue;
                    }
                    if (obj != null)
                    {
                        IHandler handler = obj as IHandler;
                        if (handler != null)
                        {
                            HandlerDescriptor descriptor = new HandlerDescriptor(assemblyName, attr.TypeName, handler.FriendlyName, attr.ModulesSupported);
                            descriptor.AddModulesToExistingHandler = attr.AddModulesToExistingHandler;
                            descriptors.Add(descriptor);
                            // The probe instance exists only to read FriendlyName, so it is
                            // disposed here; CreateInstance builds the instance that is actually
                            // used.
                            IDisposable dispose = obj as IDisposable;
                            if (dispose != null)
                            {
                                dispose.Dispose();
                            }
                        }
                    }
                }
            }
            return descriptors;
        }
    }
}
