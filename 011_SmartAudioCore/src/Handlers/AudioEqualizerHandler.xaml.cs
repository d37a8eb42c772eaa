/*
 * Shows an equalizer view for an EqualizerClient. Connect accepts only that client type and
 * returns false for anything else. On success it sets the font size and adds a placeholder text
 * block to the container. A private helper adds one bar control per band of the speaker equalizer.
 */
using System.Windows.Controls;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for AudioEqualizerHandler.xaml
    /// </summary>
    public partial class AudioEqualizerHandler : Handler
    {
        private Client.EqualizerClient _endPointFeature;
        public AudioEqualizerHandler()
        {
            this.InitializeComponent();
        }

        public override bool Connect(object objectToConnect)
        {
            // The base connect runs before the type check, so it receives every object, including
            // ones rejected below.
            base.Connect(objectToConnect);
            this._endPointFeature = objectToConnect as Client.EqualizerClient;
            if (_endPointFeature == null)
            {
                return false;
            }
            this.FontSize = 24;
            TextBlock label = new TextBlock();
            // With the header "Equalizer" the label reads "Equalizer Functionality will be added
            // here".
            label.Text = _endPointFeature.HeaderText + " Functionality will be added here";
            _container.Children.Add(label);  
            return true;
        }

        private bool EnumeratorEndBands()
        {
            CxHDAudioAPILib.CxHDAudioEqualizerClass Localeq = _endPointFeature.EqualizerForSpeaker;
            foreach (CxHDAudioAPILib.CxEQBand eqband in Localeq.EQBands)
            {
                EqualizerBarControl eqcontrol = new EqualizerBarControl();
                eqcontrol.EQBand = (CxHDAudioAPILib.CxEQBand)eqband;
                _container.Children.Add(eqcontrol);
            }
            return true;
        }
    }
}
