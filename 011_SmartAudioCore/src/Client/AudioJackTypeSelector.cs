/*
 * Presents the jack types that one audio jack supports as a selectable list of display strings,
 * and applies a chosen type to the jack's hardware configuration. CreateJackTypesList fills a list
 * and a dictionary keyed by jack type from AudioJackConfig.SupportedTypes, and ItemsCollection
 * builds them lazily. SelectedValue looks up the jack's current type in the dictionary, and
 * SelectedItem maps display strings back to items. Setting a value writes the type to the device,
 * waits, then passes the device's recommended speaker configuration to the speaker setup client
 * when it differs. OnLanguageChanged and RefreshJackType rebuild the list and raise change
 * notifications for both bound properties.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core;
using System.Windows.Threading;

namespace SmartAudio.Core.Client
{
    /// <summary>
    ///audio jack type selector
    /// </summary>
    public class AudioJackTypeSelector : ItemSelector<string, AudioJackTypeClient>
    {
        #region data members
        private SpeakerSetupClient _setupClient;
        private AudioEndPointClientEnumerator _audioEndPointEnumerator;
        private AudioJackInformationClient _audioJackConfig;
        /// <summary>
        /// Items in display order; ItemsCollection and the SelectedItem setter read from this list.
        /// </summary>
        private ObservableCollectionEx<AudioJackTypeClient> _typeCollection;
        /// <summary>
        /// Maps each jack type to its item so that SelectedValue can find the jack's current type;
        /// it is filled in step with _typeCollection.
        /// </summary>
        private Dictionary<CxIOJackType, AudioJackTypeClient> _typeCollectionMap;
        #endregion

        #region Constructor
        // constructor
        public AudioJackTypeSelector(CxHDAudioFactory audioFactory, AudioEndPointClientEnumerator audioEndPoint, AudioJackInformationClient audioJackConfig, SpeakerSetupClient setupClient)
            : base("Audio Jack Type Selector Client", audioFactory)
        {
            IsRootItem = true;
            _audioJackConfig = audioJackConfig;
            _setupClient = setupClient;
            _typeCollection = new ObservableCollectionEx<AudioJackTypeClient>();
            _typeCollectionMap = new Dictionary<CxIOJackType, AudioJackTypeClient>();
            _audioEndPointEnumerator = audioEndPoint;
        }
        #endregion

        #region AudioJackTypeSelector methods

        /// <summary>
        /// Rebuilds both collections from scratch on every call, so repeated calls do not add up.
        /// An exception stops the loop and is logged, leaving only the items added before it;
        /// causes include a null AudioJackConfig or a type reported twice, since Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        public void CreateJackTypesList()
        {
            try
            {
                _typeCollection.Clear();
                _typeCollectionMap.Clear();

                System.Diagnostics.Trace.WriteLine("***************************************************************************************");
                System.Diagnostics.Trace.WriteLine("Types supported for " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);
                foreach (CxIOJackType jackType in AudioJackConfig.SupportedTypes)
                {
                    CxIOJackType tmpType = jackType;
                    AudioJackTypeClient item = (AudioJackTypeClient)CreateItem("Audio Jack Type Client", AudioFactory, jackType);
                    // With exactly one supported type, the item and its map key take the jack's
                    // current JackType instead, so SelectedValue, which looks up by current type,
                    // still finds it. Example: SupportedTypes = {A} while the jack reports B gives
                    // one item with JackType B, stored under key B.
                    if (AudioJackConfig.SupportedTypes.Count == 1)
                    {
                        item.JackType = ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).JackType;
                        tmpType = ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).JackType;
                    }
                    _typeCollection.Add(item);
                    _typeCollectionMap.Add(tmpType, item);
                }
                // Any listener that re-reads ItemsCollection now sees a non-empty list, so the
                // getter does not rebuild it again.
                FirePropertyChanged("ItemsCollection");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackTypeSelector::CreateJackTypesList()", Severity.FATALERROR, ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// to get the list of AudioJacktype
        /// </summary>
        public override ObservableCollectionEx<string> ItemsCollection
        {
            // Returns a new string collection on each read, built from each item's ToString; with
            // no jack config it is empty. The list is built here only when it is empty and the
            // jack reports at least one supported type.
            get
            {
                ObservableCollectionEx<string> resultColl = new ObservableCollectionEx<string>();

                if (AudioJackConfig == null)
                    return resultColl;

                if (_typeCollection.Count == 0 && AudioJackConfig.SupportedTypes.Count > 0)
                    CreateJackTypesList();

                foreach (AudioJackTypeClient jackType in _typeCollection)
                {
                    resultColl.Add(jackType.ToString());
                }

                return resultColl;
            }
        }

        public SpeakerSetupClient SpeakerSetupClient
        {
            get
            {
                return _setupClient;
            }
            set
            {
                _setupClient = value;
            }
        }

        #region Overrides

        public override SmartAudio.Core.Interfaces.IClientManager ClientManager
        {
            get
            {
                return base.ClientManager;
            }
            set
            {
                base.ClientManager = value;
            }
        }
        #endregion

        /// <summary>
        /// to get the audio Jack config
        /// </summary>
        public virtual AudioJackInformationClient AudioJackConfig
        {
            get
            {
                return _audioJackConfig;
            }
            set
            {
                try
                {
                    _audioJackConfig = value;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioJackTypeSelector::AudioJackConfig{set})", Severity.FATALERROR, "Failed to subscribe to jack events", ex);
                }
            }
        }

        /// <summary>
        /// get the selected AudioJackType Object.
        /// </summary>
        public override AudioJackTypeClient SelectedValue
        {
            get
            {
                try
                {
                    // The jack's current type is read from the device on each access, not cached,
                    // so the result follows changes made outside this class. When the type is not
                    // in the map, the supported types are logged and null is returned. A null
                    // AudioJackConfig ends in the catch and also yields null.
                    if (_typeCollectionMap.ContainsKey(((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).JackType))
                    {
                        return _typeCollectionMap[((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).JackType];
                    }
                    else
                    {
                        SmartAudioLog.Log("AudioJackTypeSelector::SelectedValue {get;}",
                            Severity.WARNING,
                            "Failed to get current jack type for Jack " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);

                        System.Diagnostics.Trace.WriteLine("AudioJackTypeSelector::SelectedValue {get;} Failed to get current jack type for Jack " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);

                        SmartAudioLog.Log("AudioJackTypeSelector::SelectedValue {get;}",
                           Severity.WARNING,
                         "Following types are supported by " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);

                        System.Diagnostics.Trace.WriteLine("AudioJackTypeSelector::SelectedValue {get;} Following types are supported by " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);
                        foreach (AudioJackTypeClient jackType in _typeCollectionMap.Values)
                        {
                            SmartAudioLog.Log("AudioJackTypeSelector::SelectedValue {get;}",
                               Severity.WARNING,
                            "type " + jackType.ToString() + " is supported by " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);

                            System.Diagnostics.Trace.WriteLine("AudioJackTypeSelector::SelectedValue {get;} " + jackType.ToString() + " is supported by " + ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).PortID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioJackTypeSelector::SelectedValue{get;}", Severity.FATALERROR, ex);
                }

                return null;
            }
            // A null value or a missing jack config throws inside the try and is only logged.
            // RecommendedConfig is read after the one-second pause that follows writing the new
            // type.
            set
            {
                try
                {
                    ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).JackType = value.JackType;

                    System.Threading.Thread.Sleep(1000);

                    if (_setupClient != null)
                    {
                        CxSpeakerConfigType recommendedType = ((ICxHDAudioJackConfig)AudioJackConfig.AudioJackConfig).RecommendedConfig;
                        
                        //do not set the same speaker configuration, it goes into an infinite loop
                        CxSpeakerConfigType currentSpeakerConfig = _setupClient.SpeakerConfiguration;
                        if (recommendedType != currentSpeakerConfig)
                        {
                            _setupClient.SetSpeakerConfiguration(recommendedType);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioJackTypeSelector::SelectedValue{set;}", Severity.FATALERROR, ex);
                }
            }
        }

        /// <summary>
        /// to get and set the selected jack type
        /// </summary>
        public override string SelectedItem
        {
            get
            {
                // SelectedValue is evaluated twice here, so a type missing from the map logs its
                // warnings twice per read.
                if (SelectedValue != null) // else Access violation
                    return SelectedValue.ToString();
                return string.Empty;
            }
            // Matches by display string against the built list, so a value not in the list changes
            // nothing. The notification is still raised, so bound controls re-read the current
            // selection.
            set
            {
                try
                {
                    foreach (AudioJackTypeClient jackType in AudioJackTypes)
                    {
                        if (jackType.ToString() == value)
                        {
                            SelectedValue = jackType;
                            break;
                        }
                    }
                    FirePropertyChanged("SelectedItem");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioJackTypeSelector::SelectedItem{set;}", Severity.FATALERROR, ex);
                }
            }
        }

        /// <summary>
        /// gets a collection of all workable jack types
        /// </summary>
        private ObservableCollectionEx<AudioJackTypeClient> AudioJackTypes
        {
            get
            {
                return _typeCollection;
            }
        }
        #endregion


        /// <summary>
        /// Rebuilds the items and raises notifications for both bound properties before the base
        /// handler runs.
        /// </summary>
        public override bool OnLanguageChanged(object reserved)
        {
            CreateJackTypesList();
            FirePropertyChanged("ItemsCollection"); 
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }


        /// <summary>
        /// Does the same rebuild and raises the same notifications as a language change, for when
        /// the jack's supported or current type may have changed.
        /// </summary>
        public void RefreshJackType()
        {
            CreateJackTypesList();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
        }
    }
}
