/*
 * A WPF control for one equalizer band keeps a gain slider and a BandSetting object in step in
 * both directions. Connect accepts the band only after the base handler does, seeds the slider,
 * then subscribes to the band's CurrentValue notifications and the slider's ValueChanged. Slider
 * moves write back to the band and raise OnCommitBand, while band changes update the slider with
 * its handler detached. Refresh and the slider handler read the band field, so Connect must have
 * succeeded first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using SmartAudio.Core;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Receives the band whose value the slider has just changed.
    /// </summary>
    public delegate void CommitBandChanges(BandSetting band);

    /// <summary>
    /// Interaction logic for EqualizerBandCtrl.xaml
    /// </summary>
    public partial class EqualizerBandCtrl : Handler
    {
        public event CommitBandChanges OnCommitBand;
        /// <summary>
        /// Null until Connect casts the connected object successfully.
        /// </summary>
        BandSetting            _bandSettings = null;

        public EqualizerBandCtrl()
            : base("Environment Settings")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage. EqualizerBandCtrl. EqualizerBandCtrl()", Severity.Error, e);
            }
        }

        public String Label 
        {
            get { return _label.Text; }
            set{ _label.Text = value; }
        }

        public override bool Connect(object objectToConnect)
        {
            // A refusal from the base handler stops Connect before any binding; an exception later
            // in the try block is logged and the base result is still returned.
            bool retVal =  base.Connect(objectToConnect);

            if (!retVal)
            {
                return retVal;
            }

            try
            {
                _bandSettings = objectToConnect as BandSetting;
                if (_bandSettings == null)
                {
                    return false;
                }

                _gain.DataContext = _bandSettings;
                // Seeded before ValueChanged is subscribed below, so this first value neither
                // writes back nor raises OnCommitBand.
                _gain.Value = _bandSettings.CurrentValue;
                _gain.Style = base.FindResource("EQGainSlider") as Style;
                
                INotifyPropertyChanged ipc = _bandSettings as INotifyPropertyChanged;
                if (ipc != null)  
                {
                    ipc.PropertyChanged += new PropertyChangedEventHandler(propertyChanged_PropertyChanged);
                }

                _gain.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_gain_ValueChanged); 
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.Connect()", Severity.Error, "Failed to initialize handler", e);
            }

            return retVal;
        }

        void propertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                var band = sender as BandSetting;
                // Detached so the update from the band does not write the same value back or raise
                // OnCommitBand.
                _gain.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(_gain_ValueChanged);
                _gain.Value = band.CurrentValue;
                _gain.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_gain_ValueChanged);
            }
        }

        void _gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _bandSettings.CurrentValue = e.NewValue;
            if (OnCommitBand != null)
            {
                OnCommitBand(_bandSettings);
            }
        }
        public override void Refresh()
        {
            // The ValueChanged handler stays attached here, so a differing value also commits the
            // band.
            _gain.Value = _bandSettings.CurrentValue;
        }
    }
}
