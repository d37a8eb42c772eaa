using System;
using System.Collections.Generic;
namespace SmartAudio.Core
{
	/// <summary>
	/// The Register Handler Attribute instructs the <see cref=""NotificationAreaClient""/> to load the named ClientModuleHandler.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class RegisterHandlerAttribute : Attribute
	{
		/// <summary>
		/// Holds the <b>TypeName</b> of the listed ClientModuleHandler.
		/// </summary>
		private string _typeName;

		/// <summary>
		/// Holds the list of modules supported by the handler.
		/// </summary>
		public List<string> _modulesSupported = new List<string>();

		/// <summary>
		/// Holds the <b>UniqueID</b> of the listed ClientModuleHandler.
		/// </summary>
		private string _uniqueID;

		/// <summary>
		/// Holds a value indicating whether or not the handler should add the newly found modules to an existing handler.
		/// </summary>
		private bool _addModulesToExisting;

		/// <summary>
		/// Creates a RegisterHandler Attribute using the given TypeName, Unique ID (The UniqueID of the app) and the AppName
		/// </summary>
		/// <param name="typeName">The TypeName that will be created for the ViewModelClient</param>
		/// <param name="uniqueID">The Unique ID of the client.</param>
		/// <param name="moduleSupport">The first module that the handler is able to support.</param>
		/// <param name="additionalModulesSupported">A list of modules that the handler is able to support.</param>
		public RegisterHandlerAttribute(string typeName, string uniqueID, string moduleSupport, params string[] additionalModulesSupported)
		{
			this._typeName = typeName;
			this._uniqueID = uniqueID;
			// The first module is required and is always at index 0, followed by any extra modules
			// in order.
			_modulesSupported.Add(moduleSupport);

			// A params array is null only if null is passed explicitly.
			if (additionalModulesSupported != null)
				foreach (string moduleToSupport in additionalModulesSupported)
					_modulesSupported.Add(moduleToSupport);
		}

		/// <summary>
		/// Creates a RegisterHandler Attribute using the given TypeName, Unique ID (The UniqueID of the app) and the AppName
		/// </summary>
		/// <param name="typeName">The TypeName that will be created for the ViewModelClient</param>
		/// <param name="uniqueID">The Unique ID of the client.</param>
		/// <param name="moduleSupport">The first module that the handler is able to support.</param>
		/// <param name="addtoExisting">Determines whether or not the handler should add the newly found modules to an existing handler.</param>
		/// <param name="additionalModulesSupported">A list of modules that the handler is able to support.</param>
		public RegisterHandlerAttribute(string typeName, string uniqueID, string moduleSupport, bool addtoExisting, params string[] additionalModulesSupported)
		{
			this._typeName = typeName;
			this._uniqueID = uniqueID;
			_modulesSupported.Add(moduleSupport);
			// The other constructor leaves this flag false.
			AddModulesToExistingHandler = addtoExisting;

			if (additionalModulesSupported != null)
				foreach (string moduleToSupport in additionalModulesSupported)
					_modulesSupported.Add(moduleToSupport);
		}

		/// <summary>
		/// Accessor for the <b>AddModulesToExistingHandler</b> Property.
		/// </summary>
		/// <remarks>Determines whether the handler should add it's modules to preexisting handlers it finds or only if a similar handler isn't already installed on the target.</remarks>
		public bool AddModulesToExistingHandler
		{
			get { return _addModulesToExisting; }
			set { _addModulesToExisting = value; }
		}

		/// <summary>
		/// Accessor for the <b>ModulesSupported</b> Property.
		/// </summary>
		public List<string> ModulesSupported
		{
			// The live list is returned, but HandlerDescriptor copies it when a descriptor is
			// built.
			get { return _modulesSupported; }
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
            set { _uniqueID = value; }
		}
	}
}
