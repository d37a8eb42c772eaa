/*
 * A WPF handler for a compact SRS Premium Sound HD panel that binds its named controls to parts of
 * an SRSPremiumSoundHDClient passed to Connect. Connect accepts only that client type and only
 * when Premium Sound HD is installed, and it returns false otherwise. Each control gets its own
 * data context: the SRSClient, its effects toggle, the HD client itself, or the profile selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using SmartAudio;

using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.SRS.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.SRS.Handlers
{
    /// <summary>
    /// Interaction logic for SRSPremiumSoundHDMini.xaml
    /// </summary>
    public partial class SRSPremiumSoundHDMini : Handler
    {
        private SRSPremiumSoundHDClient _SRSPremiumSoundHDClient = null;
        #region Class Contructor/Destructor
        public SRSPremiumSoundHDMini()
            : base("SRS Premium Sound HD Mini")
        {
            InitializeComponent();
        }
        #endregion

        #region Handler implementation
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The base connection runs before the type check, so it happens even for objects
                // this handler then rejects.
                base.Connect(objectToConnect);

                _SRSPremiumSoundHDClient = objectToConnect as SRSPremiumSoundHDClient;

                // A null argument or an object of any other type yields false before any control
                // is bound.
                if (_SRSPremiumSoundHDClient == null)
                    return false;

                // To follow the correct binding path, we need to verify this is installed
                if (SRSClient.IsPremiumSoundHDInstalled())
                {
                    // Each control's bindings resolve against the object set here, so property
                    // paths in the XAML must match these objects.
                    _PremiumSoundHDDescriptionTextBlock.DataContext = _SRSPremiumSoundHDClient.SRSClient;
                    _SRSEffectsFlag.DataContext = _SRSPremiumSoundHDClient.SRSClient.SRSEffectsEnable;
                    _presetsLabel.DataContext = _SRSPremiumSoundHDClient;
                    // The presets control binds to the profile selector, whose SelectedItem reads
                    // and writes the device's profile mode.
                    _SRSPresets.DataContext = _SRSPremiumSoundHDClient.SRSClient.SRSProfileSelector;
                                    }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SRSPremiumSoundHDMini::Connect()", Severity.Error, "Initialization failed", e);
            }

            return true;
        }
        #endregion
    }
}
