/*
 * Works out the current capture source from the plugged-in audio jacks and keeps the Waves
 * engine's capture mode in step with it. SelectedItem walks the client manager's jacks on every
 * read. RefreshCaptureMode writes that result to WavesAPI.CaptureMode and raises change notices
 * when it differs from the engine's value. A refresh runs at construction, on restore to defaults,
 * and whenever the Waves client reports a change to IsExternalMicrophone or IsLineIn. The three
 * Is...Selected properties only compare against SelectedItem, so each read scans the jacks again.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using System;
using System.ComponentModel;

namespace SmartAudio.Waves.Client
{
    public class WavesCaptureModeSelector : AudioClient
    {
        /// <summary>
        /// RefreshCaptureMode sends these numeric values to the engine as a uint, so LineIn goes
        /// out as 2. SelectedItem only ever yields InternalMicrophone, ExternalMicrophone or
        /// LineIn.
        /// </summary>
        public enum eWavesCaptureModes
        {
            Unknown = -1,
            InternalMicrophone = 0,
            ExternalMicrophone = 1,
            LineIn = 2,
            Last = 3
        }

        private SmartAudio.Waves.Client.WavesClient _WavesClient;

        public WavesCaptureModeSelector(SmartAudio.Core.Interfaces.IClientManager clientManager, SmartAudio.Waves.Client.WavesClient wavesClient)
            : base("WavesCaptureModeSelector", clientManager.AudioFactory)
        {
            IsRootItem = false;
            this._WavesClient = wavesClient;
            // _clientManager must be set before the refresh below, because SelectedItem reads its
            // AudioJackEnumerator.
            _clientManager = clientManager;

            // Refresh capture mode
            RefreshCaptureMode();

            _WavesClient.SubscribeToPropertyChanges(CapturePropertyChanged);
        }

        /// <summary>
        /// Detaches the handler registered in the constructor when the object is finalized.
        /// </summary>
        ~WavesCaptureModeSelector()
        {
            if (this._WavesClient != null)
            {
                this._WavesClient.UnsubscribeFromPropertyChanges(CapturePropertyChanged);
            }
        }

        private void CapturePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == this._WavesClient)
            {
                if (e.PropertyName == "IsExternalMicrophone" || e.PropertyName == "IsLineIn")
                {
                    this.RefreshCaptureMode();
                }
            }
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // Refresh capture mode
            RefreshCaptureMode();
            return true;
        }

        private void RefreshCaptureMode()
        {
            try
            {
                // The engine is written only on a mismatch, so repeated refreshes with unchanged
                // jacks neither touch it nor raise notices. MicrophoneEffectsEnable is also told
                // to re-raise IsFeatureON, so its bindings read it again after the mode moves.
                var captureMode = this._WavesClient.WavesAPI.CaptureMode;
                var selectedItem = (uint)this.SelectedItem;
                if (captureMode != selectedItem)
                {
                    this._WavesClient.WavesAPI.CaptureMode = selectedItem;
                    FirePropertyChanged("SelectedItem");
                    this._WavesClient.MicrophoneEffectsEnable.FirePropertyChanged("IsFeatureON");
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("WavesCaptureModeSelector::RefreshCaptureMode()", Severity.Error, exc);
            }
        }

        public eWavesCaptureModes SelectedItem
        {
            get
            {
                // Stays InternalMicrophone when no mic-in or line-in jack is plugged in, or when
                // the scan throws before finding one. The first plugged jack of either type in
                // enumeration order wins: with a plugged line-in jack listed before a plugged
                // mic-in jack, the result is LineIn.
                var newAudioSource = eWavesCaptureModes.InternalMicrophone;
                try
                {
                    foreach(var audioJack in _clientManager.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (audioJack.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeMicIn &&
                            audioJack.IsJackPluggedIn)
                        {
                            newAudioSource = eWavesCaptureModes.ExternalMicrophone;
                            break;
                        }
                        else if (audioJack.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeLineIn &&
                                 audioJack.IsJackPluggedIn)
                        {
                            newAudioSource = eWavesCaptureModes.LineIn;
                            break;
                        }
                    }
                }
                catch (Exception exc)
                {
                    SmartAudioLog.Log("WavesCaptureModeSelector::SelectedItem::get", Severity.Error, exc);
                }
                return newAudioSource;
            }
        }

        public bool IsInternalMicrophoneSelected
        {
            get
            {
                return SelectedItem == eWavesCaptureModes.InternalMicrophone;
            }
        }

        public bool IsExternalMicrophoneSelected
        {
            get
            {
                return SelectedItem == eWavesCaptureModes.ExternalMicrophone;
            }
        }

        public bool IsMicrophoneSelected
        {
            get
            {
                var audioSource = this.SelectedItem;
                return audioSource == eWavesCaptureModes.InternalMicrophone || audioSource == eWavesCaptureModes.ExternalMicrophone;
            }
        }
    }
}
