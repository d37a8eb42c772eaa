/*
 * Exposes localized UI strings as instance properties so XAML can bind to them through the single
 * instance that the static constructor stores in NamedStrings and registers. Most properties
 * return a shared Localization resource unchanged. A few build their text by joining or wrapping
 * resources, or pick it from configuration flags and whether a USB playback endpoint exists. Some
 * return fixed English or Chinese text chosen through the private language checks on the client
 * locale. EQwithProfile is the only settable string; it keeps per-instance state and reports
 * changes through RefreshPropery.
 */
using System.Diagnostics;
using System.Globalization;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using Properties = SmartAudio.Localization.Properties;

namespace SmartAudio.WELDETOR
{
	/// <summary>
	/// This class is used to make localized strings accessible from the xaml.
	/// </summary>
	public class HpLocalizableStrings : Localization.SmartAudioStringTable
	{
		/// <summary>
		/// Static constructor.  Creates an instance of the HpLocalizableStrings
		/// class, stored in the NamedStrings property, and registers it.
		/// </summary>
		static HpLocalizableStrings()
		{
			// The static constructor runs once, before the type is first used, so NamedStrings
			// already holds the instance when RegisterStringTable receives it. Swapping these two
			// lines would pass null to RegisterStringTable.
			NamedStrings = new HpLocalizableStrings();
			RegisterStringTable(NamedStrings);
		}

		/// <summary>
		/// Gets or sets the registered HpLocalizableStrings instance.
		/// </summary>
		public static HpLocalizableStrings NamedStrings { get; set; }

		private static bool IsEnglish
		{
			// True only when the client locale begins with "en-". The test is a case-sensitive,
			// culture-sensitive prefix match, so a bare "en" or "EN-US" does not count as English.
			get { return (ClientManager.Instance.CurrentLocale.StartsWith("en-")); }
		}

		private static bool IsChineseTraditional
		{
			get
			{
				// The locale is lowercased so "zh-TW" or "zh-Hant-HK" match these lowercase
				// prefixes. The "zh-hant" script tag and the "mo", "hk" and "tw" region codes all
				// count as traditional Chinese.
				string currentCulture = ClientManager.Instance.CurrentLocale.ToLower();
				return currentCulture.StartsWith("zh-hant") ||
				       currentCulture.StartsWith("zh-mo") ||
				       currentCulture.StartsWith("zh-hk") ||
				       currentCulture.StartsWith("zh-tw");
			}
		}

		private static bool IsChineseSimplfied
		{
			// Any other locale beginning with "zh-", such as "zh-CN" or "zh-SG", counts as
			// simplified. Unlike the traditional check, this prefix test does not lowercase first,
			// so it is case-sensitive.
			get { return (ClientManager.Instance.CurrentLocale.StartsWith("zh-") && (!IsChineseTraditional)); }
		}

		public string OK
		{
			get { return Properties.Resources.SA_OK; }
		}

		public string Cancel
		{
			get { return Properties.Resources.SA_CANCEL; }
		}

		public string Close
		{
			get { return Properties.Resources.SA_XAML_Close; }
		}

		public string Minimize
		{
			get { return Properties.Resources.SA_XAML_Minimize; }
		}

		public string Mute
		{
			get { return Properties.Resources.SA_Mute; }
		}

		public string JackPoupupMessage
		{
			get { return Properties.Resources.SA_MSG_WhichDevicePlugged; }
		}

		public string DisableJackConfirmation
		{
			get { return Properties.Resources.SA_DisableJackConfirmationPopup; }
		}

		public string JackRetasking
		{
			get { return Properties.Resources.SA_JackRetasking; }
		}

		public string JackRetaskingDesc
		{
			get { return Properties.Resources.SA_JackRetaskingDesc; }
		}

		public string JackRetaskHeadphone
		{
			get { return Properties.Resources.SA_CHeadPhones; }
		}

		public string JackRetaskHeadset
		{
			get { return Properties.Resources.SA_MISC_Headset; }
		}

		public string JackRetaskMicrophone
		{
			get { return Properties.Resources.SA_Microphone; }
		}

