using System;

namespace SmartAudio.Core
{
	/// <summary>
	/// The Register Application Client Attribute instructs the <see cref=""NotificationAreaClient""/> to load the named ApplicationClient.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class RegisterApplicationClientAttribute : Attribute
	{
		/// <summary>
		/// Holds the <b>TypeName</b> of the listed ApplicationClient.
		/// </summary>
		private string _typeName;

		/// <summary>
		/// Holds the <b>UniqueID</b> of the listed ApplicationClient.
		/// </summary>
		private string _appName;

		/// <summary>
		/// Creates a ApplicationClient Attribute using the given TypeName, Unique ID (The UniqueID of the app) and the AppName
		/// </summary>
		/// <param name="typeName">The TypeName that will be created for the ViewModelClient</param>
		/// <param name="appName">The Unique ID of the client.</param>
		public RegisterApplicationClientAttribute(string typeName, string appName) 
		{
			// The app name is stored as given; no check is made here for null or uniqueness.
			this._typeName = typeName; 
			this._appName = appName; 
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
		/// Accessor for the <b>AppName</b> Property.
		/// </summary>
		public string AppName
		{
			get
			{
				return _appName;
			}
		}
	}
}
