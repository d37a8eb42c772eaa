using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace SmartAudio.Core
{
	/// <summary>
	/// Settings come from SAConfiguration.xml in the current working directory; any setting the
	/// file lacks keeps its default from the constructor.
	/// </summary>
	public class SmartAudioConfiguration
	{
		/// <summary>
		/// Returns defaults when the file is missing, empty or fails to load, and returns null only
		/// if an exception escapes.
		/// </summary>
		static public SmartAudioConfiguration CreateConfiguration()
		{
			try
			{
				SmartAudioConfiguration configuration = new SmartAudioConfiguration();

				FileInfo fileInfo = new FileInfo( DefaultConfigurationFile );
				if( fileInfo.Exists && fileInfo.Length > 0 )
				{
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

				return configuration;
			}
			catch( Exception exception )
			{
				SmartAudioLog.Log( "SmartAudioConfiguration.CreateConfiguration()", Severity.FATALERROR, exception );
				return null;
			}
		}

		/// <summary>
		/// Every recognised element must be registered here with its type and default; Load ignores
		/// elements whose names are not keys of this dictionary.
		/// </summary>
		protected SmartAudioConfiguration()
		{
			KnownElements.Add( ShowLanguageSelectionList_Name, new BoolSetting( ShowLanguageSelectionList_Name, SettingsTypes.eBool, true ) );
			KnownElements.Add( EnableHeadphonesJackPopupWindow_Name, new BoolSetting( EnableHeadphonesJackPopupWindow_Name, SettingsTypes.eBool, false ) );
			KnownElements.Add( ShowSpeakerSetupPage_Name, new BoolSetting( ShowSpeakerSetupPage_Name, SettingsTypes.eBool, true ) );
			KnownElements.Add( HideDriverNotFoundMessage_Name, new BoolSetting( HideDriverNotFoundMessage_Name, SettingsTypes.eBool, false ) );
            KnownElements.Add(HideMaxxAudioEnhancements_Name, new BoolSetting(HideMaxxAudioEnhancements_Name, SettingsTypes.eBool, false));
            KnownElements.Add(HideCallarioCaptureEnhancements_Name, new BoolSetting(HideCallarioCaptureEnhancements_Name, SettingsTypes.eBool, false));
		}

		~SmartAudioConfiguration()
		{
			KnownElements.Clear();
		}

		/// <summary>
		/// Depends on Environment.CurrentDirectory, so the file that is read changes if the process
		/// starts from another folder.
		/// </summary>
		protected static string DefaultConfigurationFile
		{
			get
			{
				string currentDirectory = Environment.CurrentDirectory;
				if( currentDirectory != null )
				{
					return currentDirectory + @"\SAConfiguration.xml";
				}
				return null;
			}
		}

        #region Known Elements

        const string ShowLanguageSelectionList_Name = "ShowLanguageSelectionList";
        const string EnableHeadphonesJackPopupWindow_Name = "EnableHeadphonesJackPopupWindow";
        const string ShowSpeakerSetupPage_Name = "ShowSpeakerSetupPage";
        const string HideDriverNotFoundMessage_Name = "HideDriverNotFoundMessage";
        const string HideMaxxAudioEnhancements_Name = "HideMaxxAudioEnhancements";
        const string HideCallarioCaptureEnhancements_Name = "HideCallarioCaptureEnhancements";

        protected Dictionary<string, Setting> KnownElements = new Dictionary<string, Setting>();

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
		/// Each getter returns true when the lookup or cast fails, even for settings whose default
		/// is false.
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

        #endregion

        /// <summary>
        /// Reads elements after the first SmartAudioConfiguration element without checking nesting.
        /// Returns false when that element is absent or reading throws.
        /// </summary>
        protected bool Load( string strFilePath )
		{
			SmartAudioLog.Log( "SmartAudioConfiguration.Load()", Severity.INFORMATION, "Loading configuration from file: " + strFilePath );

			try
			{
				XmlReader reader = XmlReader.Create( strFilePath );

				if( !reader.ReadToFollowing( "SmartAudioConfiguration" ) )
					return false;

				while( reader.Read() )
				{
					if( reader.NodeType == XmlNodeType.Element )
					{
						Setting setting = null;
						if( !KnownElements.TryGetValue(reader.Name, out setting) )
						{
							SmartAudioLog.Log( "ShowLanguageSelectionList.Load()", Severity.WARNING, "Ignored unknown element: " + reader.Name );
							continue;
						}
                       					
						// Only a text node directly after the start tag is applied; an empty
						// element leaves the default in place.
						if (reader.Read() )
						{
							if( reader.NodeType == XmlNodeType.Text )
							{
								SetSetting( ref reader, ref setting );
							}
						}
					}
				}

				// If an exception is thrown first, the reader is left unclosed.
				reader.Close();
			}
			catch( Exception exception )
			{
				SmartAudioLog.Log( "SmartAudioConfiguration.Load()", Severity.WARNING, "Failed to load configuration from XML file: " + strFilePath, exception );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parse failures are logged and swallowed, so one bad value leaves that setting at its
		/// default and loading carries on.
		/// </summary>
		private void SetSetting( ref XmlReader reader, ref Setting setting )
		{
			string value = reader.Value;

			try
			{
				switch( setting.type )
				{
				case SettingsTypes.eBool:
					{
						BoolSetting boolSetting = setting as BoolSetting;
						boolSetting.setting = reader.ReadContentAsBoolean(); 
						break;
					}
				case SettingsTypes.eInt:
					{
						IntSetting intSetting = setting as IntSetting;
						intSetting.setting = reader.ReadContentAsInt();
						break;
					}
				case SettingsTypes.eString:
					{
						StringSetting stringSetting = setting as StringSetting;
						stringSetting.setting = reader.ReadContentAsString();
						break;
					}
				default:
					SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.WARNING, "Unknown element type: " + setting.name + " = " + setting.type );
					break;
				}
				SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.INFORMATION, "Loaded configuration: " + setting.name + " = " + setting.AsString() );
			}
			catch
			{
				SmartAudioLog.Log( "SmartAudioConfiguration.SetSetting()", Severity.FATALERROR, "Failed to load configuration: " + setting.name + " = " + value );
			}
		}
	} 
} 