		public string JackRetaskFrontSpeakers
		{
			get { return Properties.Resources.SA_FrontSpeakers; }
		}

		public string JackRetaskCenterSpeakers
		{
			// Joins the trimmed center and subwoofer names with a slash. For example, "Center "
			// and "Subwoofer" give "Center/Subwoofer".
			get { return (Properties.Resources.SA_Center.Trim() + "/" + Properties.Resources.SA_Subwoofer.Trim()); }
		}

		public string JackRetaskRearSpeakers
		{
			get { return (Properties.Resources.SA_Surround); }
		}

		public string JackRetaskLineIN
		{
			get { return (Properties.Resources.SA_LineIn); }
		}

		public string JackRetaskLineOut
		{
			get { return (Properties.Resources.SA_LineOut); }
		}

		public string JackRetaskPoweredSpeakers
		{
			get { return Properties.Resources.SA_JackRetaskPoweredSpeakers; }
		}

		public string JackRetaskEmpty
		{
			get { return Properties.Resources.SA_LBL_Unknown; }
		}

		public string JackRetaskExternalSpeakers
		{
			get { return Properties.Resources.SA_XAML_ExternalSpeakers; }
		}

		public string SA3_GeneralPage
		{
			get { return Properties.Resources.GeneralPage; }
		}

		public string MultiStreaming
		{
			get { return Properties.Resources.SA_MultiStreaming; }
		}

		public string WindowsSoundProperties
		{
			get { return Properties.Resources.SA_WindowsSoundProperties; }
		}

		public string DefaultSettings
		{
			get { return Properties.Resources.SA_DefaultSettings; }
		}

		public string AudioSmartSpeakers
		{
			get { return Properties.Resources.SA_AudioSmartSpeakers; }
		}

		public string Multimedia
		{
			get { return Properties.Resources.SA_Multimedia; }
		}

		public string SA_Communication
		{
			get { return Properties.Resources.Communication; }
		}

		public string SA_InUse
		{
			get { return Properties.Resources.InUse; }
		}

		public string SA_Ready
		{
			get { return Properties.Resources.Ready; }
		}

		public string SA_NotConnected
		{
			get { return Properties.Resources.NotConnected; }
		}

		public string CheckFollower
		{
			get { return Properties.Resources.ShowSoundControls; }
		}

		public string EnableJackConfirmation
		{
			get { return Properties.Resources.SA_EnableJackConfigurationPopup; }
		}

		public string DefaultEqProfileName
		{
			// Reads the same resource as Equalizer and GraphicEqualizer, and also supplies the
			// prefix that EQwithProfile builds on.
			get { return Properties.Resources.SA_BTNEQUALIZER; }
		}

		public string EnterPresetName
		{
			get { return Properties.Resources.EnterPresetNameString; }
		}

		public string DeleteString
		{
			get { return Properties.Resources.SA_V71_Delete; }
		}

		public string SelectPresetToDelete
		{
			get { return Properties.Resources.SelectPresetToDeleteString; }
		}

		public string AreYouSure
		{
			get { return Properties.Resources.AreYouSureString; }
		}

		public string HPOptimized
		{
			get
			{
				string currentCulture = CultureInfo.CurrentUICulture.Name.ToLower();

				// Check the current locale language, and return optimized string for the specific language only.
				if (IsEnglish)
				{
					return "IXVEVO Optimized";
				}

				if (IsChineseTraditional)
				{
					return "IXVEVO 最佳化設定";
				}

				if (IsChineseSimplfied)
				{
					return "IXVEVO 优化的个人资料";
				}

				return Properties.Resources.HpOptimized;
			}
		}

		/// <summary>
		/// Holds only the profile name shown by EQwithProfile. It starts empty, so until it is set
		/// the getter returns the equalizer label followed by " ()".
		/// </summary>
		private string _ProfileName = string.Empty;

		public string EQwithProfile
		{
			// For example, with the equalizer label "Equalizer" and the stored name "Rock", the
			// result is "Equalizer (Rock)".
			get { return DefaultEqProfileName + " (" + _ProfileName + ")"; }
			// Stores only the name, not the composed text, then passes this property's name to
			// RefreshPropery so bindings read the composed value again.
			set { _ProfileName = value; RefreshPropery("EQwithProfile"); }
		}

