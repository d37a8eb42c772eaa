using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core{ 
	#region HandlerDescriptor  
	/// <summary>
	/// A descriptor for locating and instantiating ClientModule classes.
	/// </summary>
	public class HandlerDescriptor
	{
		#region Fields
		/// <summary>
		/// Holds the list of modules that the matching handler should be able to handle.
		/// </summary>
		private List<string> _modulesToHandle;

		/// <summary>
		/// Holds a string representing the name of the ClientModule assembly.
		/// </summary>
		private string _assemblyName;

        /// <summary>
        /// Holds a string representing the name of the ClientModule class type.
        /// </summary>
        private string _typeName;

		/// <summary>
		/// Holds a string that uniquely identifies the ClientModule descriptor.
		/// </summary>
		private string _uniqueID;

		/// <summary>
		/// Holds a value indicating if the descriptor should add the specified module to an existing handler.
		/// </summary>
		private bool _addModulesToExisting;
		#endregion // Fields

		#region Properties

        /// <summary>
        /// Accessor for the <b>AssemblyName</b> Property.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return _assemblyName;
            }
        }

        /// <summary>
        /// Accessor for the <b>TypeName</b> Property.
        /// </summary>
        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

		/// <summary>
        /// Accessor for the <b>UniqueID</b> Property.
        /// </summary>
        public string UniqueID
        {
            get
            {
                return _uniqueID;
            }
        }

		/// <summary>
        /// Accessor for the <b>Assembly</b> Property.
        /// </summary>
		/// <remarks>Contains the Assembly that contains the ClientModule.</remarks>
        public Assembly Assembly { get; set; }

		/// <summary>
		/// Accessor for the <b>AddModulesToExistingHandler</b> Property.
		/// </summary>
		/// <remarks>Determines whether this handler adds modules to existing handlers it locates or only those handlers of the same type and not on the specified handler.</remarks>
		public bool AddModulesToExistingHandler
		{
			get { return _addModulesToExisting; }
			set { _addModulesToExisting = value; }
		}

		/// <summary>
		/// Determines whether the handler is in the list of modules that it is supposed to support.
		/// </summary>
		/// <param name="handle">The unique identifier of the module to located.</param>
		/// <returns>True if it is handled; otherwise, false.</returns>
		public bool CanHandle(string handle)
		{
			// Matching is exact and case-sensitive.
			foreach (string module in _modulesToHandle)
				if (module == handle)
					return true;

			return false;
		}

		/// <summary>
		/// Appends a new module to be handled by the loading module.
		/// </summary>
		/// <param name="moduleToHandle">The unique identifier of the module to be handled.</param>
		public void AddModuleToHandle(string moduleToHandle)
		{
			// Duplicates are not checked, so a module can appear more than once.
			_modulesToHandle.Add(moduleToHandle);
		}

        /// <summary>
        /// Gets the list of modules supported by this descriptor.
        /// </summary>
        public List<string> ModulesSupported
		{
			// The live list is returned, so changes made by callers affect CanHandle.
			get { return _modulesToHandle; }
		}
		#endregion // Properties

		#region Initialization and Destruction

		/// <summary>
		/// Creates a ClientModule descriptor out of the supplied arguments.
		/// </summary>
		/// <param name="assemblyName">The <b>AssemblyName</b> of the <see cref="IClientModule"/> object.</param>
		/// <param name="typeName">The <b>TypeName</b> of the <see cref="IClientModule"/> object.</param>
		/// <param name="friendlyName">The <b>UniqueID</b> of the <see cref="IClientModule"/> object.</param>
		/// <param name="modulesSupported">The complete list of modules that the client module supports.</param>
		public HandlerDescriptor(string assemblyName, string typeName, string friendlyName, List<string> modulesSupported)
		{
			_assemblyName = assemblyName;
			_typeName = typeName;
			_uniqueID = friendlyName;
			// Copies the supplied list, so later changes to the attribute's list do not reach this
			// descriptor. A null list throws.
			_modulesToHandle = new List<string>();

			foreach (string module in modulesSupported)
				_modulesToHandle.Add(module);
		}

		/// <summary>
		/// Creates a ClientModule descriptor out of the supplied arguments.
		/// </summary>
		/// <param name="assembly">The <b>Assembly</b> in which a <see cref="IClientModule"/> object resides.</param>
		/// <param name="typeName">The <b>TypeName</b> of a <see cref="IClientModule"/> object.</param>
		/// <param name="friendlyName">The <b>UniqueID</b> of a <see cref="IClientModule"/> object.</param>
		/// <param name="modulesSupported">The complete list of modules that the client module supports.</param>
		public HandlerDescriptor(Assembly assembly, string typeName, string friendlyName, List<string> modulesSupported) :
			this(assembly.FullName, typeName, friendlyName, modulesSupported)
		{
			// AssemblyName holds FullName here, but it is read only when Assembly is null.
			this.Assembly = assembly;
		}

		/// <summary>
        /// Creates an instance of a ClientModule object if able.
        /// </summary>
        public object CreateInstance()
        {
            try
            {
                if (this.Assembly == null)
                    Assembly = Assembly.LoadFile(AssemblyName);	// try and load the assembly

                return Assembly.CreateInstance(TypeName);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("HandlerDescriptor::CreateInstance()", Severity.FATALERROR, ex);
            }

            return null;
        }

		/// <summary>
		/// Creates a List of ClientModuleDescriptors from the given assembly.
		/// </summary>
		/// <param name="assembly">The Assembly from witch the attributes will be read.</param>
		/// <param name="assemblyName">The name of the assembly stored in each descriptor.</param>
		/// <returns>A List containing descriptors.</returns>
		public static List<HandlerDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
		{
			// A null assembly gives null, not an empty list.
			if (assembly == null)
				return null;

			List<HandlerDescriptor> descriptors = new List<HandlerDescriptor>();

			object[] clientModuleAttributes = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);

			if (clientModuleAttributes != null)
			{
				foreach (RegisterHandlerAttribute attribute in clientModuleAttributes)
				{
					object newClientModule = null;
					try
					{
						newClientModule = assembly.CreateInstance(attribute.TypeName);
					}
					catch
					{
						continue;
					}

					if (newClientModule != null)
					{
						IHandler clientModule = newClientModule as IHandler;
						if (clientModule != null)
						{
							HandlerDescriptor descriptor =
								new HandlerDescriptor(assemblyName, attribute.TypeName, clientModule.FriendlyName, attribute.ModulesSupported);
							// The flag is copied from the attribute, because the constructor does
							// not take it.
							descriptor.AddModulesToExistingHandler = attribute.AddModulesToExistingHandler;
							descriptors.Add(descriptor);

							// Release resources
							IDisposable disposable = clientModule as IDisposable;
							if (disposable != null)
								disposable.Dispose();
						}
					}
				}
			}
			return descriptors;
		}
		#endregion // Initialization and Destruction
	}
	#endregion // HandlerDescriptor
}
