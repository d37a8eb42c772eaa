/*
 * Loads the program's feature switches and strings from SAConfiguration.xml in the current working
 * directory. The constructor registers every known setting with its default in KnownElements.
 * CreateConfiguration then runs Load if the file exists and is non-empty. Load walks the XML, and
 * for each element whose name is a key, SetSetting parses the text by the setting's type and
 * overwrites the stored value. Each public property looks its key up again and casts the value,
 * returning a fixed fallback if that throws; nothing here writes values back to the file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace SmartAudio.Core
{
	public class SmartAudioConfiguration
	{
		/// <summary>
		/// The configuration the program loaded: the object that the last successful
		/// CreateConfiguration() call returned (the start calls it through the application
		/// controller's LoadConfiguration). Null until then.
		/// </summary>
		public static SmartAudioConfiguration Instance { get; private set; }

		/// <summary>
		/// True while the HP 2016 layout is running; the HP 2016 application is to set it at start
		/// (nothing does yet, so it stays false). The EQ profile list then translates every
		/// factory profile name, not only those with ids below 100.
		/// </summary>
		public static bool IsHP2016Gui { get; set; }

		/// <summary>
		/// Returns defaults when the file is missing, empty or fails to load, and returns null only
		/// if an exception escapes. The returned object also becomes Instance.
		/// </summary>
		static public SmartAudioConfiguration CreateConfiguration()
		{
			// If anything below throws, Instance is left as an earlier call set it, possibly null.
			try
			{
				SmartAudioConfiguration configuration = new SmartAudioConfiguration();

				// A null path from DefaultConfigurationFile makes FileInfo throw, which ends in
				// the catch.
				FileInfo fileInfo = new FileInfo( DefaultConfigurationFile );
				// Exists is checked first because Length throws on a missing file. A zero-length
				// file is skipped, and every setting keeps its constructor default.
				if( fileInfo.Exists && fileInfo.Length > 0 )
				{
					// Load stops at the first exception, so on false any values set before it stay
					// in place; the object is still kept and published.
					if( configuration.Load( DefaultConfigurationFile ) )
					{
						SmartAudioLog.Log( "SmartAudioConfiguration.CreateConfiguration()", Severity.INFORMATION, "Loaded configuration from file: " + DefaultConfigurationFile );
					}
					else
					{
						SmartAudioLog.Log( "SmartAudioConfiguration.CreateConfiguration()", Severity.WARNING, "Failed to load configuration from file: " + DefaultConfigurationFile );
					}
				}
				else
				{
					SmartAudioLog.Log( "SmartAudioConfiguration.CreateConfiguration()", Severity.WARNING, "Configuration file '" + DefaultConfigurationFile + "' doesn't exist or has zero size" );
				}

				Instance = configuration;
				return configuration;
			}
			catch( Exception exception )
			{
				SmartAudioLog.Log( "SmartAudioConfiguration.CreateConfiguration()", Severity.FATALERROR, exception );
				return null;
			}
		}

		/// <summary>
		/// Registers the 44 known settings, keyed by the exact element name used in the file. Each
		/// is paired with the type tag that SetSetting switches on: eBool with BoolSetting, eInt
		/// with IntSetting, eString with StringSetting. Dictionary.Add throws on a repeated key, so
		/// each name constant must stay distinct. The third argument is the value kept when the
		/// file omits the element.
		/// </summary>
		protected SmartAudioConfiguration()
		{
			KnownElements.Add( ShowLanguageSelectionList_Name, new BoolSetting( ShowLanguageSelectionList_Name, SettingsTypes.eBool, true ) );
			KnownElements.Add( EnableHeadphonesJackPopupWindow_Name, new BoolSetting( EnableHeadphonesJackPopupWindow_Name, SettingsTypes.eBool, false ) );
			KnownElements.Add( ShowSpeakerSetupPage_Name, new BoolSetting( ShowSpeakerSetupPage_Name, SettingsTypes.eBool, true ) );
			KnownElements.Add( HideDriverNotFoundMessage_Name, new BoolSetting( HideDriverNotFoundMessage_Name, SettingsTypes.eBool, false ) );
            KnownElements.Add(HideMaxxAudioEnhancements_Name, new BoolSetting(HideMaxxAudioEnhancements_Name, SettingsTypes.eBool, false));
            KnownElements.Add(HideCallarioCaptureEnhancements_Name, new BoolSetting(HideCallarioCaptureEnhancements_Name, SettingsTypes.eBool, false));
            KnownElements.Add(AboutSRSUseDTS_Name, new BoolSetting(AboutSRSUseDTS_Name, SettingsTypes.eBool, false));
            KnownElements.Add(AllowUsbBoost_Name, new BoolSetting(AllowUsbBoost_Name, SettingsTypes.eBool, false));
            // The three string settings start with these defaults, which also match their getters'
            // fallbacks.
            KnownElements.Add(ApplicationTitle_Name, new StringSetting(ApplicationTitle_Name, SettingsTypes.eString, "SmartAudio"));
            KnownElements.Add(ApplicationTooltip_Name, new StringSetting(ApplicationTooltip_Name, SettingsTypes.eString, "SmartAudio"));
            KnownElements.Add(DefaultSkin_Name, new StringSetting(DefaultSkin_Name, SettingsTypes.eString, "SmartAudio.HP"));
            KnownElements.Add(DesktopGuiEnabled_Name, new BoolSetting(DesktopGuiEnabled_Name, SettingsTypes.eBool, false));
            KnownElements.Add(DisableHeadphoneAudioEnhancements_Name, new BoolSetting(DisableHeadphoneAudioEnhancements_Name, SettingsTypes.eBool, false));
            KnownElements.Add(DisplayHorizontalMixerPage_Name, new BoolSetting(DisplayHorizontalMixerPage_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableBandOBranding_Name, new BoolSetting(EnableBandOBranding_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableDTSFiveBandEqualizer_Name, new BoolSetting(EnableDTSFiveBandEqualizer_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableForceJackRetask_Name, new BoolSetting(EnableForceJackRetask_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableHPLimiterMessage_Name, new BoolSetting(EnableHPLimiterMessage_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableISST10Bands_Name, new BoolSetting(EnableISST10Bands_Name, SettingsTypes.eBool, false));
            KnownElements.Add(EnableMixerPageMasterSliders_Name, new BoolSetting(EnableMixerPageMasterSliders_Name, SettingsTypes.eBool, false));
            KnownElements.Add(HardCodedEndpointNames_Name, new BoolSetting(HardCodedEndpointNames_Name, SettingsTypes.eBool, false));
            KnownElements.Add(HideCaptureDropdown_Name, new BoolSetting(HideCaptureDropdown_Name, SettingsTypes.eBool, false));
            KnownElements.Add(HideEqualizer_Name, new BoolSetting(HideEqualizer_Name, SettingsTypes.eBool, false));
            KnownElements.Add(IsISST_Name, new BoolSetting(IsISST_Name, SettingsTypes.eBool, false));
            KnownElements.Add(MonitorHardwareCaptureMuteButton_Name, new BoolSetting(MonitorHardwareCaptureMuteButton_Name, SettingsTypes.eBool, false));
            KnownElements.Add(MonitorHardwarePlaybackMuteButton_Name, new BoolSetting(MonitorHardwarePlaybackMuteButton_Name, SettingsTypes.eBool, false));
            KnownElements.Add(Reset2DefaultAEC_Name, new BoolSetting(Reset2DefaultAEC_Name, SettingsTypes.eBool, false));
            KnownElements.Add(Reset2DefaultBF_Name, new BoolSetting(Reset2DefaultBF_Name, SettingsTypes.eBool, false));
            KnownElements.Add(Reset2DefaultNR_Name, new BoolSetting(Reset2DefaultNR_Name, SettingsTypes.eBool, false));
            KnownElements.Add(ResetStreamingModesOnDefaultSettings_Name, new BoolSetting(ResetStreamingModesOnDefaultSettings_Name, SettingsTypes.eBool, false));
            // One of seven bool settings that default to true, along with
            // ShowLanguageSelectionList, ShowSpeakerSetupPage, ShowAudioSmartSpeakerFeature,
            // ShowJackRetaskingButton, ShowSspAsrOption and ShowSspVoipOption; the other bool
            // settings start false.
            KnownElements.Add(RestoreDefaultVolumeOnEndpoints_Name, new BoolSetting(RestoreDefaultVolumeOnEndpoints_Name, SettingsTypes.eBool, true));
            KnownElements.Add(ShowAudioSmartSpeakerFeature_Name, new BoolSetting(ShowAudioSmartSpeakerFeature_Name, SettingsTypes.eBool, true));
            KnownElements.Add(ShowCallarioBrandingImages_Name, new BoolSetting(ShowCallarioBrandingImages_Name, SettingsTypes.eBool, false));
            KnownElements.Add(ShowJackRetaskingButton_Name, new BoolSetting(ShowJackRetaskingButton_Name, SettingsTypes.eBool, true));
            KnownElements.Add(ShowLongEndpointNames_Name, new BoolSetting(ShowLongEndpointNames_Name, SettingsTypes.eBool, false));
            KnownElements.Add(ShowSspAsrOption_Name, new BoolSetting(ShowSspAsrOption_Name, SettingsTypes.eBool, true));
            KnownElements.Add(ShowSspVoipOption_Name, new BoolSetting(ShowSspVoipOption_Name, SettingsTypes.eBool, true));
            KnownElements.Add(SliceGuiEnabled_Name, new BoolSetting(SliceGuiEnabled_Name, SettingsTypes.eBool, false));
            // The only integer setting; it is 0 unless the file gives another number.
            KnownElements.Add(SplitStreamingMode_Name, new IntSetting(SplitStreamingMode_Name, SettingsTypes.eInt, 0));
            KnownElements.Add(UpdateEndpointNamesOnLanguageChange_Name, new BoolSetting(UpdateEndpointNamesOnLanguageChange_Name, SettingsTypes.eBool, false));
            KnownElements.Add(UseAlternateSkinImages_Name, new BoolSetting(UseAlternateSkinImages_Name, SettingsTypes.eBool, false));
            KnownElements.Add(UseHPLogo_Name, new BoolSetting(UseHPLogo_Name, SettingsTypes.eBool, false));
            KnownElements.Add(UseSkinTheme2ForSliders_Name, new BoolSetting(UseSkinTheme2ForSliders_Name, SettingsTypes.eBool, false));
            KnownElements.Add(VoipAsrDemoMode_Name, new BoolSetting(VoipAsrDemoMode_Name, SettingsTypes.eBool, false));
		}

		~SmartAudioConfiguration()
		{
			KnownElements.Clear();
		}

		/// <summary>
		/// Built from the process's working directory at the moment of the call, not the program's
		/// own folder. A working directory D gives D\SAConfiguration.xml, so starting the program
		/// from elsewhere finds no file and leaves the defaults.
		/// </summary>
		protected static string DefaultConfigurationFile
		{
			get
			{
				string currentDirectory = Environment.CurrentDirectory;
				// If this yields null, FileInfo throws in CreateConfiguration, which then returns
				// null.
				if( currentDirectory != null )
				{
					return currentDirectory + @"\SAConfiguration.xml";
				}
				return null;
			}
		}

        #region Known Elements

        /// <summary>
        /// These texts are the dictionary keys and must equal the XML element names exactly. The
        /// dictionary compares case-sensitively, so an element named showLanguageSelectionList is
        /// logged as unknown and ignored.
        /// </summary>
        const string ShowLanguageSelectionList_Name = "ShowLanguageSelectionList";
        const string EnableHeadphonesJackPopupWindow_Name = "EnableHeadphonesJackPopupWindow";
        const string ShowSpeakerSetupPage_Name = "ShowSpeakerSetupPage";
        const string HideDriverNotFoundMessage_Name = "HideDriverNotFoundMessage";
        const string HideMaxxAudioEnhancements_Name = "HideMaxxAudioEnhancements";
        const string HideCallarioCaptureEnhancements_Name = "HideCallarioCaptureEnhancements";
        const string AboutSRSUseDTS_Name = "AboutSRSUseDTS";
        const string AllowUsbBoost_Name = "AllowUsbBoost";
        const string ApplicationTitle_Name = "ApplicationTitle";
        const string ApplicationTooltip_Name = "ApplicationTooltip";
        const string DefaultSkin_Name = "DefaultSkin";
        const string DesktopGuiEnabled_Name = "DesktopGuiEnabled";
        const string DisableHeadphoneAudioEnhancements_Name = "DisableHeadphoneAudioEnhancements";
        const string DisplayHorizontalMixerPage_Name = "DisplayHorizontalMixerPage";
        const string EnableBandOBranding_Name = "EnableBandOBranding";
        const string EnableDTSFiveBandEqualizer_Name = "EnableDTSFiveBandEqualizer";
        const string EnableForceJackRetask_Name = "EnableForceJackRetask";
        const string EnableHPLimiterMessage_Name = "EnableHPLimiterMessage";
        const string EnableISST10Bands_Name = "EnableISST10Bands";
        const string EnableMixerPageMasterSliders_Name = "EnableMixerPageMasterSliders";
        const string HardCodedEndpointNames_Name = "HardCodedEndpointNames";
        const string HideCaptureDropdown_Name = "HideCaptureDropdown";
        const string HideEqualizer_Name = "HideEqualizer";
        const string IsISST_Name = "IsISST";
        const string MonitorHardwareCaptureMuteButton_Name = "MonitorHardwareCaptureMuteButton";
        const string MonitorHardwarePlaybackMuteButton_Name = "MonitorHardwarePlaybackMuteButton";
        const string Reset2DefaultAEC_Name = "Reset2DefaultAEC";
        const string Reset2DefaultBF_Name = "Reset2DefaultBF";
        const string Reset2DefaultNR_Name = "Reset2DefaultNR";
        const string ResetStreamingModesOnDefaultSettings_Name = "ResetStreamingModesOnDefaultSettings";
        const string RestoreDefaultVolumeOnEndpoints_Name = "RestoreDefaultVolumeOnEndpoints";
        const string ShowAudioSmartSpeakerFeature_Name = "ShowAudioSmartSpeakerFeature";
        const string ShowCallarioBrandingImages_Name = "ShowCallarioBrandingImages";
        const string ShowJackRetaskingButton_Name = "ShowJackRetaskingButton";
        const string ShowLongEndpointNames_Name = "ShowLongEndpointNames";
        const string ShowSspAsrOption_Name = "ShowSspAsrOption";
        const string ShowSspVoipOption_Name = "ShowSspVoipOption";
        const string SliceGuiEnabled_Name = "SliceGuiEnabled";
        const string SplitStreamingMode_Name = "SplitStreamingMode";
        const string UpdateEndpointNamesOnLanguageChange_Name = "UpdateEndpointNamesOnLanguageChange";
        const string UseAlternateSkinImages_Name = "UseAlternateSkinImages";
        const string UseHPLogo_Name = "UseHPLogo";
        const string UseSkinTheme2ForSliders_Name = "UseSkinTheme2ForSliders";
        const string VoipAsrDemoMode_Name = "VoipAsrDemoMode";

        /// <summary>
        /// Filled by the constructor and updated in place by SetSetting; every property getter
        /// looks its value up here on each call.
        /// </summary>
        protected Dictionary<string, Setting> KnownElements = new Dictionary<string, Setting>();

		/// <summary>
		/// Every getter follows this pattern: index by key, cast Value, and on any exception log
		/// and return a fixed fallback. The constructor registers the key, so the catch runs only
		/// if the entry was removed or Value holds another type. Here the fallback true equals the
		/// default.
		/// </summary>
		public bool ShowLanguageSelectionList
		{
			get
			{
				try
				{
					Setting setting = KnownElements[ShowLanguageSelectionList_Name];
					return (bool)setting.Value;
				}
				catch( Exception exception )
				{
					SmartAudioLog.Log( "ShowLanguageSelectionList::get()", Severity.FATALERROR, exception );
					return true;
				}
			}
		}

		/// <summary>
		/// The constructor default is false, but the catch returns true. A file entry of
		/// &lt;EnableHeadphonesJackPopupWindow&gt;true&lt;/EnableHeadphonesJackPopupWindow&gt; sets
		/// it to true normally.
		/// </summary>
		public bool EnableHeadphonesJackPopupWindow
		{
			get
			{
				try
				{
					Setting setting = KnownElements[EnableHeadphonesJackPopupWindow_Name];
					return (bool)setting.Value;
				}
				catch( Exception exception )
				{
					SmartAudioLog.Log( "EnableHeadphonesJackPopupWindow::get()", Severity.FATALERROR, exception );
					return true;
				}
			}
		}

		/// <summary>
		/// Defaults to true and falls back to true, so only an explicit false or 0 in the file
		/// turns it off.
		/// </summary>
		public bool ShowSpeakerSetupPage
		{
			get
			{
				try
				{
					Setting setting = KnownElements[ShowSpeakerSetupPage_Name];
					return (bool)setting.Value;
				}
				catch( Exception exception )
				{
					SmartAudioLog.Log( "ShowSpeakerSetupPage::get()", Severity.FATALERROR, exception );
					return true;
				}
			}
		}

		/// <summary>
		/// Starts false; the exception path returns true instead.
		/// </summary>
		public bool HideDriverNotFoundMessage
		{
			get
			{
				try
				{
					Setting setting = KnownElements[HideDriverNotFoundMessage_Name];
					return (bool)setting.Value;
				}
				catch( Exception exception )
				{
					SmartAudioLog.Log( "HideDriverNotFoundMessage::get()", Severity.FATALERROR, exception );
					return true;
				}
			}
		}

        /// <summary>
        /// False by default. XML booleans accept true, false, 1 and 0, so
        /// &lt;HideMaxxAudioEnhancements&gt;1&lt;/HideMaxxAudioEnhancements&gt; sets it.
        /// </summary>
        public bool HideMaxxAudioEnhancements
        {
            get
            {
                try
                {
                    Setting setting = KnownElements[HideMaxxAudioEnhancements_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("HideMaxxAudioEnhancements::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Same false default and true fallback as the previous getter.
        /// </summary>
        public bool HideCallarioCaptureEnhancements
        {
            get
            {
                try
                {
                    Setting setting = KnownElements[HideCallarioCaptureEnhancements_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("HideCallarioCaptureEnhancements::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// About box shows the DTS image and text instead of the BandO image.
        /// </summary>
        public bool AboutSRSUseDTS
        {
            // Defaults to false. Case matters: "True" is not a valid XML boolean, so SetSetting
            // rejects that text and the default stays.
            get
            {
                try
                {
                    Setting setting = KnownElements[AboutSRSUseDTS_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("AboutSRSUseDTS::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Capture endpoint clients also offer microphone boost on USB devices.
        /// </summary>
        public bool AllowUsbBoost
        {
            // Starts false and falls back to true.
            get
            {
                try
                {
                    Setting setting = KnownElements[AllowUsbBoost_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("AllowUsbBoost::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Name of the application (HP controller's ApplicationName).
        /// </summary>
        public string ApplicationTitle
        {
            // A cast to string does not throw on null, so the fallback is returned only when the
            // key is missing or Value is not a string.
            get
            {
                try
                {
                    Setting setting = KnownElements[ApplicationTitle_Name];
                    return (string)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ApplicationTitle::get()", Severity.FATALERROR, exception);
                    return "SmartAudio";
                }
            }
        }

        /// <summary>
        /// Tooltip of the application (HP controller's ApplicationTooltip).
        /// </summary>
        public string ApplicationTooltip
        {
            // Same default and fallback text as ApplicationTitle, but under a separate key, so the
            // file sets each one on its own.
            get
            {
                try
                {
                    Setting setting = KnownElements[ApplicationTooltip_Name];
                    return (string)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ApplicationTooltip::get()", Severity.FATALERROR, exception);
                    return "SmartAudio";
                }
            }
        }

        /// <summary>
        /// Assembly name of the skin whose images are loaded; "SmartAudio.HP.BandO" selects the BandO branding.
        /// </summary>
        public string DefaultSkin
        {
            // The file's text is taken as is, with no check that such a skin exists; the fallback
            // equals the constructor default.
            get
            {
                try
                {
                    Setting setting = KnownElements[DefaultSkin_Name];
                    return (string)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("DefaultSkin::get()", Severity.FATALERROR, exception);
                    return "SmartAudio.HP";
                }
            }
        }

        /// <summary>
        /// Desktop layout: the listening page uses the plain "Audio Enhancements" caption.
        /// </summary>
        public bool DesktopGuiEnabled
        {
            // False by default, true on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[DesktopGuiEnabled_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("DesktopGuiEnabled::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Audio enhancements are turned off and locked while a headphone is the default playback device.
        /// </summary>
        public bool DisableHeadphoneAudioEnhancements
        {
            // Starts false;
            // <DisableHeadphoneAudioEnhancements>true</DisableHeadphoneAudioEnhancements> sets it.
            get
            {
                try
                {
                    Setting setting = KnownElements[DisableHeadphoneAudioEnhancements_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("DisableHeadphoneAudioEnhancements::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Mixer page lays out its endpoints horizontally.
        /// </summary>
        public bool DisplayHorizontalMixerPage
        {
            // False by default, true if the read throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[DisplayHorizontalMixerPage_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("DisplayHorizontalMixerPage::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Bang &amp; Olufsen branding in the main window and the About box.
        /// </summary>
        public bool EnableBandOBranding
        {
            // Starts false and uses a separate key from DefaultSkin, so the file must set both if
            // both are wanted.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableBandOBranding_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableBandOBranding::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Listening page shows the DTS 5-band equalizer instead of the Callario one.
        /// </summary>
        public bool EnableDTSFiveBandEqualizer
        {
            // Defaults to false; the exception path gives true.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableDTSFiveBandEqualizer_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableDTSFiveBandEqualizer::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// A visible jack popup counts as busy for every jack, not only for its own.
        /// </summary>
        public bool EnableForceJackRetask
        {
            // False unless the file says otherwise; the catch returns true.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableForceJackRetask_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableForceJackRetask::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Warn when the headphone volume crosses the limiter threshold.
        /// </summary>
        public bool EnableHPLimiterMessage
        {
            // Starts false. A value such as "yes" fails to parse, is logged, and leaves it false.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableHPLimiterMessage_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableHPLimiterMessage::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// ISST equalizer has 10 bands instead of 5.
        /// </summary>
        public bool EnableISST10Bands
        {
            // Separate key from IsISST; false by default, true on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableISST10Bands_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableISST10Bands::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Mixer page shows master playback/capture sliders that drive every endpoint.
        /// </summary>
        public bool EnableMixerPageMasterSliders
        {
            // False by default, true if the lookup or cast throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[EnableMixerPageMasterSliders_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("EnableMixerPageMasterSliders::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Listening page names the default endpoint by its alternate (hard-coded) display name.
        /// </summary>
        public bool HardCodedEndpointNames
        {
            // Starts false; true on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[HardCodedEndpointNames_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("HardCodedEndpointNames::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Recording page hides the microphone drop-down.
        /// </summary>
        public bool HideCaptureDropdown
        {
            // Defaults to false. An empty <HideCaptureDropdown/> element has no text node, so it
            // leaves the default.
            get
            {
                try
                {
                    Setting setting = KnownElements[HideCaptureDropdown_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("HideCaptureDropdown::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Listening page hides the equalizer.
        /// </summary>
        public bool HideEqualizer
        {
            // False by default, true when the read throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[HideEqualizer_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("HideEqualizer::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// The platform uses the Intel Smart Sound Technology (ISST) equalizer instead of the Callario one.
        /// </summary>
        public bool IsISST
        {
            // Starts false. This setting and EnableISST10Bands are read independently, each from
            // its own element.
            get
            {
                try
                {
                    Setting setting = KnownElements[IsISST_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("IsISST::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Follow the hardware microphone mute button through the registry.
        /// </summary>
        public bool MonitorHardwareCaptureMuteButton
        {
            // Defaults to false; the exception path returns true.
            get
            {
                try
                {
                    Setting setting = KnownElements[MonitorHardwareCaptureMuteButton_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("MonitorHardwareCaptureMuteButton::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Follow the hardware playback mute button through the registry.
        /// </summary>
        public bool MonitorHardwarePlaybackMuteButton
        {
            // Same false default and true fallback as the capture variant, under its own key.
            get
            {
                try
                {
                    Setting setting = KnownElements[MonitorHardwarePlaybackMuteButton_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("MonitorHardwarePlaybackMuteButton::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Acoustic echo cancellation state set by Restore Defaults on the recording page.
        /// </summary>
        public bool Reset2DefaultAEC
        {
            // The three Reset2Default settings are separate keys, each false by default and true
            // on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[Reset2DefaultAEC_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("Reset2DefaultAEC::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Beam forming (wide speech mode) state set by Restore Defaults on the recording page.
        /// </summary>
        public bool Reset2DefaultBF
        {
            // False unless the file sets it; true when the read throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[Reset2DefaultBF_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("Reset2DefaultBF::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Noise reduction state set by Restore Defaults on the recording page.
        /// </summary>
        public bool Reset2DefaultNR
        {
            // Starts false; set it with <Reset2DefaultNR>1</Reset2DefaultNR>.
            get
            {
                try
                {
                    Setting setting = KnownElements[Reset2DefaultNR_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("Reset2DefaultNR::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Restore Defaults on the advanced page also resets the streaming mode.
        /// </summary>
        public bool ResetStreamingModesOnDefaultSettings
        {
            // False by default; true on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[ResetStreamingModesOnDefaultSettings_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ResetStreamingModesOnDefaultSettings::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Restore Defaults on the mixer page also restores the endpoints' default volume and mute.
        /// </summary>
        public bool RestoreDefaultVolumeOnEndpoints
        {
            // Defaults to true, and the fallback is true as well, so it stays on unless the file
            // gives false or 0.
            get
            {
                try
                {
                    Setting setting = KnownElements[RestoreDefaultVolumeOnEndpoints_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("RestoreDefaultVolumeOnEndpoints::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Mixer page shows the AudioSmart speaker switch when the I2S codec is present.
        /// </summary>
        public bool ShowAudioSmartSpeakerFeature
        {
            // True both by default and on failure.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowAudioSmartSpeakerFeature_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowAudioSmartSpeakerFeature::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Recording page shows the Callario branding images.
        /// </summary>
        public bool ShowCallarioBrandingImages
        {
            // Starts false; the exception path gives true.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowCallarioBrandingImages_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowCallarioBrandingImages::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Advanced page shows the jack retasking button when a retaskable jack exists.
        /// </summary>
        public bool ShowJackRetaskingButton
        {
            // Defaults to true, the same as its fallback.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowJackRetaskingButton_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowJackRetaskingButton::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Listening page lists endpoints by friendly name instead of short name.
        /// </summary>
        public bool ShowLongEndpointNames
        {
            // False by default, true if the lookup or cast throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowLongEndpointNames_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowLongEndpointNames::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Recording page offers the speech recognition mode.
        /// </summary>
        public bool ShowSspAsrOption
        {
            // True both by default and on failure; <ShowSspAsrOption>false</ShowSspAsrOption>
            // turns it off.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowSspAsrOption_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowSspAsrOption::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Recording page offers the VoIP mode.
        /// </summary>
        public bool ShowSspVoipOption
        {
            // Same as ShowSspAsrOption: true unless the file gives false or 0.
            get
            {
                try
                {
                    Setting setting = KnownElements[ShowSspVoipOption_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("ShowSspVoipOption::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Slice layout (HP Slice / Nebula device).
        /// </summary>
        public bool SliceGuiEnabled
        {
            // Also gates IsSlice2, which returns false whenever this is false. The default is
            // false and the fallback is true.
            get
            {
                try
                {
                    Setting setting = KnownElements[SliceGuiEnabled_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SliceGuiEnabled::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Streaming-mode layout of the advanced page: 0 none, 1 classic, 3 playback only, 5 capture only, 7 dual split stream.
        /// </summary>
        public int SplitStreamingMode
        {
            // The text is parsed as any integer, not checked against the listed layouts, so
            // <SplitStreamingMode>9</SplitStreamingMode> stores 9. Text such as 3.5 fails to parse
            // and 0 stays. An exception here returns 0, the same as the default.
            get
            {
                try
                {
                    Setting setting = KnownElements[SplitStreamingMode_Name];
                    return (int)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SplitStreamingMode::get()", Severity.FATALERROR, exception);
                    return 0;
                }
            }
        }

        /// <summary>
        /// At start the endpoint names are localized to the current UI language.
        /// </summary>
        public bool UpdateEndpointNamesOnLanguageChange
        {
            // Starts false; true on the exception path.
            get
            {
                try
                {
                    Setting setting = KnownElements[UpdateEndpointNamesOnLanguageChange_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("UpdateEndpointNamesOnLanguageChange::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Use the alternate skin images and captions.
        /// </summary>
        public bool UseAlternateSkinImages
        {
            // False by default, true if the read throws.
            get
            {
                try
                {
                    Setting setting = KnownElements[UseAlternateSkinImages_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("UseAlternateSkinImages::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Show the HP logo; this also suppresses the About box.
        /// </summary>
        public bool UseHPLogo
        {
            // Defaults to false; the catch returns true.
            get
            {
                try
                {
                    Setting setting = KnownElements[UseHPLogo_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("UseHPLogo::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// Use the second slider theme of the skin.
        /// </summary>
        public bool UseSkinTheme2ForSliders
        {
            // Starts false and falls back to true.
            get
            {
                try
                {
                    Setting setting = KnownElements[UseSkinTheme2ForSliders_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("UseSkinTheme2ForSliders::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        /// <summary>
        /// VoIP/ASR demo: the dock's USB microphone is labelled "Dock Microphone".
        /// </summary>
        public bool VoipAsrDemoMode
        {
            // False unless set in the file; the exception path returns true.
            get
            {
                try
                {
                    Setting setting = KnownElements[VoipAsrDemoMode_Name];
                    return (bool)setting.Value;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("VoipAsrDemoMode::get()", Severity.FATALERROR, exception);
                    return true;
                }
            }
        }

        #endregion

        /// <summary>
        /// True on an HP Slice 2 device. Not read from the file: detected through CxHidAccess.DLL
        /// (HidLibrary.IsSlice2, cached there), and only when SliceGuiEnabled is set. False if the
        /// detection fails.
        /// </summary>
        public bool IsSlice2
        {
            get
            {
                try
                {
                    return SliceGuiEnabled && SmartAudio.Core.Client.HidLibrary.IsSlice2;
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("IsSlice2::get()", Severity.FATALERROR, exception);
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads settings from an XML file into KnownElements. It returns false when the file has
        /// no SmartAudioConfiguration element or an exception stops reading; both cases leave
        /// earlier values in place. A repeated element is applied each time, so the last one wins:
        /// two HideEqualizer entries, true then false, leave it false.
        /// </summary>
        protected bool Load( string strFilePath )
		{
			SmartAudioLog.Log( "SmartAudioConfiguration.Load()", Severity.INFORMATION, "Loading configuration from file: " + strFilePath );

			try
			{
				// Opening the file can throw (missing file, locked file, bad path), and the catch
				// turns that into false.
				XmlReader reader = XmlReader.Create( strFilePath );

				// Elements before the first SmartAudioConfiguration element are not read. After
				// it, the loop runs to the end of the document, not only to this element's end
				// tag.
				if( !reader.ReadToFollowing( "SmartAudioConfiguration" ) )
					return false;

				// Read returns false at the end of the document, which ends the loop. Each pass
				// examines one node, and only element nodes matter, so text, comments and end tags
				// are passed over.
				while( reader.Read() )
				{
					if( reader.NodeType == XmlNodeType.Element )
					{
						Setting setting = null;
						// Any element whose name is not a key, including wrappers and misspelled
						// names, is logged and skipped; the loop still visits its children.
						if( !KnownElements.TryGetValue(reader.Name, out setting) )
						{
							SmartAudioLog.Log( "ShowLanguageSelectionList.Load()", Severity.WARNING, "Ignored unknown element: " + reader.Name );
							continue;
						}
                       					
						// One extra Read reaches the element's content: for
						// <HideEqualizer>true</HideEqualizer> that is the text node "true". For an
						// empty element, or one whose first child is an element, the node reached
						// is not text. The setting then keeps its value, and the node consumed
						// here is not checked as a setting name.
						if (reader.Read() )
						{
							// A CDATA section has node type CDATA, not Text, so content written
							// that way is ignored.
							if( reader.NodeType == XmlNodeType.Text )
							{
								SetSetting( ref reader, ref setting );
							}
						}
					}
				}

				reader.Close();
			}
			catch( Exception exception )
			{
				// Malformed XML also lands here; settings parsed before the error stay changed.
				SmartAudioLog.Log( "SmartAudioConfiguration.Load()", Severity.WARNING, "Failed to load configuration from XML file: " + strFilePath, exception );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses the current text node according to setting.type and stores the result in the
		/// typed setting. Any failure, including a type tag that does not match the setting's
		/// class, is logged and swallowed. The setting then keeps its earlier value and Load goes
		/// on.
		/// </summary>
		private void SetSetting( ref XmlReader reader, ref Setting setting )
		{
			// Captured before the ReadContentAs calls advance the reader, so the failure log can
			// show the raw text.
			string value = reader.Value;

			try
			{
				switch( setting.type )
				{
				case SettingsTypes.eBool:
					{
						BoolSetting boolSetting = setting as BoolSetting;
						// Accepts only XML boolean text (true, false, 1 or 0, with surrounding
						// white space allowed); anything else throws into the catch.
						boolSetting.setting = reader.ReadContentAsBoolean(); 
						break;
					}
				case SettingsTypes.eInt:
					{
						IntSetting intSetting = setting as IntSetting;
						// Whole-number text only: "3" stores 3, while "3.5" or "three" throws and
						// leaves the old value.
						intSetting.setting = reader.ReadContentAsInt();
						break;
					}
				case SettingsTypes.eString:
					{
						StringSetting stringSetting = setting as StringSetting;
						// The text is stored unchanged, so <ApplicationTitle>My
						// Audio</ApplicationTitle> gives "My Audio".
						stringSetting.setting = reader.ReadContentAsString();
						break;
					}
				// Reached only if a setting carries a type tag other than these three; the
				// constructor registers none, and nothing is stored.
				default:
					SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.WARNING, "Unknown element type: " + setting.name + " = " + setting.type );
					break;
				}
				// Also logged after the default case, where it reports the unchanged value.
				SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.INFORMATION, "Loaded configuration: " + setting.name + " = " + setting.AsString() );
			}
			catch
			{
				// Logs the raw text captured before the read, for example "SplitStreamingMode =
				// abc".
				SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.FATALERROR, "Failed to load configuration: " + setting.name + " = " + value );
			}
		}
	} 
} 