		// Output Page
		public string SA_OutputPageString
		{
			get { return Properties.Resources.OutputPageString; }
		}

		public string Listening
		{
			get { return Properties.Resources.SA_MISC_SPEAKERS; }
		}

		public string Speaker
		{
			get { return Properties.Resources.SA_Speaker; }
		}

		public string RecordingString
		{
			// Reads the same resource as JackRetaskMicrophone.
			get { return Properties.Resources.SA_Microphone; }
		}

		// Input Page

		public string SA_InboundNoiseReduction
		{
			get { return (Properties.Resources.InboundNoiseReduction);}
		}

		public string Disableforthiscall
		{
			get { return (Properties.Resources.DisableforthiscallString);}
		}

		public string Disablealways
		{
			get { return Properties.Resources.DisablealwaysString;}
		}

		public string AppliesToVoip
		{
			// Wraps the voice-only note in parentheses, so "Voice only" becomes "(Voice only)".
			get { return "(" + Properties.Resources.SA_IBNR_VoiceOnly + ")"; }
		}

		public string OutboundNoiseReduction
		{
			get { return Properties.Resources.HelpMic2; }
		}

		public string SA_DemoMode
		{
			get { return Properties.Resources.DemoMode; }
		}

		public string CortanaASRMode
		{
			// Fixed text, the same in every language.
			get { return "ASR"; }
		}

		public string SA_SoundMode
		{
			get { return Properties.Resources.SoundMode;}
		}

		public string EnhancementDesription
		{
			get { return Properties.Resources.SA_EnhancementDesription; }
		}

		public string Equalizer
		{
			get { return Properties.Resources.SA_BTNEQUALIZER; }
		}

		public string SA_Auto
		{
			get { return Properties.Resources.Auto; }
		}

		public string SA_AutoDescription
		{
			get { return Properties.Resources.AutoDescription; }
		}

		public string Music
		{
			get { return Properties.Resources.SA_MUSIC; }
		}

		public string Voice
		{
			get { return Properties.Resources.SA_VOICE; }
		}

		public string Movie
		{
			get { return Properties.Resources.WAVES_MAIN_PRESET_2; }
		}

		/// <summary>
		/// Keeps only the last value that AudioEnhancements computed; the getter builds it again on
		/// every read.
		/// </summary>
		private string _branding = string.Empty;

		public string AudioEnhancements
		{
			get
			{
				// Configuration flags are checked in priority order: slice GUI, then desktop GUI,
				// then alternate skin images, then the default. Only the slice case also depends
				// on whether a USB playback endpoint exists.
				if (ClientManager.Instance.Configuration.SliceGuiEnabled)
				{
					_branding = AudioEndPointClientEnumerator.UsbPlaybackEndpointExists
									? Properties.Resources.SA_BOAudioEnhancements
									: Properties.Resources.SA_AudioEnhancements;
				}
				else if (ClientManager.Instance.Configuration.DesktopGuiEnabled)
				{
					_branding = Properties.Resources.SA_AudioEnhancements;
				}
				else if (ClientManager.Instance.Configuration.UseAlternateSkinImages)
				{
					_branding = Properties.Resources.SA_ListeningExperience;
				}
				else
				{
					_branding = Properties.Resources.SA_BOAudioEnhancements;
				}

				if (_branding.Contains("&amp;")) //if "&" is present in the resource string.
				{
					_branding = Properties.Resources.SA_BOAudioEnhancements.Replace("&amp;", "&");
				}

				// Every read writes a Debug log entry that contains the chosen text.
				SmartAudioLog.Log("SmartAudio.WELDETOR.HpLocalizableStrings.AudioEnhancements", Severity.Debug, "Branding =\"" + _branding + "\"");
				return _branding;
			}
		}

		// Desktop Equalizer
		public string Bass
		{
			get { return Properties.Resources.SA_Bass; }
		}

		public string Treble
		{
			get { return Properties.Resources.SA_EFFECTS_ENV_TREBLE; }
		}

