using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core{ 
	#region ClientModuleDescriptor  
	/// <summary>
	/// A descriptor for locating and instanciating ClientModule classes.
	/// </summary>
	public class ClientModuleDescriptor
	{
		/// <summary>
		/// Holds a string representing the name of the ClientModule assembly.
		/// </summary>
		private string _assemblyName;
		public string AssemblyName
		{
			get
			{
				return _assemblyName;
			}
		}

		/// <summary>
		/// Holds a string representing the name of the ClientModule class type.
		/// </summary>
		private string _typeName;
		public string TypeName
		{
			get
			{
				return _typeName;
			}
		}

		/// <summary>
		/// Holds a string that uniquely identifies the ClientModule descriptor.
		/// </summary>
		private string _uniqueID;
		public string UniqueID
		{
			get
			{
				return _uniqueID;
			}
		}

		/// <summary>
		/// Contains the Assembly that contains the ClientModule.
		/// </summary>
		public Assembly Assembly { get; set; }

		/// <summary>
		/// Creates a ClientModule descriptor out of the supplied arguments.
		/// </summary>
		/// <param name="assemblyName">The <b>AssemblyName</b> of the <see cref="IClientModule"/> object.</param>
		/// <param name="typeName">The <b>TypeName</b> of the <see cref="IClientModule"/> object.</param>
		/// <param name="uniqueID">The <b>UniqueID</b> of the <see cref="IClientModule"/> object.</param>
		public ClientModuleDescriptor(string assemblyName, string typeName, string uniqueID)
		{
			this._assemblyName = assemblyName;
			this._typeName = typeName;
			this._uniqueID = uniqueID;
		}

		/// <summary>
		/// Creates a ClientModule descriptor out of the supplied arguments.
		/// </summary>
		/// <param name="assembly">The <b>Assembly</b> in which a <see cref="IClientModule"/> object resides.</param>
		/// <param name="typeName">The <b>TypeName</b> of a <see cref="IClientModule"/> object.</param>
		/// <param name="uniqueID">The <b>UniqueID</b> of a <see cref="IClientModule"/> object.</param>
		public ClientModuleDescriptor(Assembly assembly, string typeName, string uniqueID) : 
			this(assembly.FullName, typeName, uniqueID)
		{  
			this.Assembly = assembly;
            // This replaces the FullName set by the chained constructor with the file path, so
            // LoadFile works if Assembly is later cleared.
            _assemblyName = assembly.Location;
		}

		/// <summary>
		/// Creates an instance of a ClientModule object if able.
		/// </summary>
		public object CreateInstance()
		{
			try
			{
				if (this.Assembly == null)
					// try and load the assembly
					Assembly = Assembly.LoadFile(AssemblyName);

				return Assembly.CreateInstance(TypeName);
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("ClientModuleDescriptor::CreateInstance()", Severity.FATALERROR, "Failed to create " + TypeName + "  ", ex);
			}

			return null;
		}
		/// <summary>
		/// Creates an instance of a ClientModule object, using the specified arguments.
		/// </summary>
		/// <param name="arguments">Arguments to pass to the constructor.</param>
		public object CreateInstance(params object[] arguments)
		{
			try
			{
				if (this.Assembly == null)
					// try and load the assembly
					Assembly = Assembly.LoadFile(AssemblyName);

				// Binds a constructor that matches the given arguments; a failure to match is
				// logged and gives null.
				return Assembly.CreateInstance(TypeName, false, BindingFlags.Default,
					null, arguments, null, null);
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("ClientModuleDescriptor::CreateInstance()", Severity.FATALERROR, "Failed to create " + TypeName + "  ", ex);
			}

			return null;
		}

		/// <summary>
		/// Creates a List of ClientModuleDescriptors from the given assembly.
		/// </summary>
		/// <param name="assembly">The Assembly from witch the attributes will be read.</param>
		/// <param name="assemblyName">The name of the assembly stored in each descriptor.</param>
		/// <returns>A List containing descriptors.</returns>
		public static List<ClientModuleDescriptor> CreateClientModuleDescriptors(Assembly assembly, string assemblyName)
		{
			if (assembly == null)
				return null;

			List<ClientModuleDescriptor> descriptors = new List<ClientModuleDescriptor>();

			// Unlike the feature factory version, this method has no outer try, so only instance
			// creation is guarded.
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
							// The descriptor's UniqueID is the instance's FriendlyName, not the
							// attribute's UniqueID.
							ClientModuleDescriptor descriptor =
								new ClientModuleDescriptor(assemblyName, attribute.TypeName, clientModule.FriendlyName);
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
	}
	#endregion // ClientModuleDescriptor
	/// <summary>
	/// The Register Client Module Attribute instructs the <see cref=""NotificationAreaClient""/> to load the named ClientModuleHandler.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class RegisterClientModuleAttribute : Attribute
	{
		/// <summary>
		/// Holds the <b>TypeName</b> of the listed ClientModuleHandler.
		/// </summary>
		private string _typeName;

		/// <summary>
		/// Holds the <b>UniqueID</b> of the listed ClientModuleHandler.
		/// </summary>
		private string _uniqueID;

		/// <summary>
		/// Creates a ApplicationClient Attribute using the given TypeName, Unique ID (The UniqueID of the app) and the AppName
		/// </summary>
		/// <param name="typeName">The TypeName that will be created for the ViewModelClient</param>
		/// <param name="appName">The Unique ID of the client.</param>
		public RegisterClientModuleAttribute(string typeName, string appName) 
		{
			this._typeName = typeName; 
			this._uniqueID = appName; 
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
	}
}
