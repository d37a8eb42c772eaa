/*
 * Defines a preset selector with a fixed list and the CustomProfileClient that preset dialogs bind
 * to. The selector lists the Movie, Music, Voice and Game labels with IDs 0 to 3, rebuilds them
 * when the language changes, and always reports its feature as disabled. CustomProfileClient holds
 * the existing preset names for the dialog to check against, the chosen ProfileName, and the text
 * typed so far; whether that text is empty sets IsProfileNameValid, which raises a change
 * notification.
 */
using System;
using System.Collections.Generic;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client.GalmerexRender
{
    public class GalmerexRenderProfileSelector : ItemSelector<string, UInt32>
    {
        GalmerexRenderClient _GalmerexRenderClient = null;
        private IClientManager _ClientManager=null;
        public GalmerexRenderProfileSelector(IClientManager clientManager, GalmerexRenderClient GalmerexRenderClient) : 
            base("GalmerexRenderProfileSelector", clientManager.AudioFactory)
        {
            _GalmerexRenderClient = GalmerexRenderClient;
            _ClientManager = clientManager;
            // As in the EQ selector, EQEnable changes raise IsFeatureEnabled and SelectedItem, and
            // the finalizer removes the subscription.
            _GalmerexRenderClient.EQEnable.SubscribeToPropertyChanges(GalmerexRenderClientPropertyChanged);
            RefreshProfiles();            
        }

        ~GalmerexRenderProfileSelector()
        {
            if (_GalmerexRenderClient != null)
            {
                _GalmerexRenderClient.EQEnable.UnsubscribeFromPropertyChanges(GalmerexRenderClientPropertyChanged);
            }
        }

        private void GalmerexRenderClientPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == _GalmerexRenderClient.EQEnable)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("SelectedItem");
                }
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            RefreshProfiles();
            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");
            return base.OnLanguageChanged(reserved);
        }

        /// <summary>
        /// Labels are read when this runs, so calling it after a language change picks up the new
        /// translations; the IDs do not change.
        /// </summary>
        private void RefreshProfiles()
        {
            Clear();

            AddItem(GalmerexRenderLocalizableStrings.NamedStrings.MovieLabel, 0u);
            AddItem(GalmerexRenderLocalizableStrings.NamedStrings.MusicLabel, 1u);
            AddItem(GalmerexRenderLocalizableStrings.NamedStrings.VoiceLabel, 2u);
            AddItem(GalmerexRenderLocalizableStrings.NamedStrings.GameLabel, 3u);
        }

        public void OnSaveSettings()
        {
        }

        public void OnDeletePreset()
        {
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Always false, whatever EQEnable holds, although EQEnable changes still raise the
                // IsFeatureEnabled notification.
                return false;
            }            
        }
    }

    public class CustomProfileClient : AudioClient
    {
        bool _isCaseSensitive = false;

        private List<string> _existingProfileNames = new List<string>();
        private List<string> _existingUserProfileNames = new List<string>();

        private string _profileName = "";
        private string _profileNameEntered = "";

        /// <summary>
        /// The name lists are stored by reference, not copied; the EQ selector passes new lists
        /// each time.
        /// </summary>
        public CustomProfileClient(IClientManager clientManager, List<string> existingNames, List<string> existingUserNames, bool IsCaseSensitive) :
            base("CustomProfileClient", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _isCaseSensitive = IsCaseSensitive;
            
            if (_existingProfileNames != null)
            {
                _existingProfileNames = existingNames;
                _existingUserProfileNames = existingUserNames;
            }
        }

        /// <summary>
        /// For a list that keeps no separate user names.
        /// </summary>
        public CustomProfileClient(IClientManager clientManager, List<string> existingNames, bool IsCaseSensitive) :
            this(clientManager, existingNames, new List<string>(), IsCaseSensitive)
        {
        }

        public List<string> ExistingProfileNames { get { return _existingProfileNames; } set { _existingProfileNames = value; } }
        public List<string> ExistingUserProfileNames { get { return _existingUserProfileNames; } set { _existingUserProfileNames = value; } }

        /// <summary>
        /// Trimmed on both set and get; assigning null throws NullReferenceException from Trim.
        /// </summary>
        public virtual string ProfileName
        {
            get
            {
                return _profileName.Trim();
            }
            set
            {
                _profileName = value.Trim();                
            }
        }

        public override bool IsFeatureVisible
        {
            get
            {
                return IsFeatureAvailable;
            }
            set
            {
                IsFeatureAvailable = value;
            }
        }

        /// <summary>
        /// Input that is empty or only whitespace trims to "" and marks the name invalid; for
        /// example, "  " gives false and " Jazz " is stored as "Jazz" and gives true.
        /// </summary>
        public string ProfileNameEntered
        {
            get
            {
                return _profileNameEntered;
            }
            set
            {
                _profileNameEntered = value.Trim();
                IsProfileNameValid = (_profileNameEntered == "" ?  false : true);
            }
        }

        public bool _isProfileNameValid = false;

        /// <summary>
        /// The setter raises the change notification even when the value does not change.
        /// </summary>
        public bool IsProfileNameValid
        {
            get
            {
                return _isProfileNameValid;
            }
            set
            {
                _isProfileNameValid = value;
                FirePropertyChanged("IsProfileNameValid");
            }
        }
    }

}