		public string DialogClarity
		{
			get { return Properties.Resources.SA_DialogClarity; }
		}

		public string Custom
		{
			get { return Properties.Resources.SA_XAML_Custom; }
		}

		//InputPage Relevant strings
		public string InputPage
		{
			get { return Properties.Resources.SA_InputPage; }
		}

		public string SA_OnlyMyVoice
		{
			get { return Properties.Resources.OnlyMyVoice; }
		}

		public string SA_MultipleVoices
		{
			get { return Properties.Resources.MultipleVoices; }
		}

		public string NoiseReduction
		{
			get { return Properties.Resources.SA_NOISEREDUCTION; }
		}

		public string EchoCancellation
		{
			get { return Properties.Resources.SA_XAML_AcousticEchoCancellation; }
		}

		public string RestoreDefaultsString
		{
			get { return Properties.Resources.SA_MENU_RestoreDefaults; }
		}

		public string SA_Sounds
		{
			get { return Properties.Resources.Sounds; }
		}

		public string DefaultDevice
		{
			get { return Properties.Resources.SA_SetAsDefault; }
		}

		public string DefaultComDevice
		{
			get { return Properties.Resources.SA_SetAsDefaultCommunicationDevice; }
		}

		public string NotPluggedIn
		{
			get { return Properties.Resources.SA_XAML_TT_Device_Unplugged; }
		}

		public string MainVolume
		{
			get { return Properties.Resources.SA_MainVolume; }
		}

		public string RecordingVolume
		{
			get { return Properties.Resources.SA_LBL_RecordingVolume; }
		}

		public string SA3_PlaybackDevices
		{
			get { return Properties.Resources.PlaybackDevices; }
		}

		public string SA3_RecordingDevices
		{
			get { return Properties.Resources.RecordingDevices; }
		}

		public string Master
		{
			get { return Properties.Resources.SA_Master; }
		}

		public string GraphicEqualizer
		{
			get { return Properties.Resources.SA_BTNEQUALIZER; }
		}

		public string Detail
		{
			get { return Properties.Resources.SA_Detail; }
		}

		public string Save
		{
			get { return Properties.Resources.SA_Save; }
		}

		public string SA_InputThePresetName
		{
			get { return Properties.Resources.InputThePresetName; }
		}

		public string Device
		{
			get { return Properties.Resources.SA_Device; }
		}

		public string OptimizeForMicrophone
		{
			get { return Properties.Resources.GALMEREX_SSP_OPTIMIZE_MY_MICROPHONE_FOR; }
		}

		public string AutoSpeechRecognition
		{
			get { return Properties.Resources.GALMEREX_SSP_ASR_MODE; }
		}

		public string NoiseCancellation
		{
			get { return Properties.Resources.HelpMic1; }
		}

		public string NoiseCancellationVoice
		{
			get { return Properties.Resources.HelpSpeaker3; }
		}

		//Advanced settings window
		public string AdvancedSettings
		{
			get { return Properties.Resources.SA_AdvancedSettings; }
		}

		public string LaunchMicrosoftSoundControl
		{
			get { return Properties.Resources.SA_LaunchMicrosoftSoundControlPanel; }
		}

		public string Launch
		{
			get { return Properties.Resources.SA_Launch; }
		}

		public string Enable
		{
			get { return Properties.Resources.SA_Enable; }
		}

		public string Disable
		{
			get { return Properties.Resources.SA_Disable; }
		}

		public string Default
		{
			get { return Properties.Resources.SA_XAML_Default; }
		}

		//Multistreaming page
		public string SA3_MultiStreamingDesc
		{
			get { return (Properties.Resources.SA_MultiStreamingDesc); }
		}

		public string PlaybackMultiStreaming
		{
			get { return Properties.Resources.SA_EnablePlaybackMultiStreaming; }
		}

		public string RecordingMultiStreaming
		{
			get { return Properties.Resources.SA_EnableRecordingMultiStreaming; }
		}

		public string RecordingMultiStreamingDesc
		{
			get { return Properties.Resources.SA_RecordingMultiStreamingDesc; }
		}

