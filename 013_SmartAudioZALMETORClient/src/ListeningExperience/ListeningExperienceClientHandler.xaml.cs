/*
 * Code behind for the listening experience tab: it builds the XAML content and, on Connect, passes
 * the ListeningExperienceClient to the audio enhancement control and then the equalizer control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Audio.Controls;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public partial class ListeningExperienceClientHandler : TabHandler
	{
		private ListeningExperienceClient _listeningExperienceClient;

		public ListeningExperienceClientHandler()
            : base("Listening Experience Page")
		{
			try
			{
				InitializeComponent();
				this.DisplayName = SmartAudio.HP.HpLocalizableStrings.NamedStrings.ListeningExperience;
			}
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.ListeningExperienceClientHandler()", Severity.Error, ex);
            }
		}

        public override bool Connect(object objectToConnect)
		{
			try
			{
                _listeningExperienceClient = objectToConnect as ListeningExperienceClient;
				// Only an argument that is not a ListeningExperienceClient yields false; an
				// exception from either control's Connect is logged and the method still returns
				// true.
				if (_listeningExperienceClient == null)
				{
					return false;
				}
                _audioEnhancements.Connect(_listeningExperienceClient);
                _equalizer.Connect(_listeningExperienceClient);
			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
			}

			return true;
		}
	}
}
