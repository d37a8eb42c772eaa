/*
 * WPF control that stores one CxEQBand and sets it as its slider's data context, so the slider's
 * bindings resolve against that band.
 */
using CxHDAudioAPILib;
using System.Windows.Controls;

namespace SmartAudio.Core.Handlers
{
    /// <summary>
    /// Interaction logic for EqualizerBarControl.xaml
    /// </summary>
    public partial class EqualizerBarControl : UserControl
    {
        private CxEQBand _eqBand;

        public EqualizerBarControl()
        {
            InitializeComponent();
        }


        public CxEQBand EQBand
        {
            get { return _eqBand; }
            set
            {
                _eqBand = value;

                // A null band is still stored, but the slider keeps whatever data context it had
                // before.
                if (value != null)
                {
                    _eqBandSlider.DataContext = _eqBand;
                }
            }
        }
        
    }
}
