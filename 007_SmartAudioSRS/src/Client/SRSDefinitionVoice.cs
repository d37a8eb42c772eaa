/*
 * Exposes one numeric definition level that reads and writes either the voice or the music SRS
 * interface, depending on which mode the shared SRSClient's VoiceModeSelector reports. The class
 * subscribes to the client's effects-enable toggle and to the mode selector, and re-raises their
 * changes as its own IsFeatureEnabled and CurrentValue notifications so bound controls re-read the
 * value. While effects are off, reads return 0.0 and writes are ignored. Any exception from the
 * underlying interfaces is logged and swallowed rather than passed to the caller.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

using CxHDAudioAPILib;
using SmartAudio.SRS;
using SmartAudio.SRS.Client;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

// SRS PremiumSound HD
using SRSAPOInterface;

using SmartAudio.Localization;
namespace SmartAudio.SRS.Client
{
    /// <summary>
    /// SRSDefinitionVoice Client(Class) handles the user interface for Voice SRS Definition
    /// </summary>
    public class SRSDefinitionVoice : RangeObject
    {
        /// <summary>
        /// Shared client that supplies the enable flag, the mode selector and both SRS interfaces;
        /// it is set once in the constructor.
        /// </summary>
        private SRSClient _SRSClient = null;

        #region Class Contructor/Destructor
        public SRSDefinitionVoice(CxHDAudioFactory audioFactory, SRSClient srsClient)
            :base("SRSDefinitionVoice", audioFactory)
        {
            _SRSClient = srsClient;

            // Both subscriptions go to the same handler, which tells the two sources apart by
            // comparing the sender.
            _SRSClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            _SRSClient.VoiceModeSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);
        }
        ~SRSDefinitionVoice()
        {
            if (_SRSClient != null)
            {
                _SRSClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
                _SRSClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
            }
        }
        #endregion

        #region Event Handlers
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The two checks are separate ifs, so a sender matching neither object is simply
            // ignored.
            if (sender == _SRSClient.SRSEffectsEnable)
            {
                switch (e.PropertyName)
                {
                    // Toggling effects changes both whether the control is usable and what
                    // CurrentValue returns (0.0 when off), so both names are announced.
                    case "IsFeatureON":
                        FirePropertyChanged("IsFeatureEnabled");
                        FirePropertyChanged("CurrentValue");
                        break;
                }
            }

            if (sender == _SRSClient.VoiceModeSelector)
            {
                switch (e.PropertyName)
                {
                    // A mode switch changes which interface CurrentValue reads, so the value is
                    // re-announced even though no level was written.
                    case "SelectedItem":
                        FirePropertyChanged("CurrentValue");
                        break;
                }
            }
        }
        #endregion

        // The CurrentValue of Definition is dependant on mode selection (Music or Voice)
        public override double CurrentValue
        {
            get
            {
                try
                {
                    if (IsFeatureEnabled == true)
                    {
                        // Voice mode reads SRSVoiceInterface.DefinitionLevel; every other mode
                        // falls through to the music interface.
                        if (_SRSClient.VoiceModeSelector.IsVoice())
                            return (double)_SRSClient.SRSVoiceInterface.DefinitionLevel;
                        else
                          return (double)_SRSClient.SRSMusicInterface.DefinitionLevel;
                    }
                    return 0.0;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSDefinitionVoice::CurrentValue:get", Severity.Error, e);
                    return 0.0;
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled )
                    {
                      // The cast to short drops the fraction, so a value of 7.9 is stored as 7 on
                      // whichever interface the current mode selects.
                      if (_SRSClient.VoiceModeSelector.IsVoice())
                        _SRSClient.SRSVoiceInterface.DefinitionLevel = (short)value;
                      else
                          _SRSClient.SRSMusicInterface.DefinitionLevel = (short)value;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSDefinitionVoice::CurrentValue:set", Severity.Error, e);
                }
            }
        }
        /// <summary>
        /// Read-only and not cached: each read asks the shared effects toggle directly.
        /// </summary>
        public override bool IsFeatureEnabled
        {
            get { return _SRSClient.SRSEffectsEnable.IsFeatureON; }
        }
    }
}