		public string AudioDriverVersion
		{
			get { return Properties.Resources.SA_IFDRIVERVERSION; }
		}

		public string AudioSoftwareVer
		{
			get { return Properties.Resources.AudioSoftwareVersion; }
		}

		public string CodecDriverVersion
		{
			// Reads the same resource as AudioDriverVersion.
			get { return Properties.Resources.SA_IFDRIVERVERSION; }
		}

		public string About
		{
			get { return Properties.Resources.SA_About; }
		}

		public string SliceUnplugMessage
		{
			get { return Properties.Resources.SA_SliceUnplugMessage; }
		}

		public string Title
		{
			get
			{
				// Starts from the localized AudioControls text, which is the result unless a later
				// branch replaces it.
				string title = AudioControls;

				// With the slice GUI, the fixed brand title replaces AudioControls only while a
				// USB playback endpoint exists. Without the slice GUI, it replaces AudioControls
				// unless alternate skin images are on. For example, with the slice GUI enabled and
				// no USB endpoint, the title stays AudioControls.
				if (SmartAudioConfiguration.Instance.SliceGuiEnabled)
				{
					if (AudioEndPointClientEnumerator.UsbPlaybackEndpointExists)
					{
						title = "Bang & Olufsen Audio";
					}
				}
				else if (!SmartAudioConfiguration.Instance.UseAlternateSkinImages)
				{
					title = "Bang & Olufsen Audio";
				}

				// BYPRODUCT branding overrides both branches above, so with that branding the
				// title always equals AudioControls.
				if (GlobalDefinitions.FeatureByteBranding == GlobalDefinitions.FeatureByteBrandingValues.BYPRODUCT)
				{
					title = AudioControls; // Setting title identical to Launcher Text.
				}

				return title;
			}
		}

		public string AudioControls
		{
			get
			{
				string str = string.Empty;

				// The language is taken from the first two letters of the current UI culture name.
				// For example, "fr-FR" gives "fr", which reaches the default case and the
				// SA_Title_AudioControls resource.
				switch (CultureInfo.CurrentUICulture.Name.Substring(0, 2))
				{
					case "en": str = "Audio Controls";
						break;

					case "zh":
						string currentCulture = CultureInfo.CurrentUICulture.Name.ToLower();

						// Check the current locale language, and return optimized string for the specific language only.
						str = (IsChineseTraditional ? "音訊控制項" : "音频控件");
						break;

					default: str = Properties.Resources.SA_Title_AudioControls;
						break;
				}

				// A null or empty result, such as an empty resource in the default case, falls
				// back to the English text.
				if (string.IsNullOrEmpty(str))
				{
					str = "Audio Controls";
				}

				return str;
			}
		}

		public string SA_HelpSound
		{
			get
			{
				// The help text follows the runtime default output operation mode. SoundMode
				// selects HelpSoundMode; any other mode gets HelpSound.
				if (SmartAudioRTVariables.DefaultOutputOpMode == (int)SmartAudioRTVariables.OutputOperationModes.SoundMode)
				{
					return Properties.Resources.HelpSoundMode;
				}

				return Properties.Resources.HelpSound;
			}
		}

		public string SA_HelpSpeaker
		{
			get
			{
				// Fixed English text is returned only when the configuration reports Slice2 and
				// the client locale is English. Every other combination uses the HelpSpeaker
				// resource.
				if (SmartAudioConfiguration.Instance.IsSlice2 && IsEnglish)
				{
					return "This feature helps eliminate noise originating from other meeting participants’ environment to improve the overall quality of your meeting.";
				}
				return Properties.Resources.HelpSpeaker;
			}
		}

		public string SA_HelpMicrophone
		{
			get
			{
				// Applies the same Slice2 and English rule as SA_HelpSpeaker; every other case
				// returns the HelpMicrophone resource.
				if (SmartAudioConfiguration.Instance.IsSlice2 && IsEnglish)
				{
					return "The microphone signal processing eliminates unwanted noise sources detected by the microphone from being transmitted to other participants on the call.";
				}
				return Properties.Resources.HelpMicrophone;
			}
		}
	}
}
