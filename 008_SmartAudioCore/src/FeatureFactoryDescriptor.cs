using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core
{ 
  /// <summary>
  /// Every Fire_ method returns true when no handler is subscribed, so a veto comes only from a
  /// subscriber that returns false.
  /// </summary>
  public class FeatureFactoryBase : IFeatureFactory
  {
    public event AddingNewCategoryHandler OnAddingNewCategory;
    public event AddedNewCategoryHandler OnAddedNewCategory;

    public event AddingNewFeatureHandler OnAddingNewFeature;
    public event AddedNewFeatureItemHandler OnAddedNewFeature;
    public event RemovingNewFeatureHandler OnRemovingNewFeature;
    public event RemovedNewFeatureHandler OnRemovedNewFeature;

    public event AddedFirstFeatureItemHandler OnAddFirstFeatureItem;
    public event AddedLastFeatureItemHandler OnAddedLastFeatureItem;

    public event AddingFirstFeatureItemHandler OnAddingFirstFeatureItem;
    public event AddingLastFeatureItemHandler OnAddingLastFeatureItem;

    public bool FinishedAddingFeatures
    {
        get;
        set;
    }

    public bool Fire_AddingNewCategory(Client.AudioClientCategory category, Interfaces.IClientManager clientManager)
    {
      // Only the last subscriber's result is returned when several are attached to the event.
      return OnAddingNewCategory == null || OnAddingNewCategory(category, clientManager);
    }

    public bool Fire_AddedNewCategory(Client.AudioClientCategory category, Interfaces.IClientManager clientManager)
    {
      return OnAddedNewCategory == null || OnAddedNewCategory(category, clientManager);
    }

    public bool Fire_AddingNewFeature(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddingNewFeature == null || OnAddingNewFeature(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_AddedNewFeatureItem(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddedNewFeature == null || OnAddedNewFeature(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_AddedFirstFeatureItem(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddFirstFeatureItem == null || OnAddFirstFeatureItem(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_AddedLastFeatureItem(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddedLastFeatureItem == null || OnAddedLastFeatureItem(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_AddingFirstFeatureItem(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddingFirstFeatureItem == null || OnAddingFirstFeatureItem(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_AddingLastFeatureItem(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnAddingLastFeatureItem == null || OnAddingLastFeatureItem(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_RemovingNewFeature(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnRemovingNewFeature == null || OnRemovingNewFeature(category, audioClient, parentItem, clientManager);
    }

    public bool Fire_RemovedNewFeature(Client.AudioClientCategory category, Interfaces.IAudioClient audioClient, Interfaces.IAudioClient parentItem, Interfaces.IClientManager clientManager)
    {
      return OnRemovedNewFeature == null || OnRemovedNewFeature(category, audioClient, parentItem, clientManager);
    }
  }

  #region FeatureFactoryDescriptor  
  /// <summary>
  /// A descriptor for locating and instanciating ClientModule classes.
  /// </summary>
  public class FeatureFactoryDescriptor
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
    public FeatureFactoryDescriptor(string assemblyName, string typeName, string uniqueID)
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
    public FeatureFactoryDescriptor(Assembly assembly, string typeName, string uniqueID) : 
      this(assembly.FullName, typeName, uniqueID)
    {  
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
          // try and load the assembly
          Assembly = Assembly.LoadFile(AssemblyName);

        return Assembly.CreateInstance(TypeName);
      }
      catch (Exception ex)
      {
        SmartAudioLog.Log("FeatureFactoryDescriptor::CreateInstance()", Severity.FATALERROR, ex);
      }

      return null;
    }
    /// <summary>
    /// Creates a List of ClientModuleDescriptors from the given assembly.
    /// </summary>
    /// <param name="assembly">The Assembly from witch the attributes will be read.</param>
    /// <param name="assemblyName">The name of the assembly stored in each descriptor.</param>
    /// <returns>A List containing descriptors.</returns>
    public static List<FeatureFactoryDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
    {
      // A null assembly gives null, not an empty list, so callers must check for both.
      if (assembly == null)
        return null;
      List<FeatureFactoryDescriptor> descriptors = new List<FeatureFactoryDescriptor>();
      try
      {

        // Any exception is caught below and logged, and the list built so far is returned.
        object[] clientModuleAttributes = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);

        if (clientModuleAttributes != null)
        {
            foreach (RegisterHandlerAttribute attribute in clientModuleAttributes)
            {
                object newClientModule = null;

                try
                {
                    // A temporary instance is created only to check that it implements IHandler;
                    // types that fail to construct are skipped.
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
                        // The UniqueID comes from the attribute, not from the instance.
                        FeatureFactoryDescriptor descriptor =
                            new FeatureFactoryDescriptor(assemblyName, attribute.TypeName, attribute.UniqueID);
                        descriptors.Add(descriptor);

                        // Release resources
                        IDisposable disposable = clientModule as IDisposable;
                        // The probe instance is disposed because only the descriptor is kept.
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
            }
        }
      }
      catch (Exception ex)
      {
        SmartAudioLog.Log("FeatureFactoryDescriptor::CreateHandlerDescriptors()", Severity.FATALERROR, ex);
      }
      return descriptors;
    }
  }
  #endregion // FeatureFactoryDescriptor
  /// <summary>
  /// The Register Client Module Attribute instructs the <see cref=""NotificationAreaClient""/> to load the named ClientModuleHandler.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public class RegisterFeatureFactoryAttribute : Attribute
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
    public RegisterFeatureFactoryAttribute(string typeName, string appName) 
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
