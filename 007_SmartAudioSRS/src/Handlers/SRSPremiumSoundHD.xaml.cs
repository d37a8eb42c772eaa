using SmartAudio.SRS.Client;
using SmartAudio.Core;
using System;

namespace SmartAudio.SRS.Handlers
{
	/// <summary>
	/// Class to provide the base of the controls for SRS Premium for Sound HD Handler.
	/// </summary>
	public partial class SRSPremiumSoundHD : Handler
	{
		SRSPremiumSoundHDClient _SRSPremiumSoundHDClient = null;

		/// <summary>
		/// Constructor for the class. 
		/// </summary>
		public SRSPremiumSoundHD() :
			base(AvailableSRSHandlers.SRSPremiumSoundHDHandler)
		{
			InitializeComponent();
		}

		/// <summary>
		/// This function will connect the SmartAudio controls with the SRSClient
		/// through the SRSPremiumClient instance.
		/// </summary>
		/// <param name="objectToConnect">instance to SRSPremiumClient</param>
		public override bool Connect(object objectToConnect)
		{
			try
			{
				// The base connect runs before the type check, so it still happens when the object
				// turns out not to be this client.
				base.Connect(objectToConnect);
				_SRSPremiumSoundHDClient = objectToConnect as SRSPremiumSoundHDClient;
				// Any other object leaves every control unbound and reports failure.
				if (_SRSPremiumSoundHDClient == null)
				{
					return false;
				}

				// Bind the controls to the instance of SRSClient.

				// SRS Enabled
				_SRSEffectsFlag.DataContext = _SRSPremiumSoundHDClient.SRSClient.SRSEffectsEnable;

				// Presets.
				_presetsLabel.DataContext = _SRSPremiumSoundHDClient;
				_profileSelector.DataContext = _SRSPremiumSoundHDClient.SRSClient.SRSProfileSelector;

				// Space.
				_spaceLabel.DataContext = _SRSPremiumSoundHDClient;
				_srsSpace.DataContext = _SRSPremiumSoundHDClient.SRSSpace;

				// Definition.
				_definitionLabel.DataContext = _SRSPremiumSoundHDClient;
				_srsDefinition.DataContext = _SRSPremiumSoundHDClient.SRSDefinitionSound;

				// Dialog Clarity
				_dialogClarityLabel.DataContext = _SRSPremiumSoundHDClient;
				_srsDialogClarity.DataContext = _SRSPremiumSoundHDClient.SRSDialogClarity;

				// TruBass
				_truBassLabel.DataContext = _SRSPremiumSoundHDClient;
				_srsTruBass.DataContext = _SRSPremiumSoundHDClient.SRSTruBassSound;

				// Speaker Size
				_speakerSizeLabel.DataContext = _SRSPremiumSoundHDClient;
				_speakerSize.DataContext = _SRSPremiumSoundHDClient.SRSTruBassSpeakerSizeSound;

				// TruVolume
				_truVolumeLabel.DataContext = _SRSPremiumSoundHDClient;
				_srsTruVolume.DataContext = _SRSPremiumSoundHDClient.SRSTruVolume;
			}
			catch (Exception ex)
			{
				// A failure partway through leaves the earlier controls bound and still returns
				// true below.
				SmartAudioLog.Log("SRSPremiumSoundHD::Connect()",
					Severity.Error,
					"Initialization failed ",
					ex);
			}

			return true;
		}
	}
}
