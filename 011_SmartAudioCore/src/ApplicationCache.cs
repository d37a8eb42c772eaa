using System.Collections.Generic;

namespace SmartAudio.Core
{
    //!Available Handlers are defined in below class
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

    //! Class corresponds to a Application Cache. This just lists done all the handlers registered without loading the dll.
    //! When needed, the actual dll will be loaded and as such minimal memory footprint is required.    
    public class ApplicationCache
    {
        /// <summary>
        /// Keyed by name. Dictionary keys are case-sensitive here, and adding an existing key
        /// throws.
        /// </summary>
        private Dictionary<string, HandlerDescriptor> _registeredHandlers;
        private Dictionary<string, ClientModuleDescriptor> _registeredClientModules;
        /// <summary>
        /// Stays null until the ApplicationDescriptor setter is called.
        /// </summary>
        private ApplicationDescriptor _registeredAppDescriptor;
        private Dictionary<string, FeatureFactoryDescriptor> _featureFactoryDescriptors;
        private Dictionary<string, LocalizableStringTableDescriptor> _localizableStringTableDescriptors;

        //!Constructor        
        public ApplicationCache()
        {
            // All dictionaries start empty, so their getters never return null. The app descriptor
            // is not created here.
            _registeredHandlers = new Dictionary<string, HandlerDescriptor>();
            _registeredClientModules = new Dictionary<string, ClientModuleDescriptor>();
            _featureFactoryDescriptors = new Dictionary<string, FeatureFactoryDescriptor>();
            _localizableStringTableDescriptors = new Dictionary<string, LocalizableStringTableDescriptor>();
        }

        //!RegisteredHandlers - a dictionary object having the list of all handlers which were registered, with the name of the handler as the key        
        public Dictionary<string, HandlerDescriptor> RegisteredHandlers
        {
            // Returns the live dictionary, so changes made by any caller are seen by all.
            get { return _registeredHandlers; }           
        }

        //!RegisteredFeatureFactories   - a dictionary object conatining list of registered feature factories        
        public Dictionary<string, FeatureFactoryDescriptor> RegisteredFeatureFactories
        {
            get { return _featureFactoryDescriptors; }
        }

        //!RegisteredClientModules - returns an object all the registered client modules.        
        public Dictionary<string, ClientModuleDescriptor> RegisteredClientModules
        {
            get { return _registeredClientModules; }
        }

        //!LocalizableStringTables - returns an object of all the registered string tables which are mapped to a language.        
        public Dictionary<string, LocalizableStringTableDescriptor> LocalizableStringTables
        {
            get { return _localizableStringTableDescriptors; }
        }

        //!ApplicationDescriptor -  related ot the main app        
        public ApplicationDescriptor ApplicationDescriptor
        {
            get { return _registeredAppDescriptor; }
            set { _registeredAppDescriptor = value; }
        }
    }
}
