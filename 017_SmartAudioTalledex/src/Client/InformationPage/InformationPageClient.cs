/*
 * Backs the information page with a tray-icon toggle bound to the RunInSystemTray setting, fixed
 * display strings, and a driver information table rebuilt on every read. SmartAudioSettings must
 * be assigned before the toggle is read or written, because SystemTrayOptionClient reaches the
 * setting through the page client. Assigning it also subscribes to the settings' toggle event, so
 * a change to RunInSystemTray raises a change for IsFeatureON on the toggle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.HP;
using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.Core.AudioDriverAPI.Types;
using SmartAudio.Core.Client;

namespace SmartAudio.Talledex.Client.InformationPage
{
    public class SystemTrayOptionClient : ToggleObject
    {
        private InformationPageClient _informationClient;

        public SystemTrayOptionClient(InformationPageClient audioClent) : base("System Tray option",null)
        {
            _informationClient = audioClent;
        }

        public AudioClient AudioClient { get; set; }

        /// <summary>
        /// Holds no state of its own: both accessors go straight to the page client's
        /// SmartAudioSettings, so they fail while that is still unassigned.
        /// </summary>
        public override bool IsFeatureON
        {
            get
            {
                return _informationClient.SmartAudioSettings.RunInSystemTray;
            }

            set
            {
                _informationClient.SmartAudioSettings.RunInSystemTray = value;
            }
        }
    }    
    public class InformationPageClient : AudioFeatureClientModule
    {
        private Dictionary<string, string> _Information;
        private SystemTrayOptionClient _systemTrayOptionClient;
        public SmartAudioSettings _smartAudioSettings;

        public string ProductName { get; set; }
        public string HeadsetInfo {get; set;}
        public string CopyrightText {get; set;}
        public string SettingsText {get; set;}
        public string TalledexUrl {get; set;}
        public string TalledexUrlText {get; set;}
        public InformationPageClient(CxAudioFeatureFactory audioFactory)
            : base("Information Page Client", audioFactory)
        {
            IsRootItem = true;
            _Information = new Dictionary<string, string>();
            _systemTrayOptionClient = new SystemTrayOptionClient(this);
            HeadsetInfo = "TALLEDEX SOUND EFFECT GAMING HEADER Ver 3.0.0.0.0";
            CopyrightText = "Copyright © 2014, Guangdong TALLEDEX Industrial Co., Ltd";
            TalledexUrlText = "www.talledex.example";
            // The link is built from the display text, so changing TalledexUrlText changes both.
            TalledexUrl = "http://" + TalledexUrlText + "/";
            SettingsText = "Show the audio configuration icon in the system tray";
        }

        public override string Handler
        {
            get { return "Information Page"; }
        }

        /// <summary>
        /// Each read fills a fresh AudioExtraInfo from the driver and replaces the five entries.
        /// The same dictionary instance is returned every time, so a caller holding it sees it
        /// change on the next read. If any step throws, the exception is swallowed and the
        /// dictionary is returned as it stands: empty before the first success, or holding only the
        /// entries added before the failure.
        /// </summary>
        public Dictionary<string, string> Information
        {
            get
            {
                try
                {
                    AudioExtraInfo audioExtraInfo = new AudioExtraInfo();
                    // The structure carries its own marshalled size and is then passed to the
                    // driver call by reference.
                    audioExtraInfo.SizeOfStucture = Marshal.SizeOf(audioExtraInfo);
                    DriverAPI.getAudioExtraInfo(ref audioExtraInfo);
                    _Information.Clear();
                    _Information.Add("3D Audio Engine:", audioExtraInfo.Audio3DEngineDesc);
                    _Information.Add("Audio Codec:", audioExtraInfo.AudioDeviceDesc);
                    audioExtraInfo.AudioDriverVersion = "2.1.0.16";
                    _Information.Add("Audio driver version:", audioExtraInfo.AudioDriverVersion);
                    _Information.Add("Audio Controller:", audioExtraInfo.AudioControllerDesc);
                    _Information.Add("DirectX Version:", audioExtraInfo.DirectXVersion);
                }
                catch (Exception )
                {
                }
                return (_Information);
            }
        }

        public SystemTrayOptionClient SystemTrayOptionClient
        {
            get { return _systemTrayOptionClient; }
        }

        public SmartAudioSettings SmartAudioSettings
        {
            get { return _smartAudioSettings; }
            // Only assignment through this property subscribes the handler, and the subscription
            // is made on the newly assigned object.
            set
            {
                _smartAudioSettings = value;
                SmartAudioSettings.OnRunInSystemTrayToggled += SmartAudioSettings_OnRunInSystemTrayToggled;
            }
        }

        /// <summary>
        /// Raises a change for IsFeatureON so bindings on the tray toggle read the setting again;
        /// the flag argument is not used.
        /// </summary>
        void SmartAudioSettings_OnRunInSystemTrayToggled(bool flagSet)
        {
            SystemTrayOptionClient.FirePropertyChanged("IsFeatureON");
        }

    }
}
