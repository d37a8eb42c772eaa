using CxHDAudioAPILib;

namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// One band of the render equalizer, the data context of one band slider on the equalizer page.
    /// </summary>
    public class EqualizerBandClient : AudioClient
    {
        /// <summary>
        /// The driver band this client stands for.
        /// </summary>
        private CxEQBand _band;

        /// <summary>
        /// Parent client
        /// </summary>
        private GalmerexRenderClient _renderClient;

        /// <summary>
        /// Position of the band in the equalizer's band list, from 0.
        /// </summary>
        private int _bandIndex;

        /// <summary>
        /// Colour scheme of the band slider (0 normal, 1 alternate).
        /// </summary>
        private int _alternateColor = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="audioFactory">Audio factory</param>
        /// <param name="band">The driver band</param>
        /// <param name="renderClient">Parent client</param>
        /// <param name="bandIndex">Position of the band, from 0</param>
        public EqualizerBandClient(CxHDAudioFactory audioFactory, CxEQBand band, GalmerexRenderClient renderClient, int bandIndex)
            : base("Equalizer Band Client " + bandIndex, audioFactory)
        {
            IsRootItem = false;
            _band = band;
            _renderClient = renderClient;
            _bandIndex = bandIndex;
        }

        /// <summary>
        /// The band's gain, as its slider shows it; setting it moves the driver band and tells the
        /// page (OnSliderValueChanged) that the user moved the slider.
        /// </summary>
        public int Gain
        {
            get
            {
                return _band.Gain;
            }
            set
            {
                if (_band.Gain != value)
                {
                    _band.Gain = value;
                    FirePropertyChanged("Gain");
                    SmartAudio.Core.ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.OnSliderValueChanged, _bandIndex);
                }
            }
        }

        /// <summary>
        /// Colour scheme of the band slider; the equalizer pages set it to 1 on every band.
        /// </summary>
        public int AlternateColor
        {
            get
            {
                return _alternateColor;
            }
            set
            {
                _alternateColor = value;
                FirePropertyChanged("AlternateColor");
            }
        }
    }
}
