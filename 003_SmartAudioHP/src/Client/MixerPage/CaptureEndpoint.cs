using SmartAudio.Core;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using MicrophoneBoost = SmartAudio.Core.Audio.Endpoints.MicrophoneBoost;

namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>Provides a capture-side endpoint client created on the same audio endpoint device as a parent endpoint client.
    /// This allows multiple interfaces to exist for the same audio endpoint device.</summary>
    public class CaptureEndpoint : AudioEndPointClient
    {
        #region Properties

        /// <summary>Gets or sets an alternate color value for this endpoint</summary>
        public int AlternateColor { get; set; }

        #endregion Properties

        #region Variables

        /// <summary>The parent endpoint used when creating this endpoint</summary>
        public AudioEndPointClient _parent;

        private MicrophoneBoost _microhoneLevelSettings;

        #endregion Variables

        #region Methods

        /// <summary>Initializes a new instance of the <see cref="MixerPage.CaptureEndpoint"/> class</summary>
        /// <param name="parent">The parent endpoint to be used when creating this endpoint</param>
        public CaptureEndpoint(AudioEndPointClient parent)
            : base(parent.EndPoint, parent.AudioFactory, false)
        {
            // Keeps the originating client so MicrophoneBoost can be built against it and read its
            // USB microphone support flag.
            _parent = parent;
        }

        /// <summary>Gets the microphone boost settings handler for this endpoint</summary>
        public MicrophoneBoost MicrophoneBoost
        {
            get
            {
                // Created lazily on first access and then reused, so Initialize runs at most once
                // per endpoint instance.
                if (_microhoneLevelSettings == null)
                {
                    // Passes the parent rather than this instance, so boost settings are tied to
                    // the client that first owned the device.
                    _microhoneLevelSettings = new MicrophoneBoost(_parent, EndPoint, AudioFactory, _parent._usbMicSupport);
                    _microhoneLevelSettings.Initialize();
                }

                return _microhoneLevelSettings;
            }
        }

        #endregion Methods
    }
}
