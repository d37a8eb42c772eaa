using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace SmartAudio.Core
{ 
  #region LocalizableStringTableDescriptor  
  /// <summary>
  /// A descriptor for locating and instantiating Localizable String Table classes.
  /// </summary>
  public class LocalizableStringTableDescriptor
  {
    /// <summary>
    /// Holds a string representing the name of the Localizable String Table assembly.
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
    /// Holds a string representing the name of the Localizable String Table class type.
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
    /// Holds a string that uniquely identifies the Localizable String Table descriptor.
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
    /// Contains the Assembly that contains the Localizable String Table.
    /// </summary>
    public Assembly Assembly { get; set; }

    /// <summary>
    /// Creates a Localizable String Table descriptor out of the supplied arguments.
    /// </summary>
    /// <param name="assemblyName">The <b>AssemblyName</b> of the <see cref="LocalizableStringTable"/> object.</param>
    /// <param name="typeName">The <b>TypeName</b> of the <see cref="LocalizableStringTable"/> object.</param>
    /// <param name="uniqueID">The <b>UniqueID</b> of the <see cref="LocalizableStringTable"/> object.</param>
    public LocalizableStringTableDescriptor(string assemblyName, string typeName, string uniqueID)
    {
      // The assembly name is stored as given. CreateInstance later passes it to Assembly.LoadFile,
      // which needs a path, not a display name.
      this._assemblyName = assemblyName;
      this._typeName = typeName;
      this._uniqueID = uniqueID;
    }

    /// <summary>
    /// Creates a Localizable String Table descriptor out of the supplied arguments.
    /// </summary>
    /// <param name="assembly">The <b>Assembly</b> in which the <see cref="LocalizableStringTable"/> object resides.</param>
    /// <param name="typeName">The <b>TypeName</b> of the <see cref="LocalizableStringTable"/> object.</param>
    /// <param name="uniqueID">The <b>UniqueID</b> of the <see cref="LocalizableStringTable"/> object.</param>
    public LocalizableStringTableDescriptor(Assembly assembly, string typeName, string uniqueID) : 
      this(assembly.FullName, typeName, uniqueID)
    {  
      // The assembly-based constructor stores FullName as AssemblyName. Once Assembly is set it is
      // used directly, and the name is never loaded.
      this.Assembly = assembly;
    }

    /// <summary>
    /// Creates an instance of a Localizable String Table object if able.
    /// </summary>
    public object CreateInstance()
    {
      try
      {
        // The assembly is loaded from AssemblyName only on first use and then cached in Assembly.
        if (this.Assembly == null)
          // try and load the assembly
          Assembly = Assembly.LoadFile(AssemblyName);

        // Returns null if the type is not found, the same as when loading fails and the error is
        // logged.
        return Assembly.CreateInstance(TypeName);
      }
      catch (Exception ex)
      {
        SmartAudioLog.Log("LocalizableStringTableDescriptor::CreateInstance()", Severity.FATALERROR, ex);
      }

      return null;
    }
  }
  #endregion // LocalizableStringTableDescriptor
  /// <summary>
  /// The Register Localizable String Table Attribute instructs the <see cref=""NotificationAreaClient""/> to load the named LocalizableStringTable.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public class RegisterLocalizableStringTableAttribute : Attribute
  {
    /// <summary>
    /// Holds the <b>TypeName</b> of the listed LocalizableStringTable.
    /// </summary>
    private string _typeName;

    /// <summary>
    /// Holds the <b>UniqueID</b> of the listed LocalizableStringTable.
    /// </summary>
    private string _uniqueID;

    /// <summary>
    /// Creates a RegisterStringTable Attribute using the given TypeName, Unique ID (The UniqueID of the app) and the AppName
    /// </summary>
    /// <param name="typeName">typeName</param>
    /// <param name="uniqueID">uniqueID</param>
    public RegisterLocalizableStringTableAttribute(string typeName, string uniqueID) 
    {
      _typeName = typeName;
      _uniqueID = uniqueID;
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
