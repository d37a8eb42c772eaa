/*
 * Keeps a per-application registry of descriptors and supplies the fixed string names under which
 * handlers, client modules and categories are registered and looked up. ApplicationCache holds
 * string-keyed dictionaries for handler, client module, feature factory and string table
 * descriptors, plus one application descriptor and one debug trace type descriptor.
 * ApplicationDescriptor names a type by assembly and type name and builds it by reflection on
 * demand, loading the assembly from file only when no Assembly object was given.
 * CreateHandlerDescriptors reads an assembly's RegisterHandlerAttribute entries, probes each
 * listed type by constructing it, and keeps descriptors only for types that implement IHandler.
 */
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace SmartAudio.Core
{
    /// <summary>
    /// Holds no logic of its own: callers fill and read the dictionaries through the getters, and
    /// nothing here locks them.
    /// </summary>
    public class ApplicationCache
    {
        private Dictionary<string, HandlerDescriptor> _registeredHandlers;
        private Dictionary<string, ClientModuleDescriptor> _registeredClientModules;
        private ApplicationDescriptor _registeredAppDescriptor;

        private Dictionary<string, FeatureFactoryDescriptor> _featureFactoryDescriptors;
        private Dictionary<string, LocalizableStringTableDescriptor> _localizableStringTableDescriptors;
        private TypeDescriptor _typeDescriptor;
        /// <summary>
        /// Creates the four dictionaries up front so their getters never return null;
        /// ApplicationDescriptor and RegisteredDebugTrace stay null until a caller sets them.
        /// </summary>
        public ApplicationCache()
        {
            _registeredHandlers = new Dictionary<string, HandlerDescriptor>();
            _registeredClientModules = new Dictionary<string, ClientModuleDescriptor>();
            _featureFactoryDescriptors = new Dictionary<string, FeatureFactoryDescriptor>();
            _localizableStringTableDescriptors = new Dictionary<string, LocalizableStringTableDescriptor>();
        }
        /// <summary>
        /// Returns the live dictionary rather than a copy, so entries one caller adds or removes
        /// are seen by every other holder of this cache; keys use the default string comparer, so
        /// "Settings Handler" and "settings handler" are different keys.
        /// </summary>
        public Dictionary<string, HandlerDescriptor> RegisteredHandlers
        {
            get
            {
                return _registeredHandlers;
            }
        }

        public Dictionary<string, FeatureFactoryDescriptor> RegisteredFeatureFactories
        {
            get
            {
                return _featureFactoryDescriptors;
            }
        }

        public Dictionary<string, ClientModuleDescriptor> RegisteredClientModules
        {
            get
            {
                return _registeredClientModules;
            }
        }

        public Dictionary<string, LocalizableStringTableDescriptor> LocalizableStringTables
        {
            get
            {
                return _localizableStringTableDescriptors;
            }
        }

        public ApplicationDescriptor ApplicationDescriptor
        {
            get
            {
                return _registeredAppDescriptor;
            }

            set
            {
                _registeredAppDescriptor = value;
            }
        }

        public TypeDescriptor RegisteredDebugTrace
        {
            get
            {
                return _typeDescriptor;
            }

            set
            {
                _typeDescriptor = value;
            }
        }
    }


    /// <summary>
    /// The constant values, not the field names, are what get compared, so editing a value changes
    /// the key; because these are const, assemblies compiled against them keep the old text until
    /// rebuilt.
    /// </summary>
    public class AvailableCategories
    {
        public const string MainCategory = "Main Category";
        public const string SpeakerCategory = "Speaker Category";
        public const string HeadphoneCategory = "Headphone Category";
        public const string AdvancedCatetory = "Advanced Category";
        public const string MicrophoneCategory = "Microphone Category";
        public const string JacksCategory = "Jack Category";
    }
    /// <summary>
    /// Names passed to AudioClient constructors as the module name, as the Separator client does
    /// with AvailableClientModules.Separator; the const rule above applies here too.
    /// </summary>
    public class AvailableClientModules
    {
        public const string CoreBlankClient = "BlankClient";
        public const string AudioFeaturesEnum = "Audio Feature Enum";
        public const string AudioEndPointClient = "Audio End Point Client";
        public const string SAAudioEndPointClient = "SA Audio End Point Feature";
        public const string AudioEndPointClientEnumerator = "Audio End Point Enumerator";
        public const string AudioAdvancedClientCollection = "Advanced Features Client Collection";
        public const string AudioMicrophoneClient = "Audio Microphone Client";
        public const string AudioEqualizerClient = "Audio Equalizer Client";
        public const string RenderClient = "Speakers Client";
        public const string AudioRenderingEndPoints = "Audio Rendering EndPoints";
        public const string AudioCaptureEndPoints = "Audio Capture EndPoints";
        public const string AudioMainClient = "Main Client";
        public const string AudioMixerEndPointClient = "Audio Mixer Endpoint Client";
        public const string AudioVoiceEffectsClient = "Voice Effects Client";
        public const string AudioVoiceEffectsSharedClient = "Voice Effects Shared Client";
        public const string Separator = "Separator";
        public const string MainPageSpeakerEnhancement = "Main Page Speaker Enhancement";
        public const string AboutClient = "About Client";
        public const string SettingsClient = "Settings Client";
        public const string PowerManagementClient = "Power Management Client";
        public const string RestoreDefaultsClient = "Restore Defaults Client";
        public const string AudioJackInformationClient = "Audio Jack Information Client";
        public const string AudioJackEnumeratorClient = "Audio Jack Enumerator Client";
        public const string AudioJackLocationClient = "Audio Jack Location Client";
        public const string TestingClient = "Testing Client";
        public const string SpeakerSetupClient = "Speaker Setup Client";
        public const string DefaultFormatClient = "Default Format Client";
        public const string AudioJackTypeSelector = "Audio Jack Type Selector Client";
        public const string AudioJackTypeClient = "Audio Jack Type Client";
        public const string AudioJackPopupClient = "Audio Jack Popup Client";
        public const string MicrophoneLevelSettingsClientEnumerator = "Microhone Levels Client Enumerator";
        public const string MicrophoneLevel = "Microhone Levels Client";
        public const string MicrophoneLevelSettings = "Microhone Level Settings";
        public const string MicrophoneBoostClient = "Microhone Boost Client";
        public const string SpeakerProperty = "Speaker Property";
        public const string GenericTypeSelectorPopupClient = "Generic Type Selector Popup Client";
    }
    /// <summary>
    /// Handler names that a client stores in its Handler property, as Separator does; a client and
    /// the handler it names must agree on the string exactly, case and spaces included.
    /// </summary>
    public class AvailableHandlers
    {
        public const string SAEndPointEnumerator = "SmartAudio EndPoint Feature Handler";
        public const string AudioEqualizerHandler = "Audio Equalizer Handler ";
        public const string CoreAboutHandler = "About Handler";
        public const string CoreSettingsHandler = "Settings Handler";
        public const string TestingHandler = "Testing Handler";
        public const string CoreBlankHandler = "Dummy Handler";
        public const string Separator = "Separator";
        public const string JackPopupHandler = "Audio Jack Popup Handler";
        public const string JackEnumerationHandler = "Jack Enumeration Handler";
        public const string JackInformationHandler = "Jack Information Handler";
        public const string LevelHandler = "Level Handler";
        public const string SimpleMicrophoneLevelSettingsHandler = "SmartAudio Simple Level Settings Handler";
        public const string AudioEndPointFeatureHandler = "Audio EndPoint Feature Handler";
        public const string MicrophoneLevelSettingsHandler = "Microphone Level Settings Handler";
        public const string MultipleMicrophoneLevelSettingsHandler = "Multiple Microphone Level Settings Handler";
        public const string GenericTypePopupHandler = "Generic type popup handler";
        public const string TabContainerHandler = "Tab Container";
        public const string ScrollContainerHandler = "Scroll Container";
        public const string StackContainerHandler = "Stack Container";
        public const string MainContainerHandler = "Main Contrainer";
    }

    /// <summary>
    /// Records where a type lives and the UniqueID it was registered under; after construction only
    /// the Assembly property can change.
    /// </summary>
    public class ApplicationDescriptor
    {
        string _assemblyName;
        string _typeName;
        string _uniqueID;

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

        public ApplicationDescriptor(string assemblyName, string typeName, string uniqueID)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
            _uniqueID = uniqueID;
        }

        /// <summary>
        /// Passes assembly.FullName to the name constructor, so AssemblyName holds a display name,
        /// not a file path; since Assembly is set here, CreateInstance never reaches LoadFile for
        /// such descriptors. A null assembly throws NullReferenceException.
        /// </summary>
        public ApplicationDescriptor(Assembly assembly, string typeName, string uniqueID)
            : this(assembly.FullName, typeName, uniqueID)
        {
            Assembly = assembly;
        }

        /// <summary>
        /// Builds TypeName through its public parameterless constructor; Assembly.CreateInstance
        /// returns null when the type is not found, and any exception from loading or construction
        /// is logged with FATALERROR severity and also becomes null, so callers must check the
        /// result.
        /// </summary>
        public object CreateInstance()
        {
            try
            {
                if (Assembly == null)
                {
                    // LoadFile needs an absolute path; the loaded assembly is kept in Assembly so
                    // later calls skip loading, and a relative path or display name fails here and
                    // yields null through the catch.
                    Assembly = Assembly.LoadFile(AssemblyName);
                }
                return Assembly.CreateInstance(TypeName);
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("ApplicationDescriptor::CreateInstance()", Severity.FATALERROR, ex);
            }
            return null;
        }

        /// <summary>
        /// Returns null only for a null assembly, otherwise a list that may be empty. Descriptors
        /// are built from the assemblyName argument, so their Assembly stays null and a later
        /// CreateInstance calls LoadFile on assemblyName, which must therefore be a full path.
        /// Example: attributes for A (an IHandler), B (constructor throws) and C (not an IHandler)
        /// give a one-item list for A. Repeated type names or UniqueIDs are not checked.
        /// </summary>
        public static List<ApplicationDescriptor> CreateHandlerDescriptors(Assembly assembly, string assemblyName)
        {
            if (assembly == null)
            {
                return null;
            }

            List<ApplicationDescriptor> approved = new List<ApplicationDescriptor>();

            try
            {
                object[] handlerAttributes = assembly.GetCustomAttributes(typeof(RegisterHandlerAttribute), false);

                if (handlerAttributes != null)
                {
                    foreach (RegisterHandlerAttribute attr in handlerAttributes)
                    {
                        object obj = null;

                        // A construction or type-load failure skips only this attribute, without
                        // logging, and the loop goes on.
                        try
                        {
                            obj = assembly.CreateInstance(attr.TypeName);
                        }
                        catch
                        {
                            continue;
                        }
                        // Null means TypeName matched no type in the assembly, so the entry is
                        // dropped as well.
                        if (obj != null)
                        {
                            IHandler handler = obj as IHandler;

                            if (handler != null)
                            {
                                ApplicationDescriptor descriptor = new ApplicationDescriptor(assemblyName, attr.TypeName, attr.UniqueID);

                                approved.Add(descriptor);

                                // The probe object only served the IHandler test; it is disposed
                                // at once when it is IDisposable, otherwise left to the garbage
                                // collector.
                                System.IDisposable disp = handler as System.IDisposable;

                                if (disp != null)
                                {
                                    disp.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Reached only for failures outside the per-type try, such as reading the
                // attributes; descriptors gathered so far are still returned.
                SmartAudioLog.Log("ApplicationDescriptor::CreateHandlerDescriptors()", Severity.FATALERROR, ex);
            }
            return approved;
        }
    }
}
